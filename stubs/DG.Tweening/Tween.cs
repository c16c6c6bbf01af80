// Stand-in for DOTween (DG.Tweening): tweens, a sequence timeline and the hidden component that ticks them.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        internal float duration, time, at; // at: start in a sequence
        internal int loops = 1;             // -1: forever
        internal LoopType loopType;
        internal bool relative, started;
        internal Object target;

        protected Tween() => DOTweenTicker.Add(this);
        internal float Full => loops < 0 ? float.PositiveInfinity : duration * loops;
        // Killed when its target was destroyed.
        internal virtual bool Dead => (object)target != null && target == null;

        // Shows the tween t seconds in (0..Full): picks the loop, Yoyo plays odd loops backwards.
        internal void Render(float t)
        {
            if (!started) { started = true; Begin(); }
            int n = 0;
            if (duration > 0)
            {
                n = (int)(t / duration);
                t -= n * duration;
                if (n > 0 && t <= 0) { n--; t = duration; }
            }
            Goto(loopType == LoopType.Yoyo && n % 2 == 1 ? duration - t : t, n);
        }

        internal virtual void Begin() { }
        internal abstract void Goto(float t, int loop);
    }

    public class Tweener : Tween
    {
        readonly DOGetter<Vector3> get;
        readonly DOSetter<Vector3> set;
        Vector3 from, to;

        internal Tweener(Object target, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 to, float duration)
        {
            this.target = target; this.get = get; this.set = set; this.to = to; this.duration = duration;
        }

        internal override void Begin()
        {
            from = get();
            if (relative) to += from;
        }

        /// <summary>
        /// Interpolates linearly in this stub, whereas a DOTween tween eases with OutQuad unless
        /// SetEase picks another curve.
        /// </summary>
        internal override void Goto(float t, int loop) =>
            set(Vector3.LerpUnclamped(from, to, (duration > 0 ? t / duration : 1) + (loopType == LoopType.Incremental ? loop : 0)));
    }

    public class Sequence : Tween
    {
        internal readonly List<Tween> items = new List<Tween>();
        internal float lastAt, prev;

        internal Sequence Add(float at, Tween t)
        {
            DOTweenTicker.Remove(t);
            if (t.loops < 0) t.loops = 1;
            items.Add(t);
            t.at = lastAt = at;
            duration = System.Math.Max(duration, at + t.Full);
            return this;
        }

        internal override bool Dead => items.Exists(t => t.Dead);

        // Reached children take their time on the timeline; going back they are set in reverse order.
        internal override void Goto(float t, int loop)
        {
            var list = new List<Tween>(items);
            if (t < prev) list.Reverse();
            prev = t;
            foreach (var c in list)
                if (c.started || t >= c.at) c.Render(System.Math.Clamp(t - c.at, 0, c.Full));
        }
    }

    // The hidden object that advances every running tween each frame.
    class DOTweenTicker : MonoBehaviour
    {
        static DOTweenTicker on;
        readonly List<Tween> all = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (on == null) on = new GameObject("[DOTween]").AddComponent<DOTweenTicker>();
            on.all.Add(t);
        }

        internal static void Remove(Tween t) => on?.all.Remove(t);

        void Update()
        {
            foreach (var t in all.ToArray())
            {
                if (!t.Dead) t.Render(System.Math.Min(t.time += Time.deltaTime, t.Full));
                if (t.Dead || t.time >= t.Full) all.Remove(t);
            }
        }
    }
}
