// Stand-in for Unity's AudioSource and AudioClip (engine not available here): a silent device that keeps only the play state.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Seconds of sound; a blank clip has none.
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        // The clip position, in seconds, that the next play starts from.
        public float time;
        public int priority = 128;
        public bool loop;
        bool playing;
        float end;

        // Audio runs on real time; a clip that is not looped stops by itself at its end.
        public bool isPlaying => playing && (loop || Time.realtimeSinceStartup < end);

        public void Play() { PlayDelayed(0); }
        public void PlayDelayed(float delay)
        {
            playing = clip != null;
            if (playing) end = Time.realtimeSinceStartup + delay + (clip.length - time) / Math.Abs(pitch);
        }
        public void Stop() { playing = false; time = 0; }
    }
}
