// Stand-in for DOTween (DG.Tweening): the DOTween entry point and the extension methods the scripts call.
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>
        /// Does nothing and returns nothing in this stub, whereas DOTween's Init sets up the tween
        /// engine and returns an IDOTweenInit for further settings.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) { }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            new Tweener(null, getter, setter, endValue, duration);

        public static Sequence Sequence() => new Sequence();
    }

    public static class Shortcuts
    {
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t) => s.Add(s.duration, t);
        public static Sequence Join(this Sequence s, Tween t) => s.Add(s.lastAt, t);
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) => s.Add(atPosition, t);

        public static float Duration(this Tween t, bool includeLoops = true) => includeLoops ? t.Full : t.duration;

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            new Tweener(t, () => t.position, v => t.position = v, endValue, duration);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            new Tweener(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            new Tweener(t, () => t.localScale, v => t.localScale = v, endValue, duration);

        // Stores the angles as given (no shortest path).
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            new Tweener(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration);

        public static Tweener DOMoveX(this Transform t, float endValue, float duration) =>
            F(t, () => t.position.x, x => { var p = t.position; p.x = x; t.position = p; }, endValue, duration);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            F(t, () => t.position.y, y => { var p = t.position; p.y = y; t.position = p; }, endValue, duration);

        public static Tweener DOScaleY(this Transform t, float endValue, float duration) =>
            F(t, () => t.localScale.y, y => { var s = t.localScale; s.y = y; t.localScale = s; }, endValue, duration);

        public static Tweener DOOrthoSize(this Camera c, float endValue, float duration) =>
            F(c, () => c.orthographicSize, v => c.orthographicSize = v, endValue, duration);

        public static Tweener DOFade(this Image i, float endValue, float duration) =>
            F(i, () => i.color.a, a => { var c = i.color; c.a = a; i.color = c; }, endValue, duration);

        // A float tween carried in x.
        static Tweener F(UnityEngine.Object o, Func<float> get, Action<float> set, float end, float duration) =>
            new Tweener(o, () => new Vector3(get(), 0, 0), v => set(v.x), new Vector3(end, 0, 0), duration);
    }
}
