// Stand-in for DOTween (DG.Tweening): the shortcuts that start a tween on an engine object, and
// DOKill, DOPause and DOPlay, which act on every top-level tween of a target. Each tween reads
// its start value when it starts (after its delay, or when its Sequence reaches it).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // A tween of target from get() (read when it starts) to endValue, written with set.
        private static Tweener To<T>(object target, float duration, Func<T> get, Action<T> set, T endValue,
            Func<T, T, float, T> lerp)
        {
            bool begun = false;
            T firstStart = default(T);
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                T start = get();
                // Taken again (Incremental): the same change from the new start, that is
                // start + endValue - firstStart, written with lerp (firstStart + 2 * (mid - firstStart)).
                T end = begun ? lerp(firstStart, lerp(start, endValue, 0.5f), 2f) : endValue;
                firstStart = begun ? firstStart : start;
                begun = true;
                return f => set(lerp(start, end, f));
            }));
        }

        /// <summary>
        /// DOTween's DOMove also takes a snapping flag; this one has none.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.position, v => target.position = v,
                endValue, TweenMath.Lerp);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration,
            bool snapping = false)
        {
            return To(target, duration, () => target.localPosition,
                v => target.localPosition = snapping ? TweenMath.Round(v) : v, endValue, TweenMath.Lerp);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.localPosition.x,
                x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z),
                endValue, TweenMath.Lerp);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v,
                endValue, TweenMath.Lerp);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration,
            RotateMode mode = RotateMode.Fast)
        {
            return To(target, duration, () => TweenMath.RotationStart(target.eulerAngles, endValue, mode),
                v => target.eulerAngles = v, endValue, TweenMath.Lerp);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration,
            RotateMode mode = RotateMode.Fast)
        {
            return To(target, duration, () => TweenMath.RotationStart(target.localEulerAngles, endValue, mode),
                v => target.localEulerAngles = v, endValue, TweenMath.Lerp);
        }

        /// <summary>
        /// Moves the target's world position from where it is when the tween starts through the
        /// waypoints at an even speed. resolution: samples per Catmull-Rom segment.
        /// </summary>
        public static PathTweener DOPath(this Transform target, Vector3[] path, float duration,
            PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            // pathMode is never read here; in DOTween it only decides how a target oriented with
            // SetLookAt turns along the path.
            Vector3[] waypoints = (Vector3[])path.Clone();
            Vector3? firstStart = null;
            PathTweener tween = null;
            tween = DOTween.Add(new PathTweener(target, duration, () =>
            {
                // Taken again (Incremental): the waypoints move with the start.
                Vector3 start = target.position, first = firstStart ?? start;
                firstStart = first;
                Vector3[] moved = Array.ConvertAll(waypoints,
                    w => new Vector3(w.x + start.x - first.x, w.y + start.y - first.y, w.z + start.z - first.z));
                TweenPath line = new TweenPath(start, moved, pathType, tween.closePath, resolution);
                return f => target.position = line.PointAt(f);
            }));
            return tween;
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return To(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v,
                endValue, TweenMath.Lerp);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return To(target, duration, () => target.anchoredPosition.x,
                x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y),
                endValue, TweenMath.Lerp);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return To(target, duration, () => target.anchoredPosition.y,
                y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y),
                endValue, TweenMath.Lerp);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return To(target, duration, () => target.sizeDelta, v => target.sizeDelta = v,
                endValue, TweenMath.Lerp);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return To(target, duration, () => target.color.a,
                a => target.color = TweenMath.WithAlpha(target.color, a), endValue, TweenMath.Lerp);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return To(target, duration, () => target.color.a,
                a => target.color = TweenMath.WithAlpha(target.color, a), endValue, TweenMath.Lerp);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return To(target, duration, () => target.color.a,
                a => target.color = TweenMath.WithAlpha(target.color, a), endValue, TweenMath.Lerp);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return To(target, duration, () => target.alpha, a => target.alpha = a,
                endValue, TweenMath.Lerp);
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return To(target, duration, () => target.volume, v => target.volume = v,
                endValue, TweenMath.Lerp);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return To(target, duration, () => target.color, c => target.color = c,
                endValue, TweenMath.Lerp);
        }

        public static Tweener DOColor(this Camera target, Color endValue, float duration)
        {
            return To(target, duration, () => target.backgroundColor, c => target.backgroundColor = c,
                endValue, TweenMath.Lerp);
        }

        /// <summary>Kills every top-level tween of the target; the callers never ask to complete them.</summary>
        public static void DOKill(this Component target, bool complete = false)
        {
            // The complete flag is ignored, while DOTween completes the tweens before killing them
            // when it is true, and this returns nothing where DOTween returns the number of tweens
            // killed.
            ForEachTweenOf(target, t => t.killed = true);
        }

        /// <summary>
        /// DOPause and DOPlay return nothing here, while DOTween's return the number of tweens they
        /// affected.
        /// </summary>
        public static void DOPause(this Component target)
        {
            ForEachTweenOf(target, t => t.playing = false);
        }

        public static void DOPlay(this Component target)
        {
            ForEachTweenOf(target, t => t.playing = true);
        }

        private static void ForEachTweenOf(Component target, Action<Tween> action)
        {
            foreach (Tween t in DOTween.tweens.ToArray())
            {
                if (t.target == (object)target && !t.killed && !t.nested)
                {
                    action(t);
                }
            }
        }
    }
}
