// Stand-in for Unity's object cloning behind Object.Instantiate, written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// Copies a GameObject tree with every component and every instance field. References to objects
    /// inside the original tree are re-pointed to their copies; other engine objects are shared;
    /// arrays and collections are copied (elements re-pointed); [Serializable] classes of the game and
    /// the engine's own classes (events) are copied field by field; other references are shared.
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static GameObject Clone(GameObject src, Dictionary<object, object> map)
        {
            var root = Build(src, null, map);
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
            {
                var c = pair.Key as Component;
                if (c != null) CopyComponent(c, (Component)pair.Value, map);
            }
            return root;
        }

        // The objects, transforms and (blank) components of the tree, without any messages yet.
        static GameObject Build(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var st = src.m_Transform;
            var go = new GameObject(src.name, st.GetType());
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            var t = go.m_Transform;
            map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
            if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
            foreach (var c in src.m_Components)
            {
                if (c.m_Destroyed || c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                Engine.s_Components.Add(copy);
                map[c] = copy;
            }
            foreach (var ch in st.m_Children) Build(ch.m_GameObject, t, map);
            return go;
        }

        static void CopyComponent(Component src, Component dst, Dictionary<object, object> map)
        {
            var b = src as Behaviour;
            if (b != null) ((Behaviour)dst).m_Enabled = b.m_Enabled;
            for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(Transform)) continue;
                CopyFields(t, src, dst, map);
            }
        }

        static void CopyFields(Type t, object src, object dst, Dictionary<object, object> map)
        {
            // Every instance field is copied here, private and non-serialized ones included, along
            // with dictionaries, sets and similar collections, while Unity's Instantiate carries
            // only what its serializer handles, such as public or [SerializeField] fields of
            // serializable types.
            foreach (var f in t.GetFields(Fields))
                if (!f.IsLiteral) f.SetValue(dst, Copy(f.GetValue(src), map));
        }

        static bool IsSystem(Type t)
        {
            var n = t.Assembly.GetName().Name;
            return t.Assembly == typeof(object).Assembly || n.StartsWith("System") || n.StartsWith("Microsoft") || n == "netstandard";
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            object done;
            var o = v as Object;
            if (o != null) return map.TryGetValue(o, out done) ? done : o;
            var d = v as Delegate;
            // Delegate fields keep their listeners here, re-pointed into the copy, while Unity's
            // serializer skips delegates, so Instantiate does not copy them.
            if (d != null) return CopyDelegate(d, map);
            if (t.IsValueType)
            {
                if (IsSystem(t)) return v;
                var box = RuntimeHelpers.GetUninitializedObject(t);
                for (var bt = t; bt != null && bt != typeof(ValueType); bt = bt.BaseType) CopyFields(bt, v, box, map);
                return box;
            }
            if (map.TryGetValue(v, out done)) return done;
            var arr = v as Array;
            if (arr != null)
            {
                // Arrays of more than one dimension are shared shallow clones here; Unity does not
                // serialize them at all.
                if (arr.Rank != 1) return arr.Clone();
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                map[v] = na;
                for (int i = 0; i < arr.Length; i++) na.SetValue(Copy(arr.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var item in (IList)v) nl.Add(Copy(item, map));
                return nl;
            }
            if (IsSystem(t))
            {
                // Other collections (Dictionary, HashSet, Queue...) get a copy of their own.
                if (v is IEnumerable)
                {
                    try { var nc = Activator.CreateInstance(t, v); map[v] = nc; return nc; }
                    catch (MissingMethodException) { }
                    catch (AmbiguousMatchException) { }
                }
                return v;
            }
            if ((t.Attributes & TypeAttributes.Serializable) != 0 || t.Assembly == typeof(Object).Assembly)
            {
                var n = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = n;
                for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType) CopyFields(bt, v, n, map);
                return n;
            }
            return v;
        }

        // A listener on an object of the tree is re-pointed to that object's copy.
        static Delegate CopyDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (var part in d.GetInvocationList())
            {
                object target;
                var p = part;
                if (part.Target is Object && map.TryGetValue(part.Target, out target))
                    p = Delegate.CreateDelegate(part.GetType(), target, part.Method);
                result = Delegate.Combine(result, p);
            }
            return result;
        }
    }
}
