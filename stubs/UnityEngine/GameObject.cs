// Stand-in for UnityEngine.GameObject (Unity engine): components, activation (OnEnable/OnDisable
// propagate through the hierarchy), tags, layers, Find.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>Objects made while this is above zero are templates (loaded views): never live, no messages.</summary>
        internal static int s_BuildingTemplate;

        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Template;
        bool m_ActiveSelf = true;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            base.name = name;
            m_Template = s_BuildingTemplate > 0;
            bool rect = components.Any(t => typeof(RectTransform).IsAssignableFrom(t));
            var tr = rect ? new RectTransform() : new Transform();
            tr.m_GameObject = this;
            m_Components.Add(tr);
            Host.Register(this);
            foreach (var t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform => (Transform)m_Components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error otherwise.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any tag is accepted here, with null or empty turning into Untagged; Unity throws for a
        /// tag that is not defined in the project.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        public bool CompareTag(string t) => m_Tag == t;

        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf || m_Template) return false;
                var p = transform.m_Parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            RefreshTree();
        }

        /// <summary>Runs Awake/OnEnable/OnDisable on this object and its children as their active state now asks.</summary>
        internal void RefreshTree()
        {
            if (m_Destroyed) return;
            foreach (var c in m_Components.ToArray())
                if (c is MonoBehaviour mb) mb.RefreshState();
                else if (c is Animator animator) animator.RefreshState();
            foreach (var child in transform.m_Children.ToArray())
                child.gameObject.RefreshTree();
        }

        /// <summary>Makes a freshly built clone live and runs its messages.</summary>
        internal void ActivateTree()
        {
            ClearTemplate();
            RefreshTree();
        }
        void ClearTemplate()
        {
            m_Template = false;
            foreach (var child in transform.m_Children) child.gameObject.ClearTemplate();
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(RectTransform).IsAssignableFrom(type))
                return transform is RectTransform r ? r : transform.ReplaceWithRect();
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            // There is no DisallowMultipleComponent check here, so a second such component is
            // added; Unity refuses it.
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Host.Register(c);
            if (c is MonoBehaviour mb) mb.RefreshState();
            return c;
        }

        public T GetComponent<T>() { foreach (var c in m_Components) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in m_Components) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();

        IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (!includeInactive && !m_ActiveSelf) yield break;
            yield return this;
            foreach (var child in transform.m_Children.ToArray())
                foreach (var g in child.gameObject.Descendants(includeInactive)) yield return g;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) => Descendants(includeInactive).SelectMany(g => g.m_Components).OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Descendants(includeInactive).SelectMany(g => g.m_Components).OfType<T>().ToArray();

        IEnumerable<GameObject> Ancestors()
        {
            for (var t = transform; t != null; t = t.m_Parent) yield return t.gameObject;
        }
        /// <summary>
        /// includeInactive is ignored, so inactive ancestors are searched too; Unity skips them
        /// unless it is true.
        /// </summary>
        public T GetComponentInParent<T>(bool includeInactive = false) => Ancestors().SelectMany(g => g.m_Components).OfType<T>().FirstOrDefault();

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            // Only a MeshFilter and a MeshRenderer are added here, with no mesh or material;
            // Unity's primitives also get that mesh, a default material and a collider.
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            return go;
        }

        // ---- destroy ----
        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            // OnDisable first (the object leaves the live world), then OnDestroy, children before their parent.
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = false;
            if (wasActive) RefreshTree();
            foreach (var child in transform.m_Children.ToArray()) child.gameObject.DestroyNow();
            foreach (var c in m_Components.ToArray())
            {
                c.OnComponentDestroy();
                c.m_Destroyed = true;
                Host.Unregister(c);
            }
            transform.m_Parent?.m_Children.Remove(transform);
            transform.m_Parent = null;
            m_Destroyed = true;
            Host.Unregister(this);
        }
    }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
}
