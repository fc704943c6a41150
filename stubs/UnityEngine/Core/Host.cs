// Stand-in for Unity's player loop (engine not available here): the host drives frames, input and the scene through this class.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static List<Action> queued = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static event Action OnReset;
        public static bool QuitRequested { get; internal set; }
        public static string GuiText { get; private set; } = "";

        public static void RunNextFrame(Action action) { queued.Add(action); }

        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.NextFrame();
            List<Action> now = queued;
            queued = new List<Action>();
            foreach (Action a in now) Guard(a);
            List<MonoBehaviour> due;
            while ((due = Running().Where(b => !b.started).ToList()).Count > 0)
                foreach (MonoBehaviour b in due) if (b.isOn && !b.started) { b.started = true; Send(b, "Start"); }
            Each("Update");
            RunCoroutines(false);
            Each("LateUpdate");
            GUI.BeginPass();
            // OnGUI runs once per frame here; Unity calls it several times per frame, once for
            // each GUI event such as layout and repaint.
            Each("OnGUI");
            GuiText = GUI.EndPass();
            RunCoroutines(true);
            DestroyPending();
        }

        public static void Reset()
        {
            // Objects are marked destroyed without OnDisable or OnDestroy being sent, unlike Unity
            // unloading a scene, which sends both.
            foreach (GameObject g in scene) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            scene.Clear(); pendingDestroy.Clear(); coroutines.Clear(); prefabs.Clear(); queued.Clear();
            QuitRequested = false; GuiText = "";
            Time.Reset(); Input.Reset(); GUI.Reset(); Screen.Reset(); Application.Reset(); PlayerPrefs.Reset();
            EventSystems.EventSystem.current.currentSelectedGameObject = null;
            OnReset?.Invoke();
        }

        public static void PressKey(string name) { Input.queuedKeys.Add(name.ToLowerInvariant()); }
        public static void Tap(float x, float y) { Input.queuedTap = new Vector3(x, y, 0); }
        public static void ClickGui(string caption) { GUI.clicked = caption; }
        public static void Select(GameObject go) { EventSystems.EventSystem.current.currentSelectedGameObject = go; }

        public static GameObject NewPrefab(string name) { return new GameObject(name) { isPrefab = true, placeholder = true }; }
        public static void RegisterPrefab(string path, GameObject prefab) { prefabs[path] = prefab; }

        public static void FillPlaceholders(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (typeof(Object).IsAssignableFrom(f.FieldType) && (Object)f.GetValue(c) == null)
                    f.SetValue(c, Placeholder(f.FieldType, f.Name, c));
                else if (f.FieldType.IsArray && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()) && f.GetValue(c) is Array a)
                    for (int i = 0; i < a.Length; i++)
                        if ((Object)a.GetValue(i) == null) a.SetValue(Placeholder(f.FieldType.GetElementType(), f.Name + i, c), i);
            }
        }

        static Object Placeholder(Type t, string name, Component owner)
        {
            if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))
            {
                if (t.IsAbstract) return null;
                var o = (Object)Activator.CreateInstance(t);
                o.name = name; o.placeholder = true;
                return o;
            }
            var go = new GameObject(name) { placeholder = true };
            go.transform.SetParent(owner.transform, false);
            return t == typeof(GameObject) ? go : go.GetComponent(t);
        }

        public static List<Transform> Roots() { return scene.Where(g => g.transform.parent == null && !g.isPrefab).Select(g => g.transform).ToList(); }

        internal static IEnumerable<T> SceneComponents<T>()
        {
            return scene.Where(g => !g.destroyed && !g.IsAsset).SelectMany(g => g.components).OfType<T>().ToList();
        }

        public static void LogException(Exception e) { Console.WriteLine(e); }

        static void Guard(Action a) { try { a(); } catch (Exception e) { LogException(e); } }

        static List<MonoBehaviour> Running()
        {
            return scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.isOn).ToList();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Running()) if (b.isOn && b.started) Send(b, message);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.owner && c.owner.gameObject.activeInHierarchy && c.Ready(endOfFrame)) c.Step();
        }

        internal static void Send(MonoBehaviour b, string message)
        {
            Type t = b.GetType();
            if (!messages.TryGetValue((t, message), out MethodInfo m))
            {
                for (Type s = t; s != null && m == null; s = s.BaseType)
                    m = s.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(t, message)] = m;
            }
            if (m == null) return;
            try
            {
                object r = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
                // Any message method that returns an IEnumerator becomes a coroutine here, Update
                // included; Unity allows this only for some messages such as Start.
                if (r is System.Collections.IEnumerator e) b.StartCoroutine(e);
            }
            catch (Exception e) { LogException(e); }
        }

        internal static void Refresh(GameObject go)
        {
            if (go == null) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is ParticleSystem p) p.Refresh(go.activeInHierarchy);
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                bool live = go.activeInHierarchy;
                if (live && !b.awoken) { b.awoken = true; Send(b, "Awake"); live = go.activeInHierarchy; }
                bool on = live && b.enabled && !b.destroyed;
                if (on && !b.isOn) { b.isOn = true; Send(b, "OnEnable"); }
                else if (!on && b.isOn) { b.isOn = false; Send(b, "OnDisable"); }
                if (!live) foreach (Coroutine k in coroutines.ToArray()) if (k.owner == b) k.Stop();
            }
            foreach (Transform t in go.transform.children.ToArray()) Refresh(t.gameObject);
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour b in scene.Where(g => !g.IsAsset).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.awoken).ToList())
                Send(b, "OnApplicationQuit");
            QuitRequested = true;
        }

        static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                if (!o) continue;
                if (o is GameObject g) { g.transform._parent?.children.Remove(g.transform); Kill(g); }
                else if (o is Component c && !(c is Transform)) { KillComponent(c); c.gameObject.components.Remove(c); }
                else if (!(o is Component)) o.destroyed = true;
            }
        }

        static void Kill(GameObject g)
        {
            foreach (Transform t in g.transform.children.ToArray()) Kill(t.gameObject);
            foreach (Component c in g.components.ToArray()) KillComponent(c);
            g.destroyed = true;
            scene.Remove(g);
        }

        static void KillComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.isOn) { b.isOn = false; Send(b, "OnDisable"); }
                foreach (Coroutine k in coroutines.ToArray()) if (k.owner == b) k.Stop();
                if (b.awoken) Send(b, "OnDestroy");
            }
            c.destroyed = true;
        }
    }
}
