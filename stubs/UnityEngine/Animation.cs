// Stand-in for the engine's animation. The Animator has no state machine or clips here: a trigger
// moves it to the state of the same name, and a host describes the clips the real controllers
// would hold (length, the state that follows, and the animation events sent by SendMessage on
// the way). The legacy Animation really plays AnimationClip curves on transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }
    /// <summary>
    /// Holds no clip overrides here, unlike Unity's, which swaps the clips of a base controller.
    /// </summary>
    public class AnimatorOverrideController : RuntimeAnimatorController { }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
        public AnimationEvent() { }
        public AnimationEvent(float time, string functionName)
        {
            this.time = time;
            this.functionName = functionName;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        internal float elapsed, duration;
        public bool IsName(string name) => state == name;
        public float length => duration;
        /// <summary>
        /// Unity counts loops in the integer part of this value; here a state moves on once its
        /// time reaches the clip length, so no loop count builds up.
        /// </summary>
        public float normalizedTime => duration > 0f ? elapsed / duration : 0f;
    }

    public class Animator : Behaviour, IEngineTicked
    {
        sealed class Clip
        {
            public float length;
            public string next;
            public AnimationEvent[] events;
        }

        readonly Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
        string state = "Idle";
        float stateTime;
        Clip current;
        int nextEvent;

        /// <summary>Every trigger set, in order: what the controller was asked to play.</summary>
        public readonly List<string> Triggers = new List<string>();
        /// <summary>
        /// Setting it has no effect here; in Unity it replaces the state machine the animator
        /// plays.
        /// </summary>
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;

        /// <summary>
        /// Host side: the clip played in a state, how long it lasts, the state it leads to, and
        /// the animation events on it. A state without a clip holds until the next trigger. The
        /// controller starts in "Idle".
        /// </summary>
        public void AddClip(string stateName, float length, string nextState = "Idle", params AnimationEvent[] events)
        {
            Array.Sort(events, (a, b) => a.time.CompareTo(b.time));
            clips[stateName] = new Clip { length = length, next = nextState, events = events };
            // The state the controller starts in plays its clip from the start.
            if (stateName == state && current == null && stateTime == 0f)
                Enter(stateName);
        }

        public void SetTrigger(string name)
        {
            Triggers.Add(name);
            Enter(name);
        }

        /// <summary>
        /// layerIndex is ignored: there is a single layer, unlike Unity's layered controllers.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { state = state, elapsed = stateTime, duration = current?.length ?? 0f };

        void Enter(string name)
        {
            state = name;
            stateTime = 0f;
            nextEvent = 0;
            clips.TryGetValue(name, out current);
        }

        void IEngineTicked.Tick()
        {
            Clip clip = current;
            if (clip == null)
                return;
            stateTime += Time.deltaTime * speed;
            while (nextEvent < clip.events.Length && clip.events[nextEvent].time <= stateTime)
            {
                AnimationEvent ev = clip.events[nextEvent++];
                gameObject.SendMessage(ev.functionName, ev, SendMessageOptions.RequireReceiver);
                if (current != clip)
                    return;
            }
            if (stateTime >= clip.length)
                Enter(clip.next);
        }
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        /// <summary>
        /// A plain field: editing its elements changes the curve, whereas Unity's keys property
        /// returns a copy that must be assigned back.
        /// </summary>
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public int length => keys.Length;

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        /// <summary>Hermite interpolation between keys; clamped outside them.</summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0)
                return 0f;
            if (time <= keys[0].time)
                return keys[0].value;
            if (time >= keys[keys.Length - 1].time)
                return keys[keys.Length - 1].value;
            int i = 0;
            while (keys[i + 1].time < time)
                i++;
            Keyframe a = keys[i], b = keys[i + 1];
            float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
        }
    }

    public class AnimationClip : Object
    {
        internal readonly List<(string path, string property, AnimationCurve curve)> curves = new List<(string, string, AnimationCurve)>();
        public bool legacy { get; set; }
        public float length
        {
            get
            {
                float l = 0f;
                foreach (var c in curves)
                    if (c.curve.length > 0)
                        l = Math.Max(l, c.curve.keys[c.curve.length - 1].time);
                return l;
            }
        }

        /// <summary>
        /// The type argument is ignored; Unity uses it to pick the component that owns the
        /// property.
        /// </summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            curves.RemoveAll(c => c.path == relativePath && c.property == propertyName);
            if (curve != null)
                curves.Add((relativePath, propertyName, curve));
        }
    }

    public class AnimationState
    {
        internal AnimationClip clip;
        public string name { get; internal set; }
        public bool enabled { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float length => clip.length;
    }

    public class Animation : Behaviour, IEngineTicked, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip { get; set; }
        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in states.Values)
                    if (s.enabled)
                        return true;
                return false;
            }
        }
        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : null;
        public IEnumerator GetEnumerator() => states.Values.GetEnumerator();

        public void AddClip(AnimationClip newClip, string newName) =>
            states[newName] = new AnimationState { clip = newClip, name = newName };
        public void RemoveClip(string clipName) => states.Remove(clipName);
        public bool IsPlaying(string name) => states.TryGetValue(name, out AnimationState s) && s.enabled;

        public bool Play()
        {
            if (clip == null)
                return false;
            if (this[clip.name] == null)
                AddClip(clip, clip.name);
            return Play(clip.name);
        }

        public bool Play(string animation)
        {
            if (!states.TryGetValue(animation, out AnimationState s))
                return false;
            foreach (AnimationState other in states.Values)
                if (other != s)
                    other.enabled = false;
            s.enabled = true;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in states.Values)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        /// <summary>Applies the playing states at their current time.</summary>
        public void Sample()
        {
            foreach (AnimationState s in states.Values)
                if (s.enabled)
                    Apply(s, Math.Min(s.time, s.length));
        }

        /// <summary>
        /// Clips here carry no animation events, so none are sent, unlike Unity, which sends a
        /// legacy clip's events as it plays.
        /// </summary>
        void IEngineTicked.Tick()
        {
            foreach (AnimationState s in new List<AnimationState>(states.Values))
            {
                if (!s.enabled)
                    continue;
                s.time += Time.deltaTime * s.speed;
                Apply(s, Math.Min(s.time, s.length));
                // Wrap modes are not modelled: each state plays once, stops and rewinds, even
                // where Unity would loop it.
                if (s.time >= s.length)
                {
                    s.enabled = false;
                    s.time = 0f;
                }
            }
        }

        void Apply(AnimationState s, float t)
        {
            // Euler curves of one transform are gathered and set together, so reading the angles
            // back between axes cannot change the triplet.
            var eulers = new Dictionary<Transform, Vector3>();
            foreach (var (path, property, curve) in s.clip.curves)
            {
                Transform target = path == "" ? transform : transform.Find(path);
                string[] parts = property.Split('.');
                if (target == null || parts.Length != 2)
                    continue;
                int axis = parts[1] == "x" ? 0 : parts[1] == "y" ? 1 : 2;
                float v = curve.Evaluate(t);
                // Only Transform position, euler-angle and scale curves are played; others, such
                // as Unity's localRotation.x to .w quaternion curves, are skipped.
                switch (parts[0])
                {
                    case "localPosition":
                        Vector3 p = target.localPosition;
                        p[axis] = v;
                        target.localPosition = p;
                        break;
                    case "localEulerAngles":
                    case "localEulerAnglesRaw":
                        Vector3 e = eulers.TryGetValue(target, out Vector3 pending) ? pending : target.localEulerAngles;
                        e[axis] = v;
                        eulers[target] = e;
                        break;
                    case "localScale":
                        Vector3 sc = target.localScale;
                        sc[axis] = v;
                        target.localScale = sc;
                        break;
                }
            }
            foreach (var pair in eulers)
                pair.Key.localEulerAngles = pair.Value;
        }
    }
}
