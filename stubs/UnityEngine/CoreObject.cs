// Stands in for Unity: objects, game objects, components and transforms, with the life cycle that
// the player loop in CoreLoop.cs drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Property)]
    public class HideInInspector : Attribute { }

    public class Object
    {
        private static int nextId;
        private readonly int id = ++nextId;
        [NonSerialized] internal bool destroyed;

        public string name { get; set; }

        public int GetInstanceID() { return id; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed;
            bool bn = (object)b == null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object o) { return this == (o as Object) && (o == null || o is Object); }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>Takes effect at the end of the frame, or after t seconds.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj == null) return;
            StubHost.QueueDestroy(obj, t);
        }

        public static void DestroyObject(Object obj, float t = 0f) { Destroy(obj, t); }

        /// <summary>
        /// This stub leaves the body empty, so nothing is kept. In Unity, the object survives the
        /// loading of a new scene.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject;
            var comp = original as Component;
            GameObject src = go ?? comp.gameObject;
            GameObject clone = Cloner.Clone(src);
            if (go != null) return clone;
            int idx = src.components.IndexOf(comp);
            return clone.components[idx];
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return StubHost.SceneObjects().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool isAsset;
        private bool _activeSelf = true;
        private Transform _transform;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = StubHost.buildingAsset;
            bool rect = components != null && components.Contains(typeof(RectTransform));
            _transform = rect ? new RectTransform() : new Transform();
            _transform.gameObject = this;
            this.components.Add(_transform);
            if (!isAsset) StubHost.AddToScene(this);
            if (components != null)
            {
                foreach (var t in components)
                {
                    if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
                }
            }
        }

        internal GameObject(string name, Transform t, bool asset)
        {
            this.name = name;
            isAsset = asset;
            _transform = t;
            t.gameObject = this;
            components.Add(t);
            if (!isAsset) StubHost.AddToScene(this);
        }

        public Transform transform { get { return _transform; } }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf) return false;
                var p = _transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            bool now = activeInHierarchy;
            if (was != now) StubHost.ActiveChanged(this, now);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (_transform is RectTransform) return _transform;
                var rt = new RectTransform();
                rt.CopyFrom(_transform);
                _transform = rt;
                rt.gameObject = this;
                components[0] = rt;
                return rt;
            }
            if (type.Namespace == "UnityEngine.UI")
            {
                AddComponent(typeof(RectTransform));
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            StubHost.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.children.ToArray())
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed) StubHost.Call(mb, methodName, value);
            }
        }

        /// <summary>
        /// Here only the whole name is compared, so a name containing slashes is matched as
        /// written. Unity's Find also reads slashes as a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return StubHost.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
            internal set { _gameObject = value; }
        }

        public Transform transform { get { return _gameObject.transform; } }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        /// <summary>Kept apart from the game object's active state, as in Unity.</summary>
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                var mb = this as MonoBehaviour;
                if (mb != null && gameObject != null && gameObject.activeInHierarchy && !gameObject.isAsset)
                {
                    if (value) StubHost.EnableBehaviour(mb);
                    else StubHost.DisableBehaviour(mb);
                }
            }
        }

    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal float waitUntil;
        internal int yieldFrame;
        internal Coroutine waitFor;
        internal bool done;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] internal bool onEnabled;
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        [NonSerialized] internal readonly List<StubHost.Invocation> invokes = new List<StubHost.Invocation>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { routine = routine, owner = this };
            coroutines.Add(co);
            StubHost.Step(co);
            return co;
        }

        public void StopCoroutine(Coroutine co)
        {
            if (co != null) { co.done = true; coroutines.Remove(co); }
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new StubHost.Invocation { method = methodName, at = Time.time + time, rate = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new StubHost.Invocation { method = methodName, at = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            invokes.RemoveAll(i => i.method == methodName);
        }

    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        internal virtual void CopyFrom(Transform t)
        {
            localPosition = t.localPosition;
            localScale = t.localScale;
            localRotation = t.localRotation;
            _parent = t._parent;
            children.AddRange(t.children);
            if (_parent != null) _parent.children[_parent.children.IndexOf(t)] = this;
            foreach (var c in children) c._parent = this;
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetSiblingIndex(int index)
        {
            if (_parent == null) return;
            var list = _parent.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        /// <summary>Rotation does not turn positions here: a child's world position is its
        /// parent's plus the parent-scaled local position.</summary>
        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition); }
            set { localPosition = _parent == null ? value : Div(value - _parent.position, _parent.lossyScale); }
        }

        public Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        /// <summary>Adds the given degrees to the local Euler angles.</summary>
        public void Rotate(Vector3 eulers) { localRotation = Quaternion.Euler(localRotation.eulerAngles + eulers); }

        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position;
            Vector3 ws = lossyScale;
            bool was = gameObject.activeInHierarchy;
            if (_parent != null) _parent.children.Remove(this);
            _parent = p;
            if (p != null)
            {
                p.children.Add(this);
                if (p.gameObject.isAsset && !gameObject.isAsset) StubHost.MarkAsset(gameObject);
            }
            if (worldPositionStays)
            {
                position = wp;
                localScale = p == null ? ws : Div(ws, p.lossyScale);
            }
            bool now = gameObject.activeInHierarchy;
            if (was != now) StubHost.ActiveChanged(gameObject, now);
        }

    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        /// <summary>Anchors are taken as met at the parent's centre, so this is the local x and y.</summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>The pivot is taken at the centre.</summary>
        public Rect rect
        {
            get { return new Rect(-sizeDelta.x * 0.5f, -sizeDelta.y * 0.5f, sizeDelta.x, sizeDelta.y); }
        }

        internal override void CopyFrom(Transform t)
        {
            base.CopyFrom(t);
            var rt = t as RectTransform;
            if (rt != null) sizeDelta = rt.sizeDelta;
        }
    }

    /// <summary>
    /// Copies a game object's hierarchy as Unity does for prefabs: each component's serialized
    /// fields are copied, and fields that point inside the original point at the clone's parts.
    /// </summary>
    internal static class Cloner
    {
        public static GameObject Clone(GameObject src)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = Build(src, null, map, pairs, src.name + "(Clone)");
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            StubHost.Activate(root);
            return root;
        }

        static GameObject Build(GameObject src, Transform parent, Dictionary<Object, Object> map,
            List<KeyValuePair<Component, Component>> pairs, string name)
        {
            var t = (Transform)Activator.CreateInstance(src.transform.GetType(), true);
            var go = new GameObject(name, t, false);
            map[src] = go;
            map[src.transform] = t;
            t.localPosition = src.transform.localPosition;
            t.localScale = src.transform.localScale;
            t.localRotation = src.transform.localRotation;
            var srt = src.transform as RectTransform;
            if (srt != null) ((RectTransform)t).sizeDelta = srt.sizeDelta;
            if (parent != null) { t._parent = parent; parent.children.Add(t); }
            StubHost.SetActiveSilently(go, src.activeSelf);
            foreach (var c in src.components.Skip(1))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = go;
                go.components.Add(nc);
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (var child in src.transform.children)
            {
                Build(child.gameObject, t, map, pairs, child.gameObject.name);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            var stand = typeof(Object).Assembly;
            for (var type = from.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    // A field is copied only if it is public or belongs to a type from this stub's
                    // own assembly. A private field in a script's own class keeps the value its
                    // new instance starts with, even where Unity would copy it because it carries
                    // SerializeField.
                    bool serialized = f.IsPublic || type.Assembly == stand;
                    if (!serialized) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            var o = v as Object;
            if (o != null)
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            var arr = v as Array;
            if (arr != null)
            {
                var na = (Array)arr.Clone();
                for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
                return na;
            }
            var list = v as IList;
            if (list != null && v.GetType().IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in list) nl.Add(Remap(e, map));
                return nl;
            }
            return v;
        }
    }
}
