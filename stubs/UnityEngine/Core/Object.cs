// Stand-in for Unity's Object (engine not available here): names, null-when-destroyed, Destroy, Instantiate, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;
        internal bool placeholder;

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool Dead(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object o) { return o == null ? destroyed : ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object o)
        {
            if (!Dead(o)) Host.pendingDestroy.Add(o);
        }

        /// <summary>
        /// This does nothing here, whereas Unity keeps the object's root alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { }

        public static Object FindObjectOfType(Type t)
        {
            return Host.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(c => t.IsInstanceOfType(c));
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false, default, default); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return Instantiate(original, parent, true, position, rotation); }

        static T Instantiate<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject src = original is GameObject g ? g : original is Component c ? c.gameObject : null;
            if (src == null) return (T)original.MemberwiseClone();
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(src, map);
            foreach (var pair in map.ToList()) if (pair.Value is Component comp) Remap(comp, pair.Key, map);
            copy.name = src.name + "(Clone)";
            Transform t = copy.transform;
            t._parent = null;
            t.Attach(parent);
            if (place) { t.position = position; t.rotation = rotation; }
            Host.Refresh(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = (GameObject)src.MemberwiseClone();
            map[src] = go;
            go.components = new List<Component>();
            go.isPrefab = false;
            foreach (Component c in src.components)
            {
                var cc = (Component)c.MemberwiseClone();
                cc.gameObject = go;
                if (cc is MonoBehaviour mb) mb.ResetState();
                map[c] = cc;
                go.components.Add(cc);
            }
            go.transform = (Transform)map[src.transform];
            go.transform.children = new List<Transform>();
            foreach (Transform child in src.transform.children)
            {
                var cg = CopyTree(child.gameObject, map);
                cg.transform._parent = go.transform;
                go.transform.children.Add(cg.transform);
            }
            Host.scene.Add(go);
            return go;
        }

        static void Remap(Component copy, object original, Dictionary<object, object> map)
        {
            for (Type t = copy.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.DeclaringType == typeof(Transform) || f.DeclaringType == typeof(MonoBehaviour)) continue;
                    object v = f.GetValue(copy);
                    if (v == null) continue;
                    if (map.TryGetValue(v, out object nv)) f.SetValue(copy, nv);
                    else if (v is Array a)
                    {
                        var na = (Array)a.Clone();
                        for (int i = 0; i < na.Length; i++) if (na.GetValue(i) is object e && map.TryGetValue(e, out object ne)) na.SetValue(ne, i);
                        f.SetValue(copy, na);
                    }
                    else if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var nl = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in l) nl.Add(e != null && map.TryGetValue(e, out object ne) ? ne : e);
                        f.SetValue(copy, nl);
                    }
                }
        }
    }
}
