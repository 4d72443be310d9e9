// Stand-in for the engine's rendering and audio components. Nothing is drawn or heard: these keep
// the state the scripts set and read (materials, textures, sprites, lines, lights, particles),
// the camera turns screen points into rays, and an AudioSource plays its clip's length in time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// These components keep the state that scripts set and read, and most defaults match Unity's.
    /// Particles are only counted here, though, and never age.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Component c in Host.components.ToArray())
                    if (c is Camera cam && cam.isActiveAndEnabled && cam.tag == "MainCamera")
                        return cam;
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = (2f * position.x / Screen.width - 1f) * tan * aspect;
            float y = (2f * position.y / Screen.height - 1f) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }

        /// <summary>Screen pixels of a world point; z is its depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3((l.x / (l.z * tan * aspect) + 1f) * 0.5f * Screen.width, (l.y / (l.z * tan) + 1f) * 0.5f * Screen.height, l.z);
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public float GetFloat(string propertyName) => floats.TryGetValue(propertyName, out float v) ? v : 0f;
        public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
    }

    public class Renderer : Component
    {
        Material[] mats = { new Material() };
        public bool enabled { get; set; } = true;
        public Material material { get => mats.Length > 0 ? mats[0] : null; set => mats = new[] { value }; }
        public Material[] materials { get => (Material[])mats.Clone(); set => mats = (Material[])value.Clone(); }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();
        public int positionCount
        {
            get => points.Count;
            set
            {
                while (points.Count > value)
                    points.RemoveAt(points.Count - 1);
                while (points.Count < value)
                    points.Add(Vector3.zero);
            }
        }
        public int numPositions { get => positionCount; set => positionCount = value; }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
    }

    public enum LightShadows { None, Hard, Soft }

    public class Light : Behaviour
    {
        public LightShadows shadows { get; set; } = LightShadows.Soft;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public float startSize { get; set; } = 1f;
        public int particleCount { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        /// <summary>
        /// Emit only adds to the count, and nothing lowers it, not even Stop, and Play emits
        /// nothing. In Unity, particles die when their lifetime ends, so particleCount falls.
        /// </summary>
        public void Emit(int count) => particleCount += count;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int frequency { get; private set; }

        /// <summary>A silent clip of the given samples: what stands in where the audio is missing.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, frequency = frequency, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour, IEngineTicked
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public float time { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            time = 0f;
            isPlaying = clip != null;
        }
        public void Stop()
        {
            isPlaying = false;
            time = 0f;
        }

        void IEngineTicked.Tick()
        {
            if (!isPlaying)
                return;
            time += Time.unscaledDeltaTime;
            if (time < clip.length)
                return;
            if (loop && clip.length > 0f)
                time %= clip.length;
            else
                Stop();
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
