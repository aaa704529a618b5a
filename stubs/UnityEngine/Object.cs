// Stand-in for the Unity engine's object model (UnityEngine): Object, GameObject, Component,
// Behaviour, MonoBehaviour, with null semantics for destroyed objects, messages by reflection,
// Instantiate that copies a hierarchy, and scenes. Written from the scripts' calls; not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model: destroyed objects compare equal to null, Instantiate copies a
    /// GameObject hierarchy and the serialized fields of its components, finds search one global
    /// list of GameObjects, and lifecycle calls, messages, coroutines and invokes are handed to
    /// EngineHost.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        static int _nextId = 1;
        internal int _id = _nextId++;
        internal bool _destroyed;
        string _name = "";
        public string name { get { return _name; } set { _name = value ?? ""; } }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return (o == null && IsNull(this)) || ReferenceEquals(this, o); }
        public override int GetHashCode() { return _id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object o) { Destroy(o, 0); }
        public static void Destroy(Object o, float t)
        {
            if (IsNull(o)) return;
            EngineHost.ScheduleDestroy(o, t);
        }
        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            // Unity only logs a warning for an object that is not a root and leaves it
            // unprotected. This stub instead moves the whole root of its hierarchy into
            // SceneManager.DontDestroyScene.
            if (go != null) go.transform.root.gameObject._scene = SceneManager.DontDestroyScene;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, true, new Pose(position, rotation)); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, true, new Pose(position, rotation)); }

        internal class Pose { public Vector3 p; public Quaternion r; public Pose(Vector3 p, Quaternion r) { this.p = p; this.r = r; } }

        static Object Clone(Object original, Transform parent, bool worldStays, Pose pose)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            EngineHost.BeginLoad();
            GameObject copy;
            try
            {
                copy = CloneHierarchy(src, map);
                foreach (var pair in map.ToList())
                {
                    var from = pair.Key as Component;
                    if (from != null) Cloner.CopyFields(from, (Component)pair.Value, map);
                }
                foreach (var pair in map.ToList())
                    if (pair.Value is MonoBehaviour) EngineHost.Added((MonoBehaviour)pair.Value);
                copy.name = src.name + "(Clone)";
                copy.transform._localScale = src.transform._localScale;
                if (pose != null) { copy.transform._localPosition = pose.p; copy.transform._localRotation = pose.r; }
                else { copy.transform._localPosition = src.transform.position; copy.transform._localRotation = src.transform.rotation; }
                if (parent != null)
                {
                    if (pose == null && !worldStays) { copy.transform._localPosition = src.transform._localPosition; copy.transform._localRotation = src.transform._localRotation; }
                    copy.transform.SetParent(parent, pose != null || worldStays);
                }
            }
            finally { EngineHost.EndLoad(); }
            return original is GameObject ? (Object)copy : (Object)map[original];
        }

        static GameObject CloneHierarchy(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, true);
            go._activeSelf = src._activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            foreach (var c in src._components)
            {
                Component nc = c is Transform ? go.transform : go.AddComponentInternal(c.GetType());
                if (c is Transform && c.GetType() != go.transform.GetType()) nc = go.ReplaceTransform(c.GetType());
                if (c is Behaviour) ((Behaviour)nc)._enabled = ((Behaviour)c)._enabled;
                map[c] = nc;
            }
            foreach (Transform child in src.transform._children.ToList())
            {
                var cc = CloneHierarchy(child.gameObject, map);
                cc.transform._parent = go.transform;
                go.transform._children.Add(cc.transform);
                cc.transform._localPosition = child._localPosition;
                cc.transform._localRotation = child._localRotation;
                cc.transform._localScale = child._localScale;
            }
            return go;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type t) { return FindObjectsOfType(t).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type t)
        {
            var list = new List<Object>();
            foreach (var go in GameObject._all)
            {
                if (go._destroyed || !go.activeInHierarchy || go.isAsset) continue;
                if (t.IsInstanceOfType(go)) list.Add(go);
                foreach (var c in go._components)
                    if (!c._destroyed && t.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }
    }

    // Copies the serialized state of a component onto its copy, pointing references inside the
    // copied hierarchy at their copies, as Instantiate does.
    static class Cloner
    {
        static readonly HashSet<Type> _engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        public static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && !_engineBases.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // The project's scripts keep only their serialized fields; the stand-in's own
                    // components keep all of theirs.
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly;
                    if (serialized || t.Assembly == typeof(Object).Assembly) f.SetValue(to, Map(f.GetValue(from), map));
                }
        }

        public static object Map(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            object m;
            if (map.TryGetValue(v, out m)) return m;
            if (v is Object) return v;
            Type t = v.GetType();
            if (t.IsValueType)
            {
                // A struct is copied as it is, but what it refers to is mapped too (a
                // dictionary's entries, for one).
                var fs = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                foreach (var f in fs) if (!f.FieldType.IsValueType) f.SetValue(v, Map(f.GetValue(v), map));
                return v;
            }
            if (v is Array)
            {
                var a = (Array)v;
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Map(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) nl.Add(Map(e, map));
                return nl;
            }
            // A delegate field that passes the serialized test in CopyFields is copied here, with
            // its targets remapped. Unity does not serialize delegates, so there a copy keeps only
            // what the field initializer gives.
            if (v is Delegate)
            {
                var parts = ((Delegate)v).GetInvocationList().Select(d =>
                    d.Target != null && map.ContainsKey(d.Target) ? Delegate.CreateDelegate(d.GetType(), map[d.Target], d.Method) : d).ToArray();
                return Delegate.Combine(parts);
            }
            // Any [Serializable] type, a Dictionary included, is copied here field by field. Unity
            // does not serialize dictionaries and leaves such a field as the new instance's
            // initializer made it.
            if (t.IsSerializable || v is Events.UnityEventBase)
            {
                object n = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(t);
                map[v] = n;
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(n, Map(f.GetValue(v), map));
                return n;
            }
            return v;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> _all = new List<GameObject>();
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal int _scene;
        internal bool _asset;
        Transform _transform;

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool internalMake)
        {
            this.name = name;
            _scene = SceneManager.TargetScene;
            _transform = new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            _all.Add(this);
        }

        internal Transform ReplaceTransform(Type t)
        {
            var nt = (Transform)Activator.CreateInstance(t, true);
            nt._gameObject = this;
            _components[0] = nt;
            _transform = nt;
            return nt;
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = _transform; t != null; t = t._parent)
                    if (!t.gameObject._activeSelf) return false;
                return !_destroyed;
            }
        }
        internal bool isAsset { get { return _transform.root.gameObject._asset; } }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            var before = EngineHost.ActiveBehaviours(this);
            _activeSelf = value;
            EngineHost.ActivationChanged(this, before);
        }
        /// <summary>
        /// Any string is compared as it is here. Unity reports an error for a tag that is not
        /// defined in the project.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t)
        {
            if (typeof(Transform).IsAssignableFrom(t)) { if (t != _transform.GetType()) return ReplaceTransform(t); return _transform; }
            var c = AddComponentInternal(t);
            EngineHost.Added(c);
            return c;
        }
        internal Component AddComponentInternal(Type t)
        {
            foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { rc.m_Type0, rc.m_Type1 })
                    if (rt != null && GetComponent(rt) == null) AddComponent(rt);
            var c = (Component)Activator.CreateInstance(t, true);
            c._gameObject = this;
            _components.Add(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type t) { foreach (var c in _components) if (!c._destroyed && t.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { return _components.Where(c => !c._destroyed && c is T).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool inactive, List<T> list)
        {
            if (!inactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (var ch in go._transform._children) Collect(ch.gameObject, inactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t._parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
        public T[] GetComponentsInParent<T>()
        {
            var list = new List<T>();
            // Components on inactive ancestors are included here. Unity's parameterless
            // GetComponentsInParent skips components on inactive GameObjects.
            for (Transform t = _transform; t != null; t = t._parent) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool got = false;
            foreach (var c in _components.ToList())
                if (c is MonoBehaviour && !c._destroyed) got |= EngineHost.Call((MonoBehaviour)c, method, value);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        static IEnumerable<GameObject> Live() { return _all.Where(g => !g._destroyed && !g.isAsset && g.activeInHierarchy); }
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.Trim('/').Split('/');
                foreach (var g in Live().Where(g => g.name == parts[0] && g.transform.parent == null))
                {
                    var t = g.transform.Find(string.Join("/", parts.Skip(1)));
                    if (parts.Length == 1) return g;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return Live().FirstOrDefault(g => g.name == name);
        }
        public static GameObject FindGameObjectWithTag(string tag) { return Live().FirstOrDefault(g => g.tag == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Live().Where(g => g.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
        /// <summary>
        /// Only a getter is given here, so assigning name through an Object reference changes the
        /// component's own hidden field, not its GameObject's name. In Unity a component's name
        /// both reads and writes the GameObject's name.
        /// </summary>
        public new string name { get { return _gameObject.name; } }
        public bool CompareTag(string t) { return _gameObject.tag == t; }
        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
        public void SendMessage(string m) { _gameObject.SendMessage(m); }
        public void SendMessage(string m, SendMessageOptions o) { _gameObject.SendMessage(m, o); }
        public void SendMessage(string m, object v, SendMessageOptions o) { _gameObject.SendMessage(m, v, o); }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                bool was = isActiveAndEnabled;
                _enabled = value;
                EngineHost.EnabledChanged(this, was);
            }
        }
        public bool isActiveAndEnabled { get { return _enabled && _gameObject != null && _gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _started, _onEnabled;

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }
        public void StopCoroutine(Coroutine c) { EngineHost.StopCoroutines(this, x => x == c); }

        public void InvokeRepeating(string method, float time, float rate) { EngineHost.AddInvoke(this, method, time, rate); }
        public void CancelInvoke(string method) { EngineHost.CancelInvoke(this, method); }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        /// <summary>
        /// Only the one-type constructor exists here, while Unity also has two- and three-type
        /// forms. m_Type1 is set only by assigning it directly.
        /// </summary>
        public RequireComponent(Type t) { m_Type0 = t; }
    }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
