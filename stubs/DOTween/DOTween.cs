// Stand-in for DOTween (DG.Tweening; the library is not available here): tweens, sequences, eases and loops, run each frame by a hidden updater object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    /// <summary>
    /// Only a few of DOTween's eases exist in this stub; DOTween defines many more.
    /// </summary>
    public enum Ease { Linear, InBack, InOutQuad, InOutSine, OutBack, OutBounce, OutCirc, OutElastic, OutQuad }
    /// <summary>
    /// LoopType here lacks DOTween's Incremental loop type.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        internal object target;
        internal double delay, duration, waited, time;
        internal int loops = 1, done;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, autoKill = true, active = true, playing = true, started, complete, sequenced;
        internal TweenCallback onStart, onPlay, onUpdate, onStepComplete, onComplete;

        internal Tween() { DOTween.Add(this); }
        internal double Full => loops < 0 ? double.PositiveInfinity : duration * loops;
        internal virtual void Begin() { }
        // Places the tween at pos inside the current loop (already mirrored for a Yoyo loop going back).
        internal abstract void Set(double pos, bool fire);

        /// <summary>
        /// Play and Pause are void instance methods in this stub, whereas DOTween's are extension
        /// methods that return the tween for chaining.
        /// </summary>
        public void Play() { if (!playing) { playing = true; if (started && active) onPlay?.Invoke(); } }
        public void Pause() { playing = false; }
        /// <summary>
        /// Kill takes no complete argument here, unlike DOTween's Kill, which can complete the
        /// tween before killing it.
        /// </summary>
        public virtual void Kill() { if (!active) return; active = false; DOTween.tweens.Remove(this); }

        internal void Tick(double dt)
        {
            if (waited < delay) { waited += dt; if (waited < delay) return; dt = waited - delay; }
            Goto(time + dt);
        }

        // Moves forward to time t (after the delay, across loops), firing the callbacks passed on the way.
        internal void Goto(double t)
        {
            if (!started)
            {
                started = true; Begin();
                onStart?.Invoke(); if (!active) return;
                onPlay?.Invoke(); if (!active) return;
            }
            time = t;
            while (active && !complete)
            {
                double p = time - done * duration;
                bool end = p >= duration, back = loopType == LoopType.Yoyo && done % 2 == 1;
                if (end) p = duration;
                Set(back ? duration - p : p, !back);
                if (!active) return;
                onUpdate?.Invoke();
                if (!end || !active) return;
                done++;
                onStepComplete?.Invoke();
                if (!active) return;
                if (loops >= 0 && done >= loops)
                {
                    complete = true;
                    onComplete?.Invoke();
                    if (autoKill && !sequenced) Kill();
                    return;
                }
                if (this is Sequence s && !(loopType == LoopType.Yoyo && done % 2 == 1)) s.Restarted();
                if (duration <= 0) return;
            }
        }

        // Back to the start of its first loop, without callbacks (a parent sequence starting a new loop).
        internal void Rewind()
        {
            if (!started) return;
            time = done = 0; complete = false;
            if (this is Sequence s) s.Restarted(); else Set(0, false);
        }

        // Shows the state at time t without callbacks (a parent sequence playing a Yoyo loop backwards).
        internal void Render(double t)
        {
            if (!started) return;
            int k = duration > 0 ? (int)Math.Min(t / duration, loops > 0 ? loops - 1 : int.MaxValue) : 0;
            double p = Math.Min(t - k * duration, duration);
            Set(loopType == LoopType.Yoyo && k % 2 == 1 ? duration - p : p, false);
        }
    }

    public class Tweener : Tween
    {
        readonly Action begin;
        readonly Action<float> apply;
        internal Tweener(object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target; this.duration = duration; this.begin = begin; this.apply = apply;
        }
        internal override void Begin() { begin(); }
        internal override void Set(double pos, bool fire) { apply(duration > 0 ? DOTween.Eased(ease, (float)(pos / duration)) : 1); }
    }

    public class Sequence : Tween
    {
        struct Item { public double at; public Tween t; public TweenCallback cb; }
        readonly List<Item> items = new List<Item>();
        double last = -1;
        internal Sequence() { ease = Ease.Linear; }

        /// <summary>
        /// Only Append, AppendCallback, AppendInterval and InsertCallback exist in this stub;
        /// DOTween's Sequence also has Join, Insert, Prepend and others.
        /// </summary>
        public Sequence Append(Tween t) { return Put(duration, t, null); }
        public Sequence AppendCallback(TweenCallback callback) { return Put(duration, null, callback); }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence InsertCallback(float atPosition, TweenCallback callback) { return Put(atPosition, null, callback); }

        Sequence Put(double at, Tween t, TweenCallback cb)
        {
            if (t != null) { DOTween.tweens.Remove(t); t.sequenced = true; at += t.delay; t.delay = 0; }
            items.Add(new Item { at = at, t = t, cb = cb });
            duration = Math.Max(duration, at + (t == null ? 0 : t.Full));
            return this;
        }

        internal override void Set(double pos, bool fire)
        {
            double e = ease == Ease.Linear || duration <= 0 ? pos : DOTween.Eased(ease, (float)(pos / duration)) * duration;
            for (int i = 0; i < items.Count && active; i++)
            {
                Item it = items[i];
                if (it.cb != null) { if (fire && last < it.at && it.at <= e) it.cb(); }
                else if (!fire) it.t.Render(Math.Clamp(e - it.at, 0, it.t.Full));
                else if (last < it.at + it.t.Full && e >= it.at && !it.t.complete) it.t.Goto(Math.Min(e - it.at, it.t.Full));
            }
            last = e;
        }

        internal void Restarted()
        {
            last = -1;
            for (int i = items.Count - 1; i >= 0; i--) items[i].t?.Rewind();
        }

        public override void Kill()
        {
            if (!active) return;
            base.Kill();
            foreach (Item it in items) it.t?.Kill();
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static GameObject updater;

        static DOTween() { Host.OnReset += () => { foreach (Tween t in tweens.ToArray()) t.Kill(); updater = null; }; }

        internal static void Add(Tween t)
        {
            if (updater == null)
            {
                updater = new GameObject("[DOTween]");
                updater.AddComponent<DOTweenUpdater>();
                UnityEngine.Object.DontDestroyOnLoad(updater);
            }
            tweens.Add(t);
        }

        // As DOTween's safe mode, an error in one tween's callback is logged, that tween stops and the others still run.
        internal static void Step(float dt, float unscaledDt)
        {
            foreach (Tween t in tweens.ToArray())
                if (t.active && t.playing)
                    try { t.Tick(t.unscaled ? unscaledDt : dt); } catch (Exception e) { Debug.Log(e); t.Kill(); }
        }

        public static Sequence Sequence() { return new Sequence(); }
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(null, getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k);
        }
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Make(null, getter, setter, endValue, duration, (a, b, k) => (int)Math.Round(a + (b - a) * (double)k));
        }

        /// <summary>
        /// KillAll takes no complete argument here, unlike DOTween's KillAll.
        /// </summary>
        public static int KillAll() { return Kill(null, false); }

        internal static int Kill(object target, bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (target != null && t.target != target || !t.active) continue;
                if (complete && t.loops >= 0) { t.waited = t.delay; t.Goto(t.Full); }
                t.Kill(); n++;
            }
            return n;
        }

        // A tweener from the getter's value (read when it starts) to end; k is the eased progress, exactly 1 at the end.
        internal static Tweener Make<T>(object target, DOGetter<T> get, DOSetter<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T a = default;
            return new Tweener(target, duration, () => a = get(), k => set(k == 1 ? end : lerp(a, end, k)));
        }

        internal static float Eased(Ease e, float t)
        {
            if (t <= 0) return 0;
            if (t >= 1) return 1;
            // The back eases use a fixed overshoot of 1.70158, which is DOTween's default; this
            // stub has no SetEase overload that changes it.
            const float s = 1.70158f;
            switch (e)
            {
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) / 2;
                case Ease.InOutSine: return (float)(1 - Math.Cos(Math.PI * t)) / 2;
                case Ease.OutBack: return 1 + (s + 1) * (t - 1) * (t - 1) * (t - 1) + s * (t - 1) * (t - 1);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.OutElastic: return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * 2 * Math.PI / 3) + 1);
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                default: return t;
            }
        }
    }

    // The hidden object that advances every tween once a frame, as DOTween's own component does in Unity.
    internal class DOTweenUpdater : MonoBehaviour
    {
        void Update() { DOTween.Step(Time.deltaTime, Time.unscaledDeltaTime); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { t.onPlay = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
