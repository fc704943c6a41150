// Stand-in for Unity's Resources, TextAsset and JsonUtility (engine not available here).
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject)) return Host.prefabs.TryGetValue(path, out GameObject g) ? (T)(Object)g : null;
            if (typeof(T) == typeof(TextAsset))
            {
                foreach (string ext in new[] { ".json", ".txt" })
                {
                    string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(file)) return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = System.IO.Path.GetFileName(path) };
                }
                return null;
            }
            // Any other type gives a fresh empty instance named after the path, even when no such
            // asset exists; Unity's Resources.Load returns null when nothing loads.
            T o = Activator.CreateInstance<T>();
            o.name = path;
            return o;
        }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            T result = JsonConvert.DeserializeObject<T>(json);
            AfterDeserialize(result);
            return result;
        }

        static void AfterDeserialize(object o)
        {
            if (o == null || o is string || o.GetType().IsPrimitive || o.GetType().IsEnum) return;
            if (o is IList list) { foreach (object e in list) AfterDeserialize(e); return; }
            foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) AfterDeserialize(f.GetValue(o));
            if (o is ISerializationCallbackReceiver r) r.OnAfterDeserialize();
        }
    }
}
