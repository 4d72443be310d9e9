// Stand-in for the engine's player loop. Host is the host program's side of the engine: it
// registers the scenes (built in code), steps frames, feeds input and reads the log. Each frame
// runs, in the engine's order: scene load, Start, FixedUpdate and the physics step (triggers),
// mouse events, Update, Invoke, coroutines, animation and audio, LateUpdate, end-of-frame
// coroutines, then destruction. Script exceptions are logged and the frame goes on, as in the
// engine; they are also collected in Host.Errors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Keeps all engine state in static lists that Step walks, so Reset must run between
    /// independent runs. While the loading flag is set (during a scene build or Instantiate), Awake
    /// and OnEnable are held back, and the new components are woken once the build or clone is
    /// finished. Destroyed objects and components stay in the lists until the end of each frame.
    /// </summary>
    public static class Host
    {
        /// <summary>Frame length Run and Tap step with, in seconds.</summary>
        public static float DefaultDeltaTime = 0.02f;
        /// <summary>Where log lines go; null keeps them quiet. They are always kept in LogLines.</summary>
        public static Action<string> Output = Console.WriteLine;
        public static readonly List<string> LogLines = new List<string>();
        public static readonly List<string> Errors = new List<string>();

        internal const int DontDestroySceneId = -1;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static bool loading;
        static int nextOrder;

        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int activeIndex = -1;
        internal static int activeSceneId;
        static int sceneSerial;
        static int? pendingLoad;

        sealed class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float at, repeat;
            public int frame;
            public bool cancelled;
        }
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

        internal enum Wait { NextFrame, Seconds, EndOfFrame, Web, Routine }
        internal sealed class Runner
        {
            public MonoBehaviour owner;
            public string methodName;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public Coroutine handle = new Coroutine();
            public bool done;
            public int frame;
            public float resumeAt;
            public object awaited;
            internal Wait wait;
            public bool Contains(IEnumerator e) => stack.Contains(e);
        }
        static readonly List<Runner> runners = new List<Runner>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static float fixedAccumulator;

        // ---- host API ----

        /// <summary>Registers a scene; build indices follow the order of registration.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Loads scene 0 at the start of the next frame, as the engine does on launch.</summary>
        public static void Boot() => pendingLoad = 0;

        public static void Step() => Step(DefaultDeltaTime);

        public static void Step(float dt)
        {
            if (pendingLoad.HasValue)
            {
                int index = pendingLoad.Value;
                pendingLoad = null;
                LoadNow(index);
            }
            Time.Advance(dt);
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.started && Live(mb))
                {
                    mb.started = true;
                    object r = Call(mb, "Start");
                    if (r is IEnumerator e)
                        StartCoroutine(mb, e, "Start");
                }
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1E-06f && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                CallAll("FixedUpdate");
                Physics.Step();
                Time.inFixedStep = false;
            }
            Input.SendMouseEvents();
            CallAll("Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (Component c in components.ToArray())
                if (c is IEngineTicked t && !c.destroyed && c.owner.activeInHierarchy && (!(c is Behaviour b) || b.enabledFlag))
                    t.Tick();
            CallAll("LateUpdate");
            RunCoroutines(true);
            // Destruction runs after the end-of-frame coroutines, so those coroutines still see
            // objects destroyed earlier in this frame as alive. Unity destroys them before
            // rendering, which comes ahead of WaitForEndOfFrame.
            ProcessDestroys();
            Input.EndFrame();
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        /// <summary>Runs frames of DefaultDeltaTime for the given seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / DefaultDeltaTime));
            for (int i = 0; i < frames; i++)
                Step(DefaultDeltaTime);
        }

        /// <summary>Steps frames until the condition holds; false if it did not within the time.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            for (float t = 0; t <= maxSeconds; t += DefaultDeltaTime)
            {
                if (condition())
                    return true;
                Step(DefaultDeltaTime);
            }
            return condition();
        }

        /// <summary>Destroys everything and clears the engine's state, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && !g.isAsset && g.transform.parent == null)
                    DestroyGameObject(g);
            objects.Clear();
            components.Clear();
            invokes.Clear();
            runners.Clear();
            destroys.Clear();
            scenes.Clear();
            pendingLoad = null;
            activeIndex = -1;
            fixedAccumulator = 0;
            loading = false;
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            PlayerPrefs.DeleteAll();
            Application.Reset();
            Screen.width = 1280;
            Screen.height = 720;
            AudioListener.volume = 1f;
            Random.InitState(12345);
            LogLines.Clear();
            Errors.Clear();
        }

        public static void PressMouse(Vector2 position)
        {
            Input.mousePos = position;
            Input.mouseHeld[0] = true;
            Input.mouseDown[0] = true;
        }
        public static void MoveMouse(Vector2 position) => Input.mousePos = position;
        public static void ReleaseMouse()
        {
            Input.mouseHeld[0] = false;
            Input.mouseUp[0] = true;
        }
        /// <summary>A press and release at a screen point, one frame each.</summary>
        public static void Tap(Vector2 position)
        {
            PressMouse(position);
            Step();
            ReleaseMouse();
            Step();
        }
        /// <summary>A mouse drag from one screen point to another over the given frames.</summary>
        public static void Swipe(Vector2 from, Vector2 to, int frames = 5)
        {
            PressMouse(from);
            Step();
            for (int i = 1; i <= frames; i++)
            {
                MoveMouse(Vector2.Lerp(from, to, (float)i / frames));
                Step();
            }
            ReleaseMouse();
            Step();
        }
        /// <summary>Key down this frame, up the next.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.keysDown.Add(key);
            Input.keysHeld.Add(key);
            Input.keysToRelease.Add(key);
        }
        public static void SetTouches(params Touch[] touches)
        {
            Input.touchList.Clear();
            Input.touchList.AddRange(touches);
        }

        /// <summary>The event system's click: runs an active Button's onClick, or flips a Toggle.</summary>
        public static bool Click(string objectName)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (go.name != objectName || !go.activeInHierarchy)
                    continue;
                Selectable s = go.GetComponent<Selectable>();
                if (s == null || !s.interactable || !s.enabled)
                    continue;
                if (s is Button b)
                    b.onClick.Invoke();
                else if (s is Toggle t)
                    t.isOn = !t.isOn;
                else
                    continue;
                return true;
            }
            return false;
        }

        /// <summary>The event system's drag on an object: begin, one drag per delta, end.</summary>
        public static void Drag(GameObject target, params Vector2[] deltas)
        {
            var data = new PointerEventData();
            foreach (IBeginDragHandler h in target.GetComponents<IBeginDragHandler>())
                Guard(() => h.OnBeginDrag(data));
            foreach (Vector2 d in deltas)
            {
                data.delta = d;
                data.position += d;
                foreach (IDragHandler h in target.GetComponents<IDragHandler>())
                    Guard(() => h.OnDrag(data));
            }
            foreach (IEndDragHandler h in target.GetComponents<IEndDragHandler>())
                Guard(() => h.OnEndDrag(data));
        }

        // ---- objects and lifecycle ----

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && !g.isAsset)
                    yield return g;
        }

        internal static void Register(GameObject go)
        {
            go.sceneId = activeSceneId;
            objects.Add(go);
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.owner = go;
            c.order = nextOrder++;
            go.components.Add(c);
            components.Add(c);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform))
                return go.transform;
            if (type == typeof(RectTransform))
            {
                if (go.transform is RectTransform existing)
                    return existing;
                // Unity swaps in a RectTransform on any GameObject. This stub throws once the
                // object has a parent or children.
                if (go.transform.parent != null || go.transform.childCount > 0)
                    throw new InvalidOperationException("make UI objects with new GameObject(name, typeof(RectTransform))");
                var rt = new RectTransform();
                rt.localPosition = go.transform.localPosition;
                go.transform.destroyed = true;
                go.components.Remove(go.transform);
                go.ReplaceTransform(rt);
                Attach(go, rt);
                go.components.Remove(rt);
                go.components.Insert(0, rt);
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is MonoBehaviour)
                InitSerializedFields(c);
            Attach(go, c);
            if (!loading && !go.isAsset && go.activeInHierarchy)
                Awaken(c);
            return c;
        }

        /// <summary>
        /// The engine's serializer leaves no serialized field null: strings start empty, arrays
        /// and lists empty, and fields of [Serializable] classes hold a new instance.
        /// </summary>
        static void InitSerializedFields(Component c)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.IsInitOnly || f.IsNotSerialized || f.GetValue(c) != null)
                        continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string))
                        f.SetValue(c, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1)
                        f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(c, Activator.CreateInstance(ft));
                    else if (ft.IsClass && !ft.IsAbstract && ft.IsSerializable && ft.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        static bool Live(Component c) => !c.destroyed && c.enableNotified;

        static void Awaken(Component c)
        {
            if (c.destroyed)
                return;
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour)
                    Call(c, "Awake");
            }
            if (c.destroyed || !c.owner.activeInHierarchy || c.enableNotified)
                return;
            if (c is Behaviour b && !b.enabledFlag)
                return;
            c.enableNotified = true;
            if (c is MonoBehaviour)
                Call(c, "OnEnable");
        }

        static void Disable(Component c)
        {
            if (!c.enableNotified)
                return;
            c.enableNotified = false;
            if (c is MonoBehaviour)
                Call(c, "OnDisable");
        }

        static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            void Walk(Transform t)
            {
                list.Add(t.gameObject);
                foreach (Transform c in t.children.ToArray())
                    Walk(c);
            }
            Walk(root.transform);
            return list;
        }

        static void ApplyActivation(List<GameObject> subtree, bool[] before)
        {
            for (int i = 0; i < subtree.Count; i++)
            {
                GameObject g = subtree[i];
                bool now = g.activeInHierarchy;
                if (now == before[i] || g.destroyed)
                    continue;
                if (now)
                {
                    foreach (Component c in g.components.ToArray())
                        if (g.activeInHierarchy)
                            Awaken(c);
                }
                else
                {
                    foreach (Component c in g.components.ToArray())
                        Disable(c);
                    StopCoroutines(g);
                }
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelfFlag == value || go.destroyed)
                return;
            List<GameObject> subtree = Subtree(go);
            bool[] before = subtree.ConvertAll(g => g.activeInHierarchy).ToArray();
            go.activeSelfFlag = value;
            if (!loading && !go.isAsset)
                ApplyActivation(subtree, before);
        }

        internal static void Reparent(Transform t, Action change)
        {
            List<GameObject> subtree = Subtree(t.gameObject);
            bool[] before = subtree.ConvertAll(g => g.activeInHierarchy).ToArray();
            change();
            if (t.parent != null)
                foreach (GameObject g in subtree)
                    g.sceneId = t.parent.gameObject.sceneId;
            if (!loading && !t.gameObject.isAsset)
                ApplyActivation(subtree, before);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.enabledFlag == value)
                return;
            b.enabledFlag = value;
            if (loading || b.destroyed || b.owner.isAsset || !b.owner.activeInHierarchy)
                return;
            if (value)
                Awaken(b);
            else
                Disable(b);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null)
                return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            foreach (GameObject g in Subtree(go))
                g.sceneId = DontDestroySceneId;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null)
                return;
            destroys.Add((obj, t <= 0f ? float.NegativeInfinity : Time.time + t));
        }

        static void ProcessDestroys()
        {
            foreach (var d in destroys.ToArray())
            {
                if (d.at > Time.time)
                    continue;
                destroys.Remove(d);
                if (d.obj is GameObject g)
                    DestroyGameObject(g);
                else if (d.obj is Transform)
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                else if (d.obj is Component c)
                    DestroyComponent(c);
                else if (d.obj != null)
                    d.obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed)
                return;
            Disable(c);
            if (c.awoken && c is MonoBehaviour)
                Call(c, "OnDestroy");
            c.destroyed = true;
            c.owner.components.Remove(c);
        }

        internal static void DestroyGameObject(GameObject g)
        {
            if (g.destroyed)
                return;
            List<GameObject> subtree = Subtree(g);
            foreach (GameObject x in subtree)
                foreach (Component c in x.components.ToArray())
                    Disable(c);
            foreach (GameObject x in subtree)
                foreach (Component c in x.components.ToArray())
                    if (c.awoken && c is MonoBehaviour && !c.destroyed)
                        Call(c, "OnDestroy");
            foreach (GameObject x in subtree)
            {
                foreach (Component c in x.components)
                    c.destroyed = true;
                x.destroyed = true;
            }
            g.transform.DetachForDestroy();
        }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Unity's Instantiate also clones other Objects, such as ScriptableObjects and
            // materials. This stub throws for anything that is neither a GameObject nor a
            // component.
            if (source == null)
                throw new NotSupportedException("the stand-in instantiates GameObjects and components only");
            var map = new Dictionary<Object, Object>();
            bool wasLoading = loading;
            loading = true;
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                clone.name = source.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component from && !(from is Transform))
                        CopyFields(from, (Component)pair.Value, map);
                if (position.HasValue)
                    clone.transform.position = position.Value;
                if (rotation.HasValue)
                    clone.transform.rotation = rotation.Value;
            }
            finally
            {
                loading = wasLoading;
            }
            if (!loading)
                foreach (GameObject g in Subtree(clone))
                    foreach (Component c in g.components.ToArray())
                        if (g.activeInHierarchy)
                            Awaken(c);
            return original is Component oc ? map[oc] : clone;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : null);
            map[source] = go;
            map[source.transform] = go.transform;
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelfFlag = source.activeSelfFlag;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
                if (!(c is Transform))
                    map[c] = go.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unity's Instantiate copies only serialized fields and gives [Serializable]
                    // class values and lists their own copies. This stub copies every instance
                    // field, including private and [NonSerialized] ones. Apart from arrays of
                    // Objects, reference values such as lists and class instances are shared
                    // between the original and the clone.
                    object v = f.GetValue(from);
                    if (v is Object o && map.TryGetValue(o, out Object m))
                        v = m;
                    else if (v is Array a && a.GetType().GetElementType().IsSubclassOf(typeof(Object)))
                    {
                        var copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me))
                                copy.SetValue(me, i);
                        v = copy;
                    }
                    f.SetValue(to, v);
                }
        }

        // ---- scenes ----

        internal static void RequestLoad(int index) => pendingLoad = index;

        static void LoadNow(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && !g.isAsset && g.sceneId != DontDestroySceneId && g.transform.parent == null)
                    DestroyGameObject(g);
            activeIndex = index;
            activeSceneId = ++sceneSerial;
            int mark = nextOrder;
            loading = true;
            try
            {
                scenes[index].build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                loading = false;
            }
            foreach (Component c in components.ToArray())
                if (c.order >= mark && !c.destroyed && !c.owner.isAsset && c.owner.activeInHierarchy)
                    Awaken(c);
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo> lifecycle = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo FindMethod(Type type, string name, int maxParams, bool preferParam)
        {
            MethodInfo best = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.GetParameters().Length > maxParams || m.IsGenericMethod)
                        continue;
                    if (best == null || (m.GetParameters().Length == 1) == preferParam)
                        best = m;
                }
                if (best != null)
                    return best;
            }
            return null;
        }

        static object Call(Component c, string name)
        {
            if (!lifecycle.TryGetValue((c.GetType(), name), out MethodInfo m))
                lifecycle[(c.GetType(), name)] = m = FindMethod(c.GetType(), name, 0, false);
            return m == null ? null : Invoke(c, m, null, false);
        }

        static void CallAll(string name)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && mb.started && Live(mb))
                    Call(mb, name);
        }

        static object Invoke(Component target, MethodInfo m, object value, bool hasValue)
        {
            object[] args = null;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                object arg = value;
                if (value is AnimationEvent ev && !pt.IsInstanceOfType(ev))
                    arg = pt == typeof(string) ? ev.stringParameter : pt == typeof(float) ? ev.floatParameter : pt == typeof(int) ? ev.intParameter : (object)ev.objectReferenceParameter;
                if (arg == null)
                    arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
                else if (!pt.IsInstanceOfType(arg))
                {
                    try
                    {
                        arg = Convert.ChangeType(arg, pt);
                    }
                    catch (Exception)
                    {
                        Debug.LogError("Failed to call function " + m.Name + " of class " + target.GetType().Name + ": argument of type " + arg.GetType().Name);
                        return null;
                    }
                }
                args = new[] { arg };
            }
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static object CallByName(MonoBehaviour target, string name, object value, bool hasValue)
        {
            MethodInfo m = FindMethod(target.GetType(), name, 1, hasValue);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + name + "' couldn't be started!");
                return null;
            }
            return Invoke(target, m, value, hasValue);
        }

        internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            if (go.destroyed || !go.activeInHierarchy)
                return;
            int receivers = 0;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed)
                    continue;
                MethodInfo m = FindMethod(c.GetType(), name, 1, hasValue);
                if (m == null)
                    continue;
                receivers++;
                Invoke(c, m, value, hasValue);
            }
            if (receivers == 0 && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            if (FindMethod(target.GetType(), method, 0, false) == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            invokes.Add(new InvokeEntry { target = target, method = method, at = Time.time + time, repeat = repeat, frame = Time.frameCount });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            foreach (InvokeEntry e in invokes)
                if (e.target == target && (method == null || e.method == method))
                    e.cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour target, string method) =>
            invokes.Exists(e => !e.cancelled && e.target == target && e.method == method);

        static void RunInvokes()
        {
            invokes.Sort((a, b) => a.at.CompareTo(b.at));
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.cancelled || e.target.destroyed)
                {
                    e.cancelled = true;
                    continue;
                }
                if (Time.time < e.at || e.frame >= Time.frameCount)
                    continue;
                if (e.repeat > 0f)
                    e.at += e.repeat;
                else
                    e.cancelled = true;
                Invoke(e.target, FindMethod(e.target.GetType(), e.method, 0, false), null, false);
            }
            invokes.RemoveAll(e => e.cancelled);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Runner { owner = owner, methodName = methodName };
            r.stack.Push(routine);
            runners.Add(r);
            Advance(r);
            return r.handle;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Runner> which)
        {
            foreach (Runner r in runners)
                if (r.owner == owner && which(r))
                    Finish(r);
        }

        static void StopCoroutines(GameObject g)
        {
            foreach (Runner r in runners)
                if (!r.done && r.owner.owner == g)
                    Finish(r);
        }

        static void Finish(Runner r)
        {
            r.done = true;
            r.handle.done = true;
        }

        static void Advance(Runner r)
        {
            while (true)
            {
                if (r.stack.Count == 0)
                {
                    Finish(r);
                    return;
                }
                IEnumerator top = r.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(r);
                    return;
                }
                if (r.done)
                    return;
                if (!moved)
                {
                    r.stack.Pop();
                    continue;
                }
                object y = top.Current;
                r.frame = Time.frameCount;
                switch (y)
                {
                    case WaitForSeconds w:
                        r.wait = Wait.Seconds;
                        r.resumeAt = Time.time + w.seconds;
                        return;
                    case WaitForEndOfFrame _:
                        r.wait = Wait.EndOfFrame;
                        return;
                    case WWW web:
                        r.wait = Wait.Web;
                        r.awaited = web;
                        return;
                    case Coroutine c:
                        if (c.done)
                            continue;
                        r.wait = Wait.Routine;
                        r.awaited = c;
                        return;
                    case IEnumerator nested:
                        r.stack.Push(nested);
                        continue;
                    default:
                        r.wait = Wait.NextFrame;
                        return;
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Runner r in runners.ToArray())
            {
                if (r.done)
                    continue;
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
                {
                    Finish(r);
                    continue;
                }
                if ((r.wait == Wait.EndOfFrame) != endOfFrame)
                    continue;
                bool ready;
                switch (r.wait)
                {
                    case Wait.NextFrame:
                        ready = Time.frameCount > r.frame;
                        break;
                    case Wait.Seconds:
                        ready = Time.frameCount > r.frame && Time.time >= r.resumeAt;
                        break;
                    case Wait.Web:
                        ((WWW)r.awaited).WaitDone();
                        ready = true;
                        break;
                    case Wait.Routine:
                        ready = ((Coroutine)r.awaited).done;
                        break;
                    default:
                        ready = true;
                        break;
                }
                if (ready)
                    Advance(r);
            }
            runners.RemoveAll(r => r.done);
        }

        // ---- log ----

        internal static void Write(string line, bool error)
        {
            LogLines.Add(line);
            if (error)
                Errors.Add(line);
            Output?.Invoke(line);
        }
    }

    /// <summary>Engine components that advance each frame (animation, audio).</summary>
    internal interface IEngineTicked
    {
        void Tick();
    }
}
