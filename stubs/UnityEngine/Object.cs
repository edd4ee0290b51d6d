// Stand-in for Unity's engine (UnityEngine): the base Object, Unity's null, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name = "";
        internal bool destroyed;

        public virtual string name { get => m_Name; set => m_Name = value; }

        private static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => EngineHost.Destroy(obj);
        /// <summary>
        /// Does nothing here; in Unity the target survives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object Instantiate(Object original) => Clone(original, null, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

        private static Object Clone(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original is Component oc ? oc.gameObject : original as GameObject;
            if (ReferenceEquals(src, null))
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            EngineHost.building++;
            try
            {
                clone = CloneTree(src, map);
                clone.name = src.name + "(Clone)";
                if (parent != null) clone.transform.Attach(parent);
                clone.transform.position = place ? position : src.transform.position;
                clone.transform.rotation = place ? rotation : src.transform.rotation;
                foreach (KeyValuePair<object, object> p in map)
                    if (p.Key is Component from && !(from is Transform)) CopyFields(from, (Component)p.Value, map);
            }
            finally { EngineHost.building--; }
            EngineHost.Refresh(clone);
            return (Object)map[original];
        }

        // New component instances (their field initialisers run), mapped from the original's.
        private static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, m_Active = src.activeSelf };
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
                if (!(c is Transform)) map[c] = g.Attach(c.GetType());
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, map).transform.Attach(g.transform);
            return g;
        }

        private static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        // What Unity serializes: a script's public fields; the engine's own components keep all their state.
        private static List<FieldInfo> Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || t.Assembly == typeof(Object).Assembly) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        list.Add(f);
            return fieldCache[type] = list;
        }

        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).m_Enabled = b.m_Enabled;
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                object v = f.GetValue(from);
                // Engine helper objects, such as a Button's click event, stay the clone's own: runtime listeners are not copied.
                if (v == null || v is Object || v is IList || v.GetType().IsValueType || v.GetType().Assembly != typeof(Object).Assembly)
                    f.SetValue(to, Remap(v, map));
            }
            to.Cloned();
        }

        // References into the cloned hierarchy point at the clone; lists and arrays get their own copy.
        private static object Remap(object v, Dictionary<object, object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : v;
            if (v is Array a)
            {
                a = (Array)a.Clone();
                if (a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            if (!(v is IList l) || !v.GetType().IsGenericType) return v;
            var n = (IList)Activator.CreateInstance(v.GetType());
            foreach (object x in l) n.Add(Remap(x, map));
            return n;
        }
    }
}
