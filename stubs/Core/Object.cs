// Stand-in for UnityEngine.Object (Unity engine): names, fake-null, Instantiate (tree clone with reference remapping), Destroy, Find, DontDestroyOnLoad.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        string m_Name = "";
        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
        public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && IsNull(this); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform t = AsTransform(original);
            return Clone(original, t != null ? t.position : Vector3.zero, t != null ? t.rotation : Quaternion.identity);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Clone(original, position, rotation); }

        static Transform AsTransform(Object o) { return o is GameObject g ? g.transform : o is Component c ? c.transform : null; }

        static T Clone<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original is GameObject g ? g : (original as Component)?.gameObject;
            if (src == null)
            {
                // A shallow copy: reference fields stay shared with the original, whereas Unity's
                // Instantiate copies the asset's serialized data.
                var copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var cl = new Cloner();
            bool defer = Lifecycle.Deferring;
            Lifecycle.Deferring = true;
            GameObject root;
            try
            {
                root = cl.CloneTree(src, null);
                root.name = src.name + "(Clone)";
                root.transform.SetLocal(position, rotation, src.transform.localScale);
                foreach (var pair in cl.pairs) cl.CopyFields(pair.Key, pair.Value);
            }
            finally { Lifecycle.Deferring = defer; }
            if (!defer) Lifecycle.SyncTree(root);
            return (T)cl.map[original];
        }

        class Cloner
        {
            public readonly Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            public readonly List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            static readonly object Keep = new object();
            static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
            static readonly HashSet<Type> s_Core = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

            public GameObject CloneTree(GameObject src, Transform parent)
            {
                var go = new GameObject(src.name);
                map[src] = go;
                go.m_ActiveSelf = src.m_ActiveSelf;
                go.tag = src.tag;
                go.isStatic = src.isStatic;
                Transform st = src.transform;
                if (st.GetType() != typeof(Transform)) go.AddComponentRaw(st.GetType());
                go.transform.SetParentRaw(parent);
                go.transform.SetLocal(st.localPosition, st.localRotation, st.localScale);
                map[st] = go.transform;
                pairs.Add(new KeyValuePair<Component, Component>(st, go.transform));
                foreach (Component c in src.m_Components)
                {
                    if (c is Transform) continue;
                    Component n = go.AddComponentRaw(c.GetType());
                    map[c] = n;
                    pairs.Add(new KeyValuePair<Component, Component>(c, n));
                    if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
                }
                foreach (Transform child in st.m_Children.ToArray()) CloneTree(child.gameObject, go.transform);
                return go;
            }

            static FieldInfo[] Fields(Type t)
            {
                if (s_Fields.TryGetValue(t, out var f)) return f;
                var list = new List<FieldInfo>();
                // Private fields are copied too unless marked NonSerialized, unlike Unity's
                // Instantiate, which copies only public or SerializeField fields.
                for (Type b = t; b != null && b != typeof(object) && !s_Core.Contains(b); b = b.BaseType)
                    foreach (FieldInfo fi in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((fi.Attributes & (FieldAttributes.NotSerialized | FieldAttributes.InitOnly)) == 0) list.Add(fi);
                return s_Fields[t] = list.ToArray();
            }

            static readonly Dictionary<Type, bool> s_Plain = new Dictionary<Type, bool>();
            static bool Plain(Type t)
            {
                if (t.IsPrimitive || t.IsEnum) return true;
                if (!t.IsValueType) return false;
                if (s_Plain.TryGetValue(t, out bool p)) return p;
                s_Plain[t] = true;
                foreach (FieldInfo f in Fields(t)) if (!Plain(f.FieldType)) p = true;
                return s_Plain[t] = !p;
            }

            public void CopyFields(object from, object to)
            {
                foreach (FieldInfo f in Fields(from.GetType()))
                {
                    object v = Copy(f.GetValue(from));
                    if (v != Keep) f.SetValue(to, v);
                }
            }

            object Copy(object v)
            {
                if (v == null || v is string) return v;
                if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
                Type t = v.GetType();
                if (t.IsPrimitive || t.IsEnum) return v;
                if (map.TryGetValue(v, out var done)) return done;
                // Delegates are carried over and retargeted to the clone where their target was
                // cloned, whereas Unity's Instantiate copies no plain delegate fields.
                if (v is Delegate d)
                {
                    Delegate r = null;
                    foreach (Delegate one in d.GetInvocationList())
                        r = Delegate.Combine(r, one.Target != null && map.TryGetValue(one.Target, out var nt) ? Delegate.CreateDelegate(one.GetType(), nt, one.Method) : one);
                    return r;
                }
                if (t.IsValueType)
                {
                    if (Plain(t)) return v;
                    object box = RuntimeHelpers.GetUninitializedObject(t);
                    CopyFields(v, box);
                    return box;
                }
                if (v is Array a)
                {
                    var na = Array.CreateInstance(t.GetElementType(), a.Length);
                    map[v] = na;
                    for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i)), i);
                    return na;
                }
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    var nl = (IList)Activator.CreateInstance(t);
                    map[v] = nl;
                    foreach (object e in (IList)v) nl.Add(Copy(e));
                    return nl;
                }
                if ((t.Attributes & TypeAttributes.Serializable) == 0) return Keep;
                object n = RuntimeHelpers.GetUninitializedObject(t);
                // Recording the copy before its fields keeps shared references and cycles as one
                // object, whereas Unity's plain serialization duplicates shared instances.
                map[v] = n;
                CopyFields(v, n);
                return n;
            }
        }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj) && !Lifecycle.PendingDestroy.Contains(obj)) Lifecycle.PendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj) { Lifecycle.DestroyNow(obj); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Lifecycle.Find(type)) return o;
            return null;
        }

        public static Object[] FindObjectsOfType(Type type) { return new List<Object>(Lifecycle.Find(type)).ToArray(); }

        public static T[] FindObjectsOfType<T>() where T : Object { return new List<Object>(Lifecycle.Find(typeof(T))).ConvertAll(o => (T)o).ToArray(); }

        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = AsTransform(target);
            // For an object under a parent this marks its root, whereas Unity accepts only root
            // objects and warns otherwise.
            if (t != null) t.root.gameObject.m_DontDestroy = true;
        }
    }
}
