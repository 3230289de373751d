// Stand-in for Unity's core object model (Object, GameObject, Component, Behaviour, MonoBehaviour), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    /// Base of everything the engine owns. A destroyed object compares equal to null (Unity's fake null).
    public class Object
    {
        static int s_NextId;
        internal int m_InstanceID = ++s_NextId;
        internal bool m_Destroyed;
        string m_Name = "";

        public virtual string name { get { return m_Name; } set { m_Name = value; } }
        public int GetInstanceID() { return m_InstanceID; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other)
        {
            var o = other as Object;
            if (other != null && ReferenceEquals(o, null)) return false;
            return this == o;
        }
        public override int GetHashCode() { return m_InstanceID; }
        public override string ToString() { return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

        internal Object ShallowClone()
        {
            var o = (Object)MemberwiseClone();
            o.m_InstanceID = ++s_NextId;
            o.m_Destroyed = false;
            return o;
        }

        // Destroy happens at the end of the frame (or t seconds later); DestroyImmediate at once.
        public static void Destroy(Object obj, float t = 0f) { Engine.ScheduleDestroy(obj, t); }
        public static void DestroyObject(Object obj, float t = 0f) { Engine.ScheduleDestroy(obj, t); }
        /// <summary>
        /// This stub ignores allowDestroyingAssets and destroys any object at once, prefab assets
        /// included. Unity logs an error and refuses to destroy an asset unless that flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.m_GameObject;
            if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
        }

        public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, false, false, default(Vector3), default(Quaternion)); }
        public static Object Instantiate(Object original, Transform parent) { return Engine.Instantiate(original, parent, false, false, default(Vector3), default(Quaternion)); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Engine.Instantiate(original, parent, instantiateInWorldSpace, false, default(Vector3), default(Quaternion)); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, null, false, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Engine.Instantiate(original, parent, false, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

        /// Components (or GameObjects) of the given type on active objects of the scene; never assets.
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            if (typeof(GameObject).IsAssignableFrom(type))
            {
                foreach (var go in Engine.s_Objects) if (go.InSceneActive) found.Add(go);
            }
            else
            {
                foreach (var c in Engine.s_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c) && c.m_GameObject.InSceneActive) found.Add(c);
            }
            if (!typeof(Object).IsAssignableFrom(type)) return found.ToArray();
            var arr = (Object[])Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) arr[i] = found[i];
            return arr;
        }
        public static Object FindObjectOfType(Type type)
        {
            var all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
    }

    /// An object of the scene: a name, tag, layer, active flag, a Transform and its components.
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true, m_IsPrefab, m_DontDestroy;
        string m_Tag = "Untagged";
        int m_Layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, typeof(Transform)) { }
        public GameObject(string name, params Type[] components) : this(name, typeof(Transform))
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, Type transformType)
        {
            this.name = name;
            Engine.s_Objects.Add(this);
            m_Transform = (Transform)Activator.CreateInstance(transformType, true);
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Engine.s_Components.Add(m_Transform);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }
        /// <summary>
        /// This stub stores any string as the tag, unlike Unity, which throws for a tag that is not
        /// defined in its tag list.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
        /// <summary>
        /// This stub stores any number as the layer, unlike Unity, which logs an error for a layer
        /// outside 0 to 31.
        /// </summary>
        public int layer { get { return m_Layer; } set { m_Layer = value; } }
        public bool CompareTag(string tag) { return m_Tag == tag; }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy { get { return InSceneActive; } }

        /// Active flag of this object and every parent (whether in the scene or a prefab).
        internal bool ActiveChain
        {
            get
            {
                for (var t = m_Transform; t != null; t = t.m_Parent)
                    if (t.m_GameObject.m_Destroyed || !t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }
        /// A prefab (asset) hierarchy: made by Engine.Prefab or Resources.Add, not part of the scene.
        internal bool IsAsset { get { var t = m_Transform; while (t.m_Parent != null) t = t.m_Parent; return t.m_GameObject.m_IsPrefab; } }
        internal bool InSceneActive { get { return ActiveChain && !IsAsset; } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            m_ActiveSelf = value;
            Engine.SyncTree(this);
        }

        public Component AddComponent(Type componentType)
        {
            // On a destroyed object this stub returns null, where Unity throws a
            // MissingReferenceException.
            if (m_Destroyed) return null;
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == m_Transform.GetType() || componentType.IsAssignableFrom(m_Transform.GetType())) return null;
                ReplaceTransform(componentType);
                return m_Transform;
            }
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.s_Components.Add(c);
            Engine.SyncComponent(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        // A RectTransform added to an object takes the place of its Transform, keeping its place and children.
        void ReplaceTransform(Type type)
        {
            var old = m_Transform;
            var nt = (Transform)Activator.CreateInstance(type, true);
            nt.m_GameObject = this;
            nt.m_LocalPosition = old.m_LocalPosition; nt.m_LocalRotation = old.m_LocalRotation; nt.m_LocalScale = old.m_LocalScale;
            nt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = nt;
            foreach (var ch in old.m_Children) { ch.m_Parent = nt; nt.m_Children.Add(ch); }
            old.m_Children.Clear();
            old.m_Destroyed = true;
            m_Components[0] = nt;
            m_Transform = nt;
            Engine.s_Components.Add(nt);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { var c = GetComponent(typeof(T)); return ReferenceEquals(c, null) ? default(T) : (T)(object)c; }
        public Component GetComponent(string type)
        {
            foreach (var c in m_Components) if (!c.m_Destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }
        public Component[] GetComponents(Type type)
        {
            var l = new List<Component>();
            foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) l.Add(c);
            return l.ToArray();
        }
        public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (includeInactive || ActiveChain)
            {
                var c = GetComponent(type);
                if (c != null) return c;
            }
            foreach (var ch in m_Transform.m_Children)
            {
                var c = ch.m_GameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { var c = GetComponentInChildren(typeof(T), includeInactive); return ReferenceEquals(c, null) ? default(T) : (T)(object)c; }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var l = new List<Component>();
            CollectInChildren(type, includeInactive, l);
            return l.ToArray();
        }
        void CollectInChildren(Type type, bool includeInactive, List<Component> l)
        {
            if (!includeInactive && !ActiveChain) return;
            foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) l.Add(c);
            foreach (var ch in m_Transform.m_Children) ch.m_GameObject.CollectInChildren(type, includeInactive, l);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }

        public Component GetComponentInParent(Type type)
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.ActiveChain) continue;
                var c = t.m_GameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInParent<T>() { var c = GetComponentInParent(typeof(T)); return ReferenceEquals(c, null) ? default(T) : (T)(object)c; }
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
        {
            var l = new List<Component>();
            for (var t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.ActiveChain) continue;
                l.AddRange(t.m_GameObject.GetComponents(type));
            }
            return l.ToArray();
        }
        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return Cast<T>(GetComponentsInParent(typeof(T), includeInactive)); }

        static T[] Cast<T>(Component[] cs)
        {
            var r = new T[cs.Length];
            for (int i = 0; i < cs.Length; i++) r[i] = (T)(object)cs[i];
            return r;
        }

        // Messages: by name to every MonoBehaviour of the active object(s), as Unity's SendMessage.
        public void SendMessage(string methodName) { Messages.Send(new[] { this }, methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { Messages.Send(new[] { this }, methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(new[] { this }, methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(new[] { this }, methodName, value, options); }
        public void BroadcastMessage(string methodName) { Messages.Send(Messages.Subtree(this), methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { Messages.Send(Messages.Subtree(this), methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { Messages.Send(Messages.Subtree(this), methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Messages.Send(Messages.Subtree(this), methodName, parameter, options); }
        public void SendMessageUpwards(string methodName) { Messages.Send(Messages.Upwards(this), methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { Messages.Send(Messages.Upwards(this), methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { Messages.Send(Messages.Upwards(this), methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Messages.Send(Messages.Upwards(this), methodName, value, options); }

        /// The first active object of the scene with that name; a name with '/' is a path from a parent ("/a/b" from a root).
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                bool fromRoot = name.StartsWith("/");
                var path = name.TrimStart('/');
                int cut = path.IndexOf('/');
                string first = cut < 0 ? path : path.Substring(0, cut), rest = cut < 0 ? "" : path.Substring(cut + 1);
                foreach (var go in Engine.s_Objects.ToArray())
                {
                    if (go.name != first || !go.InSceneActive || (fromRoot && go.m_Transform.m_Parent != null)) continue;
                    var t = rest.Length == 0 ? go.m_Transform : go.m_Transform.Find(rest);
                    if (t != null && t.m_GameObject.InSceneActive) return t.m_GameObject;
                }
                return null;
            }
            foreach (var go in Engine.s_Objects) if (go.name == name && go.InSceneActive) return go;
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in Engine.s_Objects) if (go.m_Tag == tag && go.InSceneActive) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var l = new List<GameObject>();
            foreach (var go in Engine.s_Objects) if (go.m_Tag == tag && go.InSceneActive) l.Add(go);
            return l.ToArray();
        }
    }

    /// A part of a GameObject; name, tag and lookups are the object's.
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awakened, m_OnEnabled, m_Started;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject == null ? null : m_GameObject.m_Transform; } }
        public override string name
        {
            get { return m_GameObject == null ? base.name : m_GameObject.name; }
            set { if (m_GameObject == null) base.name = value; else m_GameObject.name = value; }
        }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }
        internal virtual bool EngineEnabled { get { return true; } }

        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
        public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public Component GetComponentInChildren(Type t) { return m_GameObject.GetComponentInChildren(t); }
        public Component GetComponentInChildren(Type t, bool includeInactive) { return m_GameObject.GetComponentInChildren(t, includeInactive); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type t) { return m_GameObject.GetComponentsInChildren(t); }
        public Component[] GetComponentsInChildren(Type t, bool includeInactive) { return m_GameObject.GetComponentsInChildren(t, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public Component GetComponentInParent(Type t) { return m_GameObject.GetComponentInParent(t); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
        public Component[] GetComponentsInParent(Type t, bool includeInactive = false) { return m_GameObject.GetComponentsInParent(t, includeInactive); }
        public T[] GetComponentsInParent<T>() { return m_GameObject.GetComponentsInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return m_GameObject.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object parameter) { m_GameObject.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
        public void SendMessageUpwards(string methodName) { m_GameObject.SendMessageUpwards(methodName); }
        public void SendMessageUpwards(string methodName, object value) { m_GameObject.SendMessageUpwards(methodName, value); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { m_GameObject.SendMessageUpwards(methodName, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessageUpwards(methodName, value, options); }
    }

    /// A component that can be switched on and off; OnEnable/OnDisable follow enabled while its object is active.
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set { if (m_Enabled == value) return; m_Enabled = value; if (!m_Destroyed) Engine.SyncComponent(this); }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && !m_Destroyed && m_GameObject.InSceneActive; } }
        internal override bool EngineEnabled { get { return m_Enabled; } }
    }

    /// Base of the game's scripts: invokes and coroutines, run by the Engine's player loop.
    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, 0f, false); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate, true); }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return Engine.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Messages.Pick(GetType(), methodName, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)Messages.Call(this, m, value);
            return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, routine, null, null); }
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, null, routine, null); }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, null, null, methodName); }

    }

    /// Finds message methods by name (public or private, through the class hierarchy) and calls them.
    internal static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        internal static MethodInfo[] Methods(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_Cache.TryGetValue(type, out byName)) s_Cache[type] = byName = new Dictionary<string, MethodInfo[]>();
            MethodInfo[] ms;
            if (byName.TryGetValue(name, out ms)) return ms;
            var l = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) l.Add(m);
            return byName[name] = l.ToArray();
        }

        internal static MethodInfo Parameterless(Type type, string name)
        {
            foreach (var m in Methods(type, name)) if (m.GetParameters().Length == 0) return m;
            return null;
        }

        /// A one-parameter method that takes the value, else a parameterless one; null when none fits.
        internal static MethodInfo Pick(Type type, string name, object value)
        {
            MethodInfo none = null;
            foreach (var m in Methods(type, name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 0) { if (none == null) none = m; continue; }
                var pt = ps[0].ParameterType;
                if (value == null ? (!pt.IsValueType || Nullable.GetUnderlyingType(pt) != null) : pt.IsInstanceOfType(value)) return m;
            }
            return none;
        }

        /// Calls m (with value when it takes one); exceptions are logged as Unity does. Returns the result.
        internal static object Call(Component target, MethodInfo m, object value)
        {
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        /// Calls a message and starts it as a coroutine when it returns an IEnumerator.
        internal static void CallMessage(Component target, MethodInfo m, object value)
        {
            var r = Call(target, m, value);
            var e = r as IEnumerator;
            var mb = target as MonoBehaviour;
            if (e != null && mb != null) mb.StartCoroutine(e);
        }

        internal static void Send(IEnumerable<GameObject> targets, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var go in targets)
            {
                if (go.m_Destroyed || !go.InSceneActive) continue;
                foreach (var c in go.m_Components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Destroyed) continue;
                    var m = Pick(mb.GetType(), name, value);
                    if (m == null) continue;
                    received = true;
                    CallMessage(mb, m, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static List<GameObject> Subtree(GameObject go)
        {
            var l = new List<GameObject>();
            AddSubtree(go, l);
            return l;
        }
        static void AddSubtree(GameObject go, List<GameObject> l)
        {
            l.Add(go);
            foreach (var ch in go.m_Transform.m_Children) AddSubtree(ch.m_GameObject, l);
        }
        internal static List<GameObject> Upwards(GameObject go)
        {
            var l = new List<GameObject>();
            for (var t = go.m_Transform; t != null; t = t.m_Parent) l.Add(t.m_GameObject);
            return l;
        }
    }

    // Attributes the scripts carry (inspector and menu hints; RequireComponent is honoured by AddComponent).
    public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { componentMenu = menuName; }
        public AddComponentMenu(string menuName, int order) { componentMenu = menuName; componentOrder = order; }
        public string componentMenu { get; }
        public int componentOrder { get; }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MultilineAttribute : PropertyAttribute
    {
        public readonly int lines;
        public MultilineAttribute() { lines = 3; }
        public MultilineAttribute(int lines) { this.lines = lines; }
    }
}
