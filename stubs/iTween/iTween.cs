// Stand-in for the iTween tweening library, written from scratch from what its callers in src/
// use (not from the published source). It is a small, really working tweener on the engine's
// frame loop: each MoveTo / MoveAdd / ScaleTo / AudioTo call adds an iTween component to the
// target GameObject. That component waits "delay" seconds, reads the start value, eases the
// position, local scale or AudioSource volume towards the end value over "time" seconds (scaled
// or unscaled time), sets the exact end value on its last step, sends "oncomplete" to
// "oncompletetarget" (with "oncompleteparams"), then destroys itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad,
        easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart,
        easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine,
        easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc,
        linear, spring,
        easeInBounce, easeOutBounce, easeInOutBounce,
        easeInBack, easeOutBack, easeInOutBack,
        easeInElastic, easeOutElastic, easeInOutElastic,
        punch
    }

    private enum Kind { Move, MoveAdd, Scale, Audio }

    private Kind kind;
    private Hashtable settings;
    private EaseType ease;
    private float time, delayLeft, elapsed;
    private bool isLocal, ignoreTimeScale, running, finished, hasX, hasY, hasZ;
    private Vector3 amount, from, to;
    private AudioSource source;

    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0)
        {
            throw new ArgumentException("iTween.Hash needs an even number of arguments (key, value pairs).");
        }
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Move);
    public static void MoveAdd(GameObject target, Hashtable args) => Launch(target, args, Kind.MoveAdd);
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Scale);
    public static void ScaleTo(GameObject target, Vector3 scale, float time) =>
        Launch(target, Hash("x", scale.x, "y", scale.y, "z", scale.z, "time", time), Kind.Scale);
    public static void AudioTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Audio);

    private static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        if (target == null)
        {
            return;
        }
        Hashtable s = new Hashtable();
        foreach (DictionaryEntry e in args ?? new Hashtable())
        {
            s[e.Key.ToString().ToLowerInvariant()] = e.Value;
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.settings = s;
        tween.time = Num(s, "time", 1f);
        tween.delayLeft = Num(s, "delay", 0f);
        tween.ease = ParseEase(s["easetype"]);
        tween.isLocal = s["islocal"] != null && Convert.ToBoolean(s["islocal"]);
        tween.ignoreTimeScale = s["ignoretimescale"] != null && Convert.ToBoolean(s["ignoretimescale"]);
        // An audio tween keeps its volume in the x slot.
        tween.hasX = s[kind == Kind.Audio ? "volume" : "x"] != null;
        tween.hasY = kind != Kind.Audio && s["y"] != null;
        tween.hasZ = kind != Kind.Audio && s["z"] != null;
        tween.amount = new Vector3(Num(s, kind == Kind.Audio ? "volume" : "x", 0f), Num(s, "y", 0f), Num(s, "z", 0f));
    }

    private static float Num(Hashtable s, string key, float fallback) => s[key] != null ? Convert.ToSingle(s[key]) : fallback;

    private static EaseType ParseEase(object value) =>
        value == null ? EaseType.easeOutExpo
        : value is EaseType e ? e
        : value is string name ? (EaseType)Enum.Parse(typeof(EaseType), name, true)
        : (EaseType)Convert.ToInt32(value);

    private void Update()
    {
        if (finished)
        {
            return;
        }
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!running)
        {
            delayLeft -= dt;
            if (delayLeft > 0f)
            {
                return;
            }
            // The delay is over: read the start value and carry the frame's leftover time.
            running = true;
            elapsed = -delayLeft;
            source = settings["audiosource"] as AudioSource;
            if (kind == Kind.Audio && source == null)
            {
                source = GetComponent<AudioSource>();
            }
            from = Read();
            to = kind == Kind.MoveAdd ? from + amount : amount;
        }
        else
        {
            elapsed += dt;
        }
        bool done = time <= 0f || elapsed >= time;
        float p = done ? 1f : Ease(ease, elapsed / time);
        // Only the axes named in the hash change; the others keep their current value.
        Vector3 v = Read();
        v.x = hasX ? (done ? to.x : from.x + (to.x - from.x) * p) : v.x;
        v.y = hasY ? (done ? to.y : from.y + (to.y - from.y) * p) : v.y;
        v.z = hasZ ? (done ? to.z : from.z + (to.z - from.z) * p) : v.z;
        Write(v);
        if (done)
        {
            finished = true;
            Complete();
            Destroy(this);
        }
    }

    private Vector3 Read()
    {
        switch (kind)
        {
            case Kind.Scale: return transform.localScale;
            case Kind.Audio: return new Vector3(source != null ? source.volume : 0f, 0f, 0f);
            default: return isLocal ? transform.localPosition : transform.position;
        }
    }

    private void Write(Vector3 v)
    {
        if (kind == Kind.Scale)
        {
            transform.localScale = v;
        }
        else if (kind == Kind.Audio)
        {
            if (source != null)
            {
                source.volume = v.x;
            }
        }
        else if (isLocal)
        {
            transform.localPosition = v;
        }
        else
        {
            transform.position = v;
        }
    }

    private void Complete()
    {
        string method = settings["oncomplete"] as string;
        GameObject receiver = settings.ContainsKey("oncompletetarget") ? settings["oncompletetarget"] as GameObject : gameObject;
        if (!string.IsNullOrEmpty(method) && receiver != null)
        {
            receiver.SendMessage(method, settings["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
        }
    }

    // Maps t in 0..1 to progress (0 at the start, exactly 1 at the end; some curves overshoot).
    // The Out and InOut curves of a family are built from its In curve.
    private static float Ease(EaseType type, float t)
    {
        if (t <= 0f || t >= 1f)
        {
            return t <= 0f ? 0f : 1f;
        }
        switch (type)
        {
            case EaseType.linear: return t;
            case EaseType.spring: return (MathF.Sin(t * MathF.PI * (0.2f + 2.5f * t * t * t)) * MathF.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
            case EaseType.punch: return 1f - MathF.Exp(-6f * t) * MathF.Cos(3f * MathF.PI * t);
        }
        string name = type.ToString();
        if (name.StartsWith("easeInOut"))
        {
            string family = name.Substring(9);
            return t < 0.5f ? In(family, 2f * t) / 2f : 1f - In(family, 2f - 2f * t) / 2f;
        }
        return name.StartsWith("easeOut") ? 1f - In(name.Substring(7), 1f - t) : In(name.Substring(6), t);
    }

    private static float In(string family, float t)
    {
        switch (family)
        {
            case "Quad": return t * t;
            case "Cubic": return t * t * t;
            case "Quart": return t * t * t * t;
            case "Quint": return t * t * t * t * t;
            case "Sine": return 1f - MathF.Cos(t * MathF.PI / 2f);
            case "Expo": return t <= 0f ? 0f : MathF.Pow(2f, 10f * (t - 1f));
            case "Circ": return 1f - MathF.Sqrt(1f - t * t);
            case "Back": return t * t * (2.70158f * t - 1.70158f);
            case "Elastic": return t <= 0f ? 0f : -MathF.Pow(2f, 10f * (t - 1f)) * MathF.Sin((t - 1.075f) * 2f * MathF.PI / 0.3f);
            case "Bounce": return 1f - BounceOut(1f - t);
            default: return t;
        }
    }

    // Four parabolic hops of shrinking height, the last one landing exactly on 1 at t = 1.
    private static float BounceOut(float t)
    {
        float[] ends = { 1f / 2.75f, 2f / 2.75f, 2.5f / 2.75f, 1f };
        float[] mids = { 0f, 1.5f / 2.75f, 2.25f / 2.75f, 2.625f / 2.75f };
        float[] lows = { 0f, 0.75f, 0.9375f, 0.984375f };
        int i = 0;
        while (i < 3 && t >= ends[i])
        {
            i++;
        }
        return 7.5625f * (t - mids[i]) * (t - mids[i]) + lows[i];
    }
}
