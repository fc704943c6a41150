// Stand-in for Unity's GameObject (engine not available here): components, activation, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, isPrefab;
        public string tag = "Untagged";
        public Transform transform { get; internal set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Host.scene.Add(this);
        }

        internal bool IsAsset { get { Transform t = transform; while (t.parent != null) t = t.parent; return t.gameObject.isPrefab; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return !destroyed && !IsAsset && ChainActive; } }
        bool ChainActive { get { for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.active) return false; return true; } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Host.Refresh(this);
        }

        public Component GetComponent(Type t)
        {
            Component c = components.FirstOrDefault(x => t.IsInstanceOfType(x));
            // On a placeholder object, asking for a missing concrete component type adds one and
            // returns it; Unity's GetComponent returns null instead.
            if (c == null && placeholder && !t.IsAbstract && typeof(Component).IsAssignableFrom(t)) c = AddComponent(t);
            return c;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, bool inactive, List<T> list)
        {
            if (!inactive && !t.gameObject.active) return;
            list.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform c in t.children) Collect(c, inactive, list);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t)
        {
            foreach (RequireComponent r in t.GetCustomAttributes<RequireComponent>(true))
                if (!components.Any(x => r.m_Type0.IsInstanceOfType(x))) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(t, true);
            c.gameObject = this;
            components.Add(c);
            Host.Refresh(this);
            return c;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string[] parts = name.TrimStart('/').Split('/', 2);
                return Host.scene.Where(g => g.activeInHierarchy && g.transform.parent == null && g.name == parts[0])
                    .Select(g => g.transform.Find(parts[1])).FirstOrDefault(t => t != null && t.gameObject.activeInHierarchy)?.gameObject;
            }
            return Host.scene.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        /// <summary>
        /// Nothing is logged when no component has the method, whereas Unity's SendMessage by
        /// default logs an error for a missing receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToList())
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                {
                    MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
                    if (m == null) continue;
                    m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
                    break;
                }
        }
    }
}
