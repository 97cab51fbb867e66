// Stand-in for UnityEngine.GameObject (Unity engine): components, activation, tag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true, m_DontDestroy, m_Asset;
        /// <summary>
        /// Any string is accepted here, unlike Unity, whose tag setter throws for a tag not defined
        /// in the project.
        /// </summary>
        public string tag = "Untagged";
        public bool isStatic;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            AddComponentRaw(typeof(Transform));
            Lifecycle.Objects.Add(this);
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy { get { return ActiveChain && !transform.root.gameObject.m_Asset; } }
        internal bool ActiveChain { get { return m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.ActiveChain); } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Lifecycle.SyncTree(this);
        }

        internal Component AddComponentRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            if (c is Collider col) Physics.s_All.Add(col);
            if (c is Transform t && m_Components.Count > 0)
            {
                var old = transform;
                t.SetLocal(old.localPosition, old.localRotation, old.localScale);
                t.SetParentRaw(old.parent);
                old.SetParentRaw(null);
                foreach (Transform ch in old.m_Children.ToArray()) ch.SetParentRaw(t);
                old.m_Destroyed = true;
                m_Components[0] = c;
            }
            else m_Components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            Component c = AddComponentRaw(type);
            if (c is MonoBehaviour m) Lifecycle.Sync(m);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !ActiveChain) return;
            foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) list.Add(t);
            foreach (Transform ch in transform.m_Children) ch.gameObject.Collect(list, includeInactive);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(l, includeInactive);
            return l.Count > 0 ? l[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(l, includeInactive);
            return l.ToArray();
        }
    }
}
