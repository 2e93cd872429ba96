// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with the lifecycle messages the game relies on. Not Unity itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        string _name = "";
        internal bool destroyed;
        public HideFlags hideFlags { get; set; }

        public string name
        {
            get { return this is Component c ? c.gameObject._name : _name; }
            set { if (this is Component c) c.gameObject._name = value; else _name = value; }
        }

        static bool IsNull(Object o) { return o is null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.destroyQueue.Add(obj); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = target is Component c ? c.transform : ((GameObject)target).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Engine.objects.ToArray())
                if (go.activeInHierarchy)
                    found.AddRange(go.components.OfType<T>());
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Engine.Copy(source, null, map);
            foreach (var pair in map)
                if (pair.Key is Component from)
                    Engine.CopyFields(from, (Component)pair.Value, map);
            copy.transform.localPosition = source.transform.position;
            copy.transform.localScale = source.transform.lossyScale;
            Engine.Refresh(copy);
            return (T)map[original];
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        bool _active = true;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
            if (Engine.loading) Engine.loaded.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            Engine.holdMessages++;
            foreach (Type t in components) AddComponent(t);
            Engine.holdMessages--;
            Engine.Sync(this);
        }

        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy { get { return _active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (_active == value) return;
            _active = value;
            Engine.Refresh(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in new[] { r.m_Type0, r.m_Type1 })
                    if (need != null && GetComponent(need) == null) AddComponent(need);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            c.OnAdded();
            Engine.Sync(this);
            return c;
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Collect(found, includeInactive);
        }

        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
                received |= Engine.Call(b, methodName);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            // The name is compared whole against each object's own name. Unity treats a name
            // containing '/' as a path through the hierarchy, and such a name never matches here.
            return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        internal virtual void OnAdded() { }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, options); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; Engine.Sync(gameObject); }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double waitUntil;
        internal int frame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(co);
            Engine.Step(co);
            return co;
        }

        public void StopAllCoroutines() { Engine.coroutines.RemoveAll(c => c.owner == this); }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Engine.time + time });
        }
    }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (ReferenceEquals(_parent, value)) return;
                Vector3 world = position, scale = lossyScale;
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
                position = world;
                Vector3 ps = _parent == null ? Vector3.one : _parent.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                Engine.Refresh(gameObject);
            }
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition); }
            set
            {
                if (_parent == null) { localPosition = value; return; }
                Vector3 d = value - _parent.position, s = _parent.lossyScale;
                localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
            }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void Translate(float x, float y, float z) { position += new Vector3(x, y, z); }

        // A local box (a sprite's, a text's, a collider's) under this world position and scale.
        internal Bounds WorldBox(Vector3 center, Vector3 size)
        {
            Vector3 s = lossyScale;
            return new Bounds(position + Vector3.Scale(s, center), new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)));
        }
    }

    // The engine's bookkeeping behind the API above; the host drives it through Host.
    internal static class Engine
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public double at; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> loaded = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static bool loading;
        internal static int holdMessages, frame;
        internal static double time;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // Calls a message by name on a behaviour, private methods included; false when it has none.
        internal static bool Call(MonoBehaviour b, string name, params object[] args)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, name, args.Length), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                methods[(type, name, args.Length)] = m;
            }
            if (m == null || b.destroyed) return false;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }

        // Brings one object's behaviours in line with its active state: Awake on first activation,
        // then OnEnable or OnDisable where that state changed.
        internal static void Sync(GameObject go)
        {
            if (loading || holdMessages > 0) return;
            bool active = go.activeInHierarchy;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (b.destroyed) continue;
                if (active && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
                bool want = active && b.enabled && b.awoken && !b.destroyed;
                if (want && !b.onEnabled) { b.onEnabled = true; Call(b, "OnEnable"); }
                else if (!want && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
                if (!active) coroutines.RemoveAll(c => c.owner == b);
            }
        }

        internal static void Refresh(GameObject go)
        {
            Sync(go);
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
                return;
            }
            var comp = (Component)obj;
            if (comp is MonoBehaviour b)
            {
                if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
                if (b.awoken) Call(b, "OnDestroy");
                coroutines.RemoveAll(c => c.owner == b);
            }
            comp.destroyed = true;
            if (!(comp is Transform)) comp.gameObject.components.Remove(comp);
        }

        internal static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            holdMessages++;
            var copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name) { tag = source.tag, layer = source.layer, hideFlags = source.hideFlags };
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
                if (!(c is Transform))
                {
                    var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.Attach(cc);
                    map[c] = cc;
                }
            if (parent != null)
            {
                copy.transform.parent = parent;
                copy.transform.localPosition = source.transform.localPosition;
                copy.transform.localScale = source.transform.localScale;
            }
            foreach (Transform child in source.transform.children) Copy(child.gameObject, copy.transform, map);
            holdMessages--;
            return copy;
        }

        // Copies a component's fields, pointing references inside the copied hierarchy at the copies.
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform) return;
            // Every instance field is copied, not only the serialized ones as in Unity. The walk
            // stops below MonoBehaviour, so Behaviour's enabled flag is not carried over and a
            // disabled behaviour's copy starts enabled, unlike Unity. A List field is handed over
            // as the same list instance, with its references unchanged, where Unity builds a new
            // list pointing at the copies.
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
                return b;
            }
            return value;
        }

        internal static void Step(Coroutine co)
        {
            co.frame = frame;
            if (!co.routine.MoveNext()) { coroutines.Remove(co); return; }
            // Any yield other than WaitForSeconds resumes on the next frame, including a nested
            // Coroutine or IEnumerator. Unity instead waits for a nested one to finish.
            co.waitUntil = co.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                        if (b.onEnabled && !b.destroyed) yield return b;
        }

        internal static void Frame()
        {
            frame++;
            Time.deltaTime = Time.timeScale / 60f;
            time += Time.deltaTime;
            Time.realtimeSinceStartup += 1 / 60f;
            // Physics advances once per frame by the scaled deltaTime, and no FixedUpdate message
            // is ever sent, unlike Unity's fixed-rate physics loop.
            if (Time.deltaTime > 0) Physics2D.Step(Time.deltaTime);
            foreach (MonoBehaviour b in Running().ToArray())
                if (!b.started) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in Running().Where(b => b.started).ToArray()) Call(b, "Update");
            foreach (Coroutine co in coroutines.ToArray())
                if (co.frame < frame && time >= co.waitUntil && coroutines.Contains(co)) Step(co);
            foreach (Invocation inv in invokes.Where(i => i.at <= time).ToArray())
            {
                invokes.Remove(inv);
                Call(inv.owner, inv.method);
            }
            foreach (MonoBehaviour b in Running().Where(b => b.started).ToArray()) Call(b, "LateUpdate");
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
        }

        internal static void Load(Action builder)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            loading = true;
            try { builder(); }
            finally { loading = false; }
            foreach (GameObject go in loaded.ToArray()) Sync(go);
            loaded.Clear();
        }

        internal static void Clear()
        {
            foreach (GameObject go in objects.OrderBy(g => g.keepOnLoad).ToArray())
                if (go.transform.parent == null) DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            time = 0;
        }
    }
}
