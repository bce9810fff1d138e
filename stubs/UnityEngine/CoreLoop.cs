// Stands in for Unity: the engine's player loop and the host's hooks. Nothing here is Unity API;
// StubHost is what the start program and the tests call to do the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class StubHost
    {
        internal class Invocation
        {
            public string method;
            public float at;
            public float rate;
        }

        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly HashSet<string> contacts = new HashSet<string>();
        static readonly Dictionary<GameObject, bool> visible = new Dictionary<GameObject, bool>();
        static readonly List<Vector2> clicks = new List<Vector2>();
        static float fixedAccumulator;
        internal static bool buildingAsset;
        internal static bool inFixedUpdate;

        /// <summary>What Application.dataPath, persistentDataPath, isEditor, systemLanguage and platform return.</summary>
        public static string dataPath = Environment.CurrentDirectory;
        public static string persistentDataPath = Environment.CurrentDirectory;
        public static bool isEditor;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        /// <summary>Set by Application.Quit.</summary>
        public static bool quitRequested;

        /// <summary>The world rectangle the camera sees; empty means visibility is not tracked.</summary>
        public static Rect viewRect;

        /// <summary>Whether Debug also prints each line to the console.</summary>
        public static bool echoLogs = true;

        /// <summary>Every line that Debug logged, in order.</summary>
        public static readonly List<string> logs = new List<string>();

        internal static int screenWidth = 1280;
        internal static int screenHeight = 720;
        internal static bool mouseDown;
        internal static Vector2 guiOffset;
        internal static float time;
        internal static float deltaTime;
        internal static int frameCount;

        /// <summary>Drops the whole scene, as a new process would start, and resets the clock,
        /// input, screen, asset table and logs.</summary>
        public static void Reset()
        {
            foreach (var go in scene.ToArray()) MarkDestroyed(go);
            foreach (var o in assets.Values)
            {
                if (o is GameObject) MarkDestroyed((GameObject)o);
                else o.destroyed = true;
            }
            scene.Clear();
            destroyQueue.Clear();
            assets.Clear();
            contacts.Clear();
            visible.Clear();
            clicks.Clear();
            logs.Clear();
            fixedAccumulator = 0;
            time = deltaTime = 0;
            frameCount = 0;
            Time.fixedDeltaTime = 0.02f;
            quitRequested = false;
            isEditor = false;
            platform = RuntimePlatform.LinuxPlayer;
            mouseDown = false;
            viewRect = new Rect();
            screenWidth = 1280;
            screenHeight = 720;
            Application.ClearLogHandlers();
            PlayerPrefs.Forget();
        }

        public static void SetScreen(int width, int height) { screenWidth = width; screenHeight = height; }

        public static void SetMouse(bool down) { mouseDown = down; }

        /// <summary>The next OnGUI pass answers true to the one button that holds this point.</summary>
        public static void Click(Vector2 position) { clicks.Add(position); }

        /// <summary>An entry of the asset table that Resources.Load reads, as the editor's imported
        /// assets would be. A game object given here leaves the scene: it is a prefab.</summary>
        public static void SetAsset(string path, Object asset)
        {
            var go = asset as GameObject ?? (asset is Component ? ((Component)asset).gameObject : null);
            if (go != null) MarkAsset(go);
            assets[path] = asset;
        }

        /// <summary>A game object that is a prefab from the start: its components get no Awake.</summary>
        public static GameObject NewPrefab(string name, params Type[] components)
        {
            buildingAsset = true;
            try { return new GameObject(name, components); }
            finally { buildingAsset = false; }
        }

        internal static Object LoadAsset(string path)
        {
            Object o;
            assets.TryGetValue(path, out o);
            return o;
        }

        // ------------------------------------------------------------------ scene

        internal static IEnumerable<GameObject> SceneObjects() { return scene.Where(g => !g.destroyed).ToArray(); }

        internal static void AddToScene(GameObject go) { scene.Add(go); }

        internal static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            scene.Remove(go);
            foreach (var t in go.transform.children) MarkAsset(t.gameObject);
        }

        internal static void SetActiveSilently(GameObject go, bool active)
        {
            typeof(GameObject).GetField("_activeSelf", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(go, active);
        }

        internal static void ComponentAdded(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || c.gameObject.isAsset || !c.gameObject.activeInHierarchy) return;
            Awake(mb);
            if (mb.enabled && c.gameObject.activeInHierarchy) EnableBehaviour(mb);
        }

        /// <summary>Runs Awake and OnEnable over a new clone or a newly active hierarchy, parents
        /// first.</summary>
        internal static void Activate(GameObject root)
        {
            if (!root.activeInHierarchy) return;
            var all = Behaviours(root, false).ToList();
            foreach (var mb in all) Awake(mb);
            foreach (var mb in all) if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) EnableBehaviour(mb);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (go.isAsset) return;
            if (active)
            {
                Activate(go);
                return;
            }
            foreach (var mb in Behaviours(go, true)) DisableBehaviour(mb);
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject go, bool includeInactive)
        {
            return go.GetComponentsInChildren<MonoBehaviour>(includeInactive);
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        internal static void EnableBehaviour(MonoBehaviour mb)
        {
            if (mb.onEnabled || mb.destroyed) return;
            mb.onEnabled = true;
            Call(mb, "OnEnable");
        }

        internal static void DisableBehaviour(MonoBehaviour mb)
        {
            if (!mb.onEnabled) return;
            mb.onEnabled = false;
            Call(mb, "OnDisable");
        }

        internal static void QueueDestroy(Object o, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(o, time + delay));
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            var go = o as GameObject;
            var c = o as Component;
            // Destroying a Transform here destroys its whole game object, unlike Unity, which
            // refuses to destroy a Transform and logs an error.
            if (c is Transform) go = c.gameObject;
            if (go != null)
            {
                var all = Behaviours(go, true).ToList();
                foreach (var mb in all) DisableBehaviour(mb);
                foreach (var mb in all) if (mb.awoken) Call(mb, "OnDestroy");
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else if (c != null)
            {
                var mb = c as MonoBehaviour;
                if (mb != null)
                {
                    DisableBehaviour(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                o.destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            scene.Remove(go);
            visible.Remove(go);
            foreach (var c in go.components) c.destroyed = true;
            foreach (var t in go.transform.children.ToArray()) MarkDestroyed(t.gameObject);
        }

        // ------------------------------------------------------------------ messages

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
                if (m == null && args == 1)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
                }
            }
            methods[key] = m;
            return m;
        }

        /// <summary>Calls a message method by name, private ones too; an exception is logged, as
        /// the engine does, and the loop goes on.</summary>
        internal static void Call(MonoBehaviour mb, string name, object arg = null, bool withArg = false)
        {
            var m = FindMethod(mb.GetType(), name, withArg || arg != null ? 1 : 0);
            if (m == null) return;
            try
            {
                var result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                var routine = result as IEnumerator;
                if (routine != null) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException ?? ex);
            }
        }

        /// <summary>Sends a message to every active behaviour in the scene, as the engine sends
        /// OnApplicationPause and OnApplicationQuit.</summary>
        public static void SendToAll(string methodName, object value)
        {
            foreach (var mb in Live()) if (!mb.destroyed) Call(mb, methodName, value, true);
        }

        // ------------------------------------------------------------------ loop

        /// <summary>Runs every frame until the loop's clock has moved on by seconds.</summary>
        public static void Run(float seconds, float dt = 0.02f)
        {
            float end = time + seconds - dt / 2;
            while (time < end && !quitRequested) Frame(dt);
        }

        /// <summary>One frame of the player loop, dt seconds long.</summary>
        public static void Frame(float dt = 1f / 60f)
        {
            frameCount++;
            time += dt;
            deltaTime = dt;
            RunStarts();

            fixedAccumulator += dt;
            // Unlike Unity, there is no maximum allowed timestep: one long frame runs every fixed
            // step it covers, so Frame(1f) with the 0.02 s default runs FixedUpdate 50 times.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                inFixedUpdate = true;
                try
                {
                    ForEach(mb => Call(mb, "FixedUpdate"));
                    PhysicsStep(Time.fixedDeltaTime);
                }
                finally { inFixedUpdate = false; }
            }

            ForEach(mb => Call(mb, "Update"));
            ForEach(RunInvokes);
            ForEach(RunCoroutines);
            ForEach(mb => Call(mb, "LateUpdate"));
            CheckVisibility();
            RunGUI();
            RunDestroys();
        }

        static MonoBehaviour[] Live()
        {
            return scene.ToArray().Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
        }

        static void ForEach(Action<MonoBehaviour> a)
        {
            foreach (var mb in Live())
            {
                if (!mb.destroyed && mb.started && mb.enabled && mb.gameObject.activeInHierarchy) a(mb);
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var todo = Live().Where(mb => !mb.started && mb.enabled).ToArray();
                if (todo.Length == 0) return;
                foreach (var mb in todo)
                {
                    if (mb.destroyed || mb.started || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
        }

        static void RunInvokes(MonoBehaviour mb)
        {
            foreach (var inv in mb.invokes.ToArray())
            {
                if (time + 1e-5f < inv.at || !mb.invokes.Contains(inv)) continue;
                if (inv.rate > 0) inv.at += inv.rate;
                else mb.invokes.Remove(inv);
                Call(mb, inv.method);
                if (mb.destroyed) return;
            }
        }

        static void RunCoroutines(MonoBehaviour mb)
        {
            foreach (var co in mb.coroutines.ToArray())
            {
                // A routine that yielded this frame resumes on the next one at the earliest.
                if (co.done || mb.destroyed || co.yieldFrame == frameCount) continue;
                if (co.waitFor != null && !co.waitFor.done) continue;
                if (time + 1e-5f < co.waitUntil) continue;
                Step(co);
            }
        }

        internal static void Step(Coroutine co)
        {
            co.waitFor = null;
            co.yieldFrame = frameCount;
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception ex)
            {
                more = false;
                Debug.LogException(ex);
            }
            if (!more)
            {
                co.done = true;
                co.owner.coroutines.Remove(co);
                return;
            }
            var y = co.routine.Current;
            var w = y as WaitForSeconds;
            // Only WaitForSeconds, a Coroutine and a nested IEnumerator are waited on; any other
            // yielded value resumes in the next frame's coroutine pass, unlike Unity, where
            // WaitForFixedUpdate and WaitForEndOfFrame resume at other points of the frame.
            co.waitUntil = w != null ? time + w.seconds : 0;
            if (y is Coroutine) co.waitFor = (Coroutine)y;
            else if (y is IEnumerator) co.waitFor = co.owner.StartCoroutine((IEnumerator)y);
        }

        static void RunGUI()
        {
            foreach (var mb in Live())
            {
                // OnGUI runs once a frame here, unlike Unity, which calls it for each GUI event,
                // with a layout and a repaint pass at least.
                if (!mb.destroyed && mb.started && mb.enabled) { guiOffset = Vector2.zero; Call(mb, "OnGUI"); }
            }
            clicks.Clear();
        }

        internal static bool TakeClick(Rect r)
        {
            r.position += guiOffset;
            int i = clicks.FindIndex(p => r.Contains(p));
            if (i < 0) return false;
            clicks.RemoveAt(i);
            return true;
        }

        static void RunDestroys()
        {
            var due = destroyQueue.Where(p => p.Value <= time + 1e-5f).ToList();
            foreach (var p in due)
            {
                destroyQueue.Remove(p);
                DestroyNow(p.Key);
            }
        }

        // ------------------------------------------------------------------ physics

        static Rect Box(GameObject go)
        {
            var p = go.transform.position;
            var s = go.transform.lossyScale;
            float w = Math.Abs(s.x), h = Math.Abs(s.y);
            return new Rect(p.x - w / 2, p.y - h / 2, w, h);
        }

        /// <summary>Moves the bodies that are not kinematic, then sends OnCollisionEnter2D to both
        /// sides of each pair whose boxes have just started to touch.</summary>
        static void PhysicsStep(float dt)
        {
            // Every active object with a Rigidbody2D takes part, and the touch test uses a box
            // from the transform's position and lossyScale, unlike Unity, where only Collider2D
            // shapes collide.
            var bodies = scene.ToArray().Where(g => !g.destroyed && g.activeInHierarchy)
                .Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null).ToArray();
            foreach (var b in bodies) b.Step(dt);
            var now = new HashSet<string>();
            for (int i = 0; i < bodies.Length; i++)
            {
                for (int j = i + 1; j < bodies.Length; j++)
                {
                    var a = bodies[i].gameObject;
                    var b = bodies[j].gameObject;
                    if (a.destroyed || b.destroyed || !Box(a).Overlaps(Box(b))) continue;
                    string key = a.GetInstanceID() + ":" + b.GetInstanceID();
                    now.Add(key);
                    if (contacts.Contains(key)) continue;
                    // Bodies are not pushed apart, and no OnCollisionStay2D or OnCollisionExit2D
                    // is sent as Unity would; the pair's key only keeps Enter from repeating while
                    // the boxes still overlap.
                    a.SendMessage("OnCollisionEnter2D", new Collision2D(b));
                    b.SendMessage("OnCollisionEnter2D", new Collision2D(a));
                }
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        /// <summary>Sends OnBecameInvisible when an object with a SpriteRenderer or Rigidbody2D
        /// that was inside viewRect leaves it.</summary>
        static void CheckVisibility()
        {
            if (viewRect.width <= 0 || viewRect.height <= 0) return;
            foreach (var go in scene.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                // An object with only a Rigidbody2D is watched too, unlike Unity, which sends
                // OnBecameInvisible only to objects with a renderer; OnBecameVisible is never sent
                // here.
                if (go.GetComponent<SpriteRenderer>() == null && go.GetComponent<Rigidbody2D>() == null) continue;
                // Seen means the box overlaps viewRect; no camera or renderer bounds are used.
                bool v = Box(go).Overlaps(viewRect);
                bool was;
                if (visible.TryGetValue(go, out was) && was && !v) go.SendMessage("OnBecameInvisible");
                if (!go.destroyed) visible[go] = v;
            }
        }
    }
}
