// Stand-in for Unity's ParticleSystem (engine not available here): no particles, only the play time, alive for its duration on scaled time.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float duration = 5;
        public bool playOnAwake = true;
        float start = float.NegativeInfinity;
        // The system last seen live; a copy made by Instantiate still names its original, so it plays on its own activation.
        StrongBox<ParticleSystem> liveAs;

        // Host.Refresh calls this whenever the object's activation may have changed; becoming live plays on awake.
        internal void Refresh(bool live)
        {
            if (live && playOnAwake && !ReferenceEquals(liveAs?.Value, this)) Play();
            liveAs = live ? new StrongBox<ParticleSystem>(this) : null;
        }

        public void Play() { start = Time.time; }

        // Children's systems count too when withChildren is set.
        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
                if (Time.time < p.start + p.duration) return true;
            return false;
        }
    }
}
