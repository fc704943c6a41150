// Stand-in for Unity's coroutine types (engine not available here): Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        object wait;
        int resumeFrame;
        float resumeTime;

        internal void Stop() { done = true; Host.coroutines.Remove(this); }

        internal void Step()
        {
            if (done) return;
            bool more;
            try { more = routine.MoveNext(); }
            catch (System.Exception e) { Host.LogException(e); more = false; }
            if (!more) { Stop(); return; }
            wait = routine.Current;
            if (wait is WaitForSeconds w) resumeTime = Time.time + w.seconds;
            else if (wait is IEnumerator e) wait = owner.StartCoroutine(e);
            resumeFrame = Time.frameCount + 1;
        }

        internal bool Ready(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (wait is WaitForSeconds) return Time.time >= resumeTime;
            if (wait is Coroutine c) return c.done;
            // Any other yielded value resumes on the next frame; Unity instead waits on objects
            // such as AsyncOperation until they finish.
            return Time.frameCount >= resumeFrame;
        }
    }
}
