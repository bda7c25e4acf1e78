// Stand-in for UnityEngine.Object (Unity engine): names, instance ids, "destroyed == null",
// Instantiate (deep copy of a hierarchy with inner references remapped), Destroy, Find*OfType.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        [NonSerialized] string m_Name = "";
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] readonly int m_InstanceID = --s_NextId;

        public virtual string name { get => m_Name; set => m_Name = value ?? ""; }
        public override int GetHashCode() => m_InstanceID;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !IsAlive(this);
        public override string ToString() => $"{name} ({GetType().FullName})";

        internal static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o.m_Destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(a, null)) return !IsAlive(b);
            if (ReferenceEquals(b, null)) return !IsAlive(a);
            return false;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => IsAlive(o);

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, (position, rotation));

        static Object Clone(Object original, Transform parent, (Vector3 pos, Quaternion rot)? place)
        {
            if (!IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                var copy = (Object)original.MemberwiseClone();
                copy.m_Destroyed = false;
                typeof(Object).GetField(nameof(m_InstanceID), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(copy, --s_NextId);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = Cloner.CloneHierarchy(go, map);
            clone.name = go.name + "(Clone)";
            Transform t = clone.transform;
            if (parent != null) t.SetParentRaw(parent);
            if (place.HasValue)
            {
                t.position = place.Value.pos;
                t.rotation = place.Value.rot;
            }
            clone.ActivateTree();
            return map[original];
        }

        // ---- Destroy ----
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj)) return;
            Host.QueueDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
        /// <summary>
        /// The allowDestroyingAssets flag is ignored here, while Unity refuses to destroy an asset
        /// unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsAlive(obj)) obj.DestroyNow();
        }
        internal virtual void DestroyNow() => m_Destroyed = true;

        /// <summary>
        /// This has an empty body in this stub, while Unity keeps the target alive across scene
        /// loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object => FindAll(typeof(T), false).OfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindAll(typeof(T), false).OfType<T>().ToArray();

        static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (var go in Host.SceneObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) yield return go;
                foreach (var c in go.m_Components)
                    if (type.IsInstanceOfType(c)) yield return c;
            }
        }
    }
}
