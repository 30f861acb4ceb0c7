// Stand-in for DOTween (DG.Tweening): the settings and controls called on a tween. They are
// extension methods so that a null tween (one not made yet) is ignored, and the settings
// return the tween as its own type for chaining.
using System;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return Change(t, x => x.ease = ease);
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            return Change(t, x => x.delay = delay);
        }

        /// <summary>loops: how many times to play; -1 forever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            return Change(t, x =>
            {
                x.loops = loops < 0 ? -1 : Math.Max(loops, 1);
                x.loopType = loopType;
            });
        }

        /// <summary>The action runs once, after the last loop; never if the tween is killed.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            return Change(t, x => x.onComplete = action);
        }

        /// <summary>closePath: the path goes back to its start at the end. The locks are ignored.</summary>
        public static PathTweener SetOptions(this PathTweener t, bool closePath,
            AxisConstraint lockPosition = AxisConstraint.None, AxisConstraint lockRotation = AxisConstraint.None)
        {
            return Change(t, x => x.closePath = closePath);
        }

        public static void Kill(this Tween t)
        {
            Change(t, x => x.killed = true);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            return Change(t, x => x.playing = false);
        }

        public static T Play<T>(this T t) where T : Tween
        {
            return Change(t, x => x.playing = true);
        }

        private static T Change<T>(T t, Action<T> change) where T : Tween
        {
            if (t != null)
            {
                change(t);
            }
            return t;
        }
    }
}
