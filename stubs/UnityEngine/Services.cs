// Stand-in for the engine's services: Time, Input (set by the host), Screen, Application,
// SystemInfo, PlayerPrefs (in memory), Debug, Resources (blank placeholder assets named by the
// files under the game's Resources folder), JsonUtility (public fields), LayerMask (the layer
// table in the game's ProjectSettings/Layers.txt) and SceneManager (scenes a host registers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Engine services are kept as static state in the process, and Time, Input and Application can
    /// each be returned to their starting values through Reset.
    /// </summary>
    public static class Time
    {
        static float delta, unscaledDelta, now;
        static int frames;
        internal static bool inFixedStep;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Inside a fixed step this gives fixedDeltaTime times timeScale, where Unity gives
        /// fixedDeltaTime in FixedUpdate. Outside a fixed step it gives the host's frame time
        /// scaled by timeScale, and no maximum caps it as Unity's maximumDeltaTime does.
        /// </summary>
        public static float deltaTime => inFixedStep ? fixedDeltaTime * timeScale : delta;
        public static float unscaledDeltaTime => unscaledDelta;
        public static float time => now;
        public static int frameCount => frames;

        internal static void Advance(float dt)
        {
            frames++;
            unscaledDelta = dt;
            delta = dt * timeScale;
            now += delta;
        }

        internal static void Reset()
        {
            delta = unscaledDelta = now = 0f;
            frames = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            inFixedStep = false;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        internal static Vector3 mousePos;
        internal static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(),
            keysUp = new HashSet<KeyCode>(), keysToRelease = new HashSet<KeyCode>();
        internal static readonly List<Touch> touchList = new List<Touch>();

        public static Vector3 mousePosition => mousePos;
        public static bool GetMouseButtonDown(int button) => mouseDown[button];
        public static bool GetMouseButton(int button) => mouseHeld[button];
        public static bool GetMouseButtonUp(int button) => mouseUp[button];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        public static int touchCount => touchList.Count;
        public static Touch GetTouch(int index) => touchList[index];
        public static Touch[] touches => touchList.ToArray();

        /// <summary>OnMouseDown goes to the collider under a new press, seen from the main camera.</summary>
        internal static void SendMouseEvents()
        {
            // Only OnMouseDown is sent here, unlike Unity, which also sends OnMouseUp,
            // OnMouseDrag, OnMouseEnter, OnMouseOver and OnMouseExit.
            if (!mouseDown[0] || Camera.main == null)
                return;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(mousePos), out RaycastHit hit, Mathf.Infinity, Physics.DefaultRaycastLayers))
                hit.collider.gameObject.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
        }

        internal static void EndFrame()
        {
            Array.Clear(mouseDown, 0, 3);
            Array.Clear(mouseUp, 0, 3);
            keysDown.Clear();
            keysUp.Clear();
            foreach (KeyCode k in keysToRelease)
            {
                keysHeld.Remove(k);
                keysUp.Add(k);
            }
            keysToRelease.Clear();
        }

        internal static void Reset()
        {
            mousePos = Vector3.zero;
            Array.Clear(mouseHeld, 0, 3);
            Array.Clear(mouseDown, 0, 3);
            Array.Clear(mouseUp, 0, 3);
            keysHeld.Clear();
            keysDown.Clear();
            keysUp.Clear();
            keysToRelease.Clear();
            touchList.Clear();
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>What the device reports; a host sets it to try the offline paths.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;
        public static readonly List<string> OpenedURLs = new List<string>();
        public static bool QuitRequested { get; private set; }
        /// <summary>The host always runs the game, never the editor.</summary>
        public static bool isPlaying => true;

        public static void OpenURL(string url)
        {
            // The address is recorded and logged but nothing is opened, unlike Unity, which hands
            // it to the system's browser.
            OpenedURLs.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }

        /// <summary>
        /// This only raises the flag and the game keeps running, unlike Unity, which closes the
        /// player.
        /// </summary>
        public static void Quit() => QuitRequested = true;

        internal static void Reset()
        {
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            OpenedURLs.Clear();
            QuitRequested = false;
        }
    }

    public static class SystemInfo
    {
        /// <summary>In megabytes.</summary>
        public static int systemMemorySize { get; set; } = 2048;
        /// <summary>
        /// This is the same fixed text on every machine, unlike Unity, which gives an identifier of
        /// the device.
        /// </summary>
        public static string deviceUniqueIdentifier => "stand-in-device";
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
        /// <summary>
        /// This is empty, so nothing is written, unlike Unity, which stores the values on disk.
        /// </summary>
        public static void Save() { }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Host.Write(Text(message), false);
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Host.Write(Text(message), false);
        public static void LogError(object message) => Host.Write(Text(message), true);
        public static void LogException(Exception exception) => Host.Write(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace, true);
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        static string Text(object message) => message == null ? "Null" : message.ToString();
    }

    /// <summary>
    /// Loads assets by name from the game's Resources folder (copied beside the build). The art is
    /// not here: each file is a blank placeholder whose extension gives its type.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out Object cached) && cached != null)
                return cached;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Path.GetFileName(path);
            if (!Directory.Exists(dir))
                return null;
            foreach (string candidate in Directory.GetFiles(dir, file + ".*"))
            {
                Object asset = Make(Path.GetExtension(candidate), file);
                if (asset != null)
                    return loaded[path] = asset;
            }
            return null;
        }

        /// <summary>
        /// This loads by name first and then casts. If the first file found under that name is of
        /// another type, the result is null, where Unity looks for an asset of type T.
        /// </summary>
        public static T Load<T>(string path) where T : Object => Load(path) as T;

        static Object Make(string extension, string name)
        {
            switch (extension)
            {
                case ".prefab":
                    var go = new GameObject(name);
                    go.isAsset = true;
                    Host.objects.Remove(go);
                    return go;
                case ".controller":
                    return new RuntimeAnimatorController { name = name };
                case ".overrideController":
                    return new AnimatorOverrideController { name = name };
                case ".wav":
                case ".ogg":
                case ".mp3":
                    return AudioClip.Create(name, 44100, 1, 44100, false);
                // Textures, sprites, materials and every other extension give null here, unlike
                // Unity, which loads them.
                default:
                    return null;
            }
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// With IncludeFields set, public properties are written as well as public fields, while
        /// Unity's JsonUtility writes serializable fields and skips properties.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options);
        /// <summary>
        /// prettyPrint is ignored, so the output stays compact, unlike Unity, which indents it when
        /// the flag is true.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint) => ToJson(obj);
        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonSerializer.Deserialize<T>(json, options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
        }
    }

    public struct LayerMask
    {
        static Dictionary<int, string> table;

        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };

        static Dictionary<int, string> Table()
        {
            if (table != null)
                return table;
            table = new Dictionary<int, string> { [0] = "Default", [1] = "TransparentFX", [2] = "Ignore Raycast", [4] = "Water", [5] = "UI" };
            string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt");
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] parts = line.Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length == 2 && !parts[0].StartsWith("#") && int.TryParse(parts[0], out int index))
                        table[index] = parts[1].Trim();
                }
            return table;
        }

        public static int NameToLayer(string layerName)
        {
            foreach (var pair in Table())
                if (pair.Value == layerName)
                    return pair.Key;
            return -1;
        }

        public static string LayerToName(int layer) => Table().TryGetValue(layer, out string n) ? n : "";

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                    mask |= 1 << layer;
            }
            return mask;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.RequestLoad(sceneBuildIndex);

        public static void LoadScene(string sceneName)
        {
            int index = Host.scenes.FindIndex(s => s.name == sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Host.RequestLoad(index);
        }

        public static Scene GetActiveScene() => SceneFor(Host.activeSceneId);

        internal static Scene SceneFor(int sceneId)
        {
            if (sceneId == Host.DontDestroySceneId)
                return new Scene { name = "DontDestroyOnLoad", buildIndex = -1 };
            if (sceneId != Host.activeSceneId || Host.activeIndex < 0)
                return new Scene { name = "", buildIndex = -1 };
            return new Scene { name = Host.scenes[Host.activeIndex].name, buildIndex = Host.activeIndex };
        }
    }
}
