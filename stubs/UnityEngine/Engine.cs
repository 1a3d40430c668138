// Stand-in for the Unity player itself: the frame loop, the lifecycle messages, coroutines, scene loading and destruction, and the hooks the host drives it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The settings a run starts with: the data folder, the app version, sign-in, the web root, the layers and where output goes.</summary>
    public class EngineSettings
    {
        public string DataDir;
        public string Version = "1.0";
        public bool SignInFails;
        public string WebRoot = Path.Combine(AppContext.BaseDirectory, "www");
        public string[] Layers = new string[0];
        public TextWriter Output = Console.Out;
    }

    public static class Engine
    {
        public const int FramesPerSecond = 60;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<string> layers = new List<string>();
        internal static readonly InputState input = new InputState();
        internal static int assetMode, errorCount;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<Component> startQueue = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Action> deferred = new List<Action>();
        static readonly List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
        static List<GameObject> built;
        static string buildingScene, pendingScene;
        static int suspended;
        static float fixedAccumulator;

        public static EngineSettings Settings { get; private set; } = new EngineSettings();
        public static int FrameCount { get; private set; }
        public static string ActiveScene { get; private set; }
        public static int ErrorCount => errorCount;
        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed).ToArray();

        /// <summary>The labels OnGUI drew in the last frame.</summary>
        public static IReadOnlyList<string> GuiLabels => GUI.labels;

        /// <summary>Whether an object is kept between scenes (DontDestroyOnLoad).</summary>
        public static bool IsKept(GameObject go) => go.transform.parent == null ? go.scene == null : IsKept(go.transform.parent.gameObject);

        internal static string SceneForNewObjects => buildingScene ?? ActiveScene;

        /// <summary>Starts a fresh run: every object, time, input, storage cache and service stand-in is reset.</summary>
        public static void Boot(EngineSettings settings)
        {
            foreach (GameObject go in objects) go.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear();
            components.Clear();
            scenes.Clear();
            startQueue.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            deferred.Clear();
            asyncLoads.Clear();
            pendingScene = ActiveScene = null;
            FrameCount = errorCount = 0;
            fixedAccumulator = 0;
            Settings = settings;
            layers.Clear();
            layers.AddRange(settings.Layers);
            Time.timeScale = 1;
            Time.scaledTime = Time.unscaled = 0;
            // Reseeded with 0 on every boot, so each run draws the same numbers, whereas Unity's
            // Random starts from a different seed on each launch.
            Random.source = new System.Random(0);
            input.Clear();
            PlayerPrefs.Reset();
            Resources.Reset();
            Physics2D.Reset();
            LeanTween.Reset();
            Social.Reset();
            GooglePlayGames.PlayGamesPlatform.Reset();
            GoogleMobileAds.Api.MobileAds.Reset();
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Loads a scene at once, as the player does with the first scene of the build.</summary>
        public static void LoadFirstScene(string name) => LoadScene(name);

        /// <summary>Makes every object created inside build an asset (a prefab) that never runs.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            assetMode++;
            try { return build(); }
            finally { assetMode--; }
        }

        public static void Print(string line) => Settings.Output.WriteLine(line);

        /// <summary>Runs an action at the start of the next frame, as a service's answer arrives.</summary>
        public static void Defer(Action action) => deferred.Add(action);

        public static void PressKey(KeyCode key, float seconds) => input.QueueKey(key, Frames(seconds));

        /// <summary>
        /// x and y are fractions of the screen, and a touch lasts at least two frames so that it
        /// shows both a Began and an Ended phase; 0.01 s rounds to one frame and is raised to two.
        /// </summary>
        public static void Touch(float x, float y, float seconds) =>
            input.QueueTouch(new Vector2(x * Screen.width, y * Screen.height), Math.Max(2, Frames(seconds)));

        /// <summary>
        /// Seconds become whole frames at 60 per second, never fewer than one: 0.5 s is 30 frames
        /// and 0.005 s is still one.
        /// </summary>
        static int Frames(float seconds) => Math.Max(1, (int)Math.Round(seconds * FramesPerSecond));

        public static void Wait(float seconds)
        {
            for (int i = Frames(seconds); i > 0; i--) Frame();
        }

        public static void ApplicationPause(bool paused) => SendToAll("OnApplicationPause", paused);

        public static void ApplicationQuit() => SendToAll("OnApplicationQuit", null);

        public static void Frame()
        {
            FrameCount++;
            input.BeginFrame();
            Action[] answers = deferred.ToArray();
            deferred.Clear();
            foreach (Action a in answers) Guard(a);
            RunStarts();

            fixedAccumulator += Time.frameDelta * Time.timeScale;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
                ResumeCoroutines(co => co.waitingOn is WaitForFixedUpdate);
            }

            Time.scaledTime += Time.frameDelta * Time.timeScale;
            Time.unscaled += Time.frameDelta;
            Broadcast("Update");
            ResumeCoroutines(IsReadyAfterUpdate);
            LeanTween.Update();
            foreach (Component c in components.ToArray())
                if (c is AudioSource source && !c.destroyed) source.Advance(Time.frameDelta);
            foreach (AsyncOperation op in asyncLoads)
                op.progress = Math.Min(0.9f, (Time.unscaled - op.startTime) / 1.5f * 0.9f);
            Broadcast("LateUpdate");
            GUI.labels.Clear();
            // OnGUI is sent once a frame here, whereas Unity calls it at least twice a frame, for
            // layout and repaint, and again for input events; clearing the labels first keeps
            // GuiLabels to this frame.
            Broadcast("OnGUI");
            ResumeCoroutines(co => co.waitingOn is WaitForEndOfFrame);

            // Objects passed to Destroy are removed only here, after OnGUI and the end-of-frame
            // coroutines, which is later in the frame than Unity, where they are destroyed before
            // rendering.
            ProcessDestroys();
            // At most one async load activates per frame, and in a frame where one does, a scene
            // asked for through RequestScene waits for the next frame.
            AsyncOperation ready = asyncLoads.FirstOrDefault(op => op.allowSceneActivation && op.progress >= 0.9f);
            if (ready != null)
            {
                asyncLoads.Remove(ready);
                LoadScene(ready.sceneName);
                ready.progress = 1;
                ready.isDone = true;
            }
            else if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
            input.EndFrame();
        }

        #region scenes
        internal static void RequestScene(string name) => pendingScene = name;

        internal static AsyncOperation RequestSceneAsync(string name)
        {
            var op = new AsyncOperation { sceneName = name, startTime = Time.unscaled };
            asyncLoads.Add(op);
            return op;
        }

        static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && go.scene != null) DestroyNow(go);

            ActiveScene = buildingScene = name;
            built = new List<GameObject>();
            try { Guard(build); }
            finally { buildingScene = null; }
            List<GameObject> loaded = built;
            built = null;
            Print("[scene] " + name);
            foreach (GameObject go in loaded)
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray()) Activate(c);
        }
        #endregion

        #region lifecycle
        internal static bool Building => buildingScene != null;

        internal static void Created(GameObject go) => built?.Add(go);

        internal static void Activate(Component c)
        {
            if (Building || suspended > 0 || c.go.isPrefab || c.destroyed) return;
            c.awoken |= !(c is MonoBehaviour);
            if (!(c is MonoBehaviour mb)) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
                if (c.destroyed || !c.go.activeInHierarchy) return;
            }
            if (!mb.enabled) return;
            if (!c.enabledCalled)
            {
                c.enabledCalled = true;
                Send(c, "OnEnable");
            }
            if (!c.started && !c.startQueued)
            {
                c.startQueued = true;
                startQueue.Add(c);
            }
        }

        internal static void Deactivate(Component c)
        {
            if (!c.enabledCalled) return;
            c.enabledCalled = false;
            Send(c, "OnDisable");
        }

        internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
        {
            var changed = new List<GameObject>();
            Collect(go, changed);
            foreach (GameObject g in changed)
                foreach (Component c in g.components.ToArray())
                {
                    if (nowActive) Activate(c);
                    else
                    {
                        Deactivate(c);
                        StopCoroutines(c);
                    }
                }
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children)
                if (child.gameObject.activeSelf) Collect(child.gameObject, into);
        }

        static void RunStarts()
        {
            foreach (Component c in startQueue.ToArray())
            {
                var mb = (MonoBehaviour)c;
                if (c.destroyed) startQueue.Remove(c);
                if (c.destroyed || !mb.enabled || !c.go.activeInHierarchy) continue;
                startQueue.Remove(c);
                c.started = true;
                if (Send(c, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
            }
        }

        static void Broadcast(string message)
        {
            foreach (Component c in components.ToArray())
                if (c.started && c is MonoBehaviour mb && !c.destroyed && mb.enabled && c.go.activeInHierarchy)
                    Send(c, message);
        }

        static void SendToAll(string message, object arg)
        {
            foreach (Component c in components.ToArray())
                if (c.awoken && c is MonoBehaviour && !c.destroyed && c.go.activeInHierarchy) Send(c, message, arg);
        }

        internal static void SendTrigger(GameObject go, string message, Collider2D other)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && c.awoken && !c.destroyed) Send(c, message, other);
        }

        /// <summary>Calls a message the way Unity does: by name, on the most-derived class that declares it, whatever its access.</summary>
        static object Send(Component c, string message, object arg = null)
        {
            Type type = c.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                messages[(type, message)] = method;
            }
            if (method == null) return null;
            try
            {
                return method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Report(e); }
        }

        static void Report(Exception e)
        {
            errorCount++;
            string at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Print("[exception] " + e.GetType().Name + ": " + e.Message + (at == null ? "" : " " + at));
        }
        #endregion

        #region coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (true)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Report(e);
                    co.done = true;
                    coroutines.Remove(co);
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count > 0) continue;
                    co.done = true;
                    coroutines.Remove(co);
                    return;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingOn = top.Current;
                co.yieldFrame = FrameCount;
                if (co.waitingOn is WaitForSeconds wait) co.resumeTime = Time.time + wait.seconds;
                return;
            }
        }

        static bool IsReadyAfterUpdate(Coroutine co)
        {
            switch (co.waitingOn)
            {
                case WaitForFixedUpdate _:
                case WaitForEndOfFrame _:
                    return false;
                case WaitForSeconds _:
                    return Time.time >= co.resumeTime - 1e-5f;
                case AsyncOperation op:
                    return op.isDone;
                case Coroutine other:
                    return other.done;
                default:
                    return FrameCount > co.yieldFrame;
            }
        }

        static void ResumeCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && ready(co)) Step(co);
        }

        static void StopCoroutines(Component owner)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == owner)
                {
                    co.done = true;
                    coroutines.Remove(co);
                }
        }
        #endregion

        #region destruction and cloning
        internal static void Destroy(Object obj, bool immediate)
        {
            if (obj == null) return;
            if (immediate || (obj is GameObject go && go.isPrefab)) DestroyNow(obj);
            else if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Component comp)
            {
                DestroyComponent(comp);
                comp.go.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            Deactivate(c);
            if (c.awoken && c is MonoBehaviour) Send(c, "OnDestroy");
            StopCoroutines(c);
            components.Remove(c);
            c.destroyed = true;
        }

        /// <summary>Copies a hierarchy; references inside it are pointed at the copies.</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            // Activate does nothing while suspended is above zero, so no Awake or OnEnable reaches
            // a half-built copy through it; ActivateClone runs them afterwards for the active part
            // of the copy.
            suspended++;
            try
            {
                GameObject root = CloneTree(original, parent, map);
                root.name = original.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
                return root;
            }
            finally { suspended--; }
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            int mode = assetMode;
            assetMode = 0;
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            assetMode = mode;
            go.SetActive(src.activeSelf);
            // Of a RectTransform's own values only sizeDelta is copied, while Unity's Instantiate
            // copies the whole RectTransform; the local position, scale and rotation follow below.
            if (src.transform is RectTransform srcRect)
            {
                go.UseRectTransform();
                ((RectTransform)go.transform).sizeDelta = srcRect.sizeDelta;
            }
            go.transform.SetParent(parent, false);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.localRotation = src.transform.localRotation;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
                if (!(c is Transform)) map[c] = go.AddComponent(c.GetType());
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engineType = t.Assembly == typeof(Object).Assembly;
                    if (f.IsInitOnly || (!engineType && !Serializer.Fields(t).Contains(f))) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object copy) ? copy : o;
                case Array array when typeof(Object).IsAssignableFrom(array.GetType().GetElementType()):
                    var copied = (Array)array.Clone();
                    for (int i = 0; i < copied.Length; i++) copied.SetValue(Remap(copied.GetValue(i), map), i);
                    return copied;
                case Events.UnityEvent e:
                    return e.Copy();
                default:
                    return value;
            }
        }

        internal static void ActivateClone(GameObject root)
        {
            var list = new List<GameObject>();
            if (root.activeInHierarchy) Collect(root, list);
            foreach (GameObject go in list)
                foreach (Component c in go.components.ToArray()) Activate(c);
        }
        #endregion
    }

    /// <summary>Keys and touches the host has sent, played out over the frames that follow.</summary>
    internal class InputState
    {
        class Press
        {
            public KeyCode key;
            public Vector2 position;
            public int finger, frames, age;
        }

        readonly List<Press> queuedKeys = new List<Press>(), keys = new List<Press>();
        readonly List<Press> queuedTouches = new List<Press>(), touchPlans = new List<Press>();

        public Touch[] touches = new Touch[0];

        public void Clear()
        {
            queuedKeys.Clear();
            keys.Clear();
            queuedTouches.Clear();
            touchPlans.Clear();
            touches = new Touch[0];
        }

        public void QueueKey(KeyCode key, int frames) => queuedKeys.Add(new Press { key = key, frames = frames });

        public void QueueTouch(Vector2 position, int frames) => queuedTouches.Add(new Press { position = position, frames = frames });

        public bool Held(KeyCode key) => keys.Any(k => k.key == key);

        public bool Down(KeyCode key) => keys.Any(k => k.key == key && k.age == 0);

        public void BeginFrame()
        {
            foreach (Press p in queuedKeys)
            {
                keys.RemoveAll(k => k.key == p.key);
                keys.Add(p);
            }
            queuedKeys.Clear();
            foreach (Press p in queuedTouches)
            {
                p.finger = Enumerable.Range(0, 10).First(i => touchPlans.All(t => t.finger != i));
                touchPlans.Add(p);
            }
            queuedTouches.Clear();
            // Touches never take the Moved phase: a finger stays where it was put, Began on its
            // first frame, Ended on its last and Stationary in between.
            touches = touchPlans.Select(p => new Touch
            {
                fingerId = p.finger,
                position = p.position,
                phase = p.age == 0 ? TouchPhase.Began : p.age == p.frames - 1 ? TouchPhase.Ended : TouchPhase.Stationary
            }).ToArray();
        }

        public void EndFrame()
        {
            foreach (Press p in keys.Concat(touchPlans)) p.age++;
            keys.RemoveAll(p => p.age >= p.frames);
            touchPlans.RemoveAll(p => p.age >= p.frames);
            touches = new Touch[0];
        }
    }
}
