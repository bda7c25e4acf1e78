// Stand-in helper for UnityEngine.Object.Instantiate (Unity engine): copies a GameObject hierarchy and
// the serialized fields of its components (public or [SerializeField]; every field of engine types),
// remapping references to objects inside the copied hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly object Skip = new object();

        /// <summary>Builds the copy as a template (no messages yet); the caller places it and makes it live.</summary>
        public static GameObject CloneHierarchy(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject.s_BuildingTemplate++;
            try
            {
                var root = CloneStructure(src, null, map);
                foreach (var kv in new List<KeyValuePair<Object, Object>>(map))
                    if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, c.GetType(), map, 0);
                return root;
            }
            finally { GameObject.s_BuildingTemplate--; }
        }

        static GameObject CloneStructure(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.tag = src.tag; go.layer = src.layer;
            if (!src.activeSelf) go.SetActive(false);
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyFrom(src.transform);
            if (parent != null) go.transform.SetParentRaw(parent);
            for (int i = 1; i < src.m_Components.Count; i++)
            {
                var sc = src.m_Components[i];
                var c = (Component)Activator.CreateInstance(sc.GetType(), true);
                c.m_GameObject = go;
                if (sc is Behaviour sb) ((Behaviour)c).m_Enabled = sb.m_Enabled;
                go.m_Components.Add(c);
                Host.Register(c);
                map[sc] = c;
            }
            foreach (var child in src.transform.m_Children) CloneStructure(child.gameObject, go.transform, map);
            return go;
        }

        static bool IsEngine(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

        /// <summary>Unity's serialization rule for a field of a script (engine types: every field).</summary>
        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return IsEngine(f.DeclaringType) || f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    var v = CopyValue(f.GetValue(src), f.FieldType, map, depth);
                    if (v != Skip) f.SetValue(dst, v);
                }
        }

        static bool Copyable(Type t) =>
            t.IsPrimitive || t.IsEnum || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) ||
            typeof(UnityEventBase).IsAssignableFrom(t) || t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) ||
            (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System"));

        static object CopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth)
        {
            // A null field of a serializable class type stays null in the copy here; Unity's
            // serializer gives such a field a new, default-built instance.
            if (v == null) return Copyable(declared) ? null : Skip;
            var t = v.GetType();
            if (v is Object o) return map.TryGetValue(o, out var r) ? r : o;
            // Any struct is copied whole here, marked [Serializable] or not, with its
            // non-serialized fields and with references inside it left as they were; Unity copies
            // only serializable structs, field by field, and remaps those references.
            if (t.IsPrimitive || t.IsEnum || t.IsValueType || v is string) return v;
            if (!Copyable(t) || depth > 7) return Skip;
            if (v is UnityEventBase ev) return ev.CloneFor(map);
            if (v is Array arr)
            {
                var et = t.GetElementType();
                if (!Copyable(et)) return Skip;
                var na = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++) { var e = CopyValue(arr.GetValue(i), et, map, depth + 1); na.SetValue(e == Skip ? null : e, i); }
                return na;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = t.GetGenericArguments()[0];
                if (!Copyable(et)) return Skip;
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in list) { var c = CopyValue(e, et, map, depth + 1); nl.Add(c == Skip ? null : c); }
                return nl;
            }
            // a serializable class: constructed afresh (its initializers run), then its serialized fields copied
            var copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, copy, t, map, depth + 1);
            return copy;
        }
    }
}
