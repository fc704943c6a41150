// Stand-in for Unity's MonoBehaviour (engine not available here): lifecycle state and coroutines.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, isOn;
        internal void ResetState() { awoken = started = isOn = false; }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Host.coroutines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            for (System.Type t = GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                if (m != null) return StartCoroutine((IEnumerator)m.Invoke(this, null));
            }
            throw new System.MissingMethodException(GetType().Name, methodName);
        }

        public void StopAllCoroutines() { foreach (Coroutine c in Host.coroutines.ToArray()) if (c.owner == this) c.Stop(); }

        public static void print(object message) { Debug.Log(message); }
    }
}
