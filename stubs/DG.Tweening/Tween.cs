// Stand-in for DOTween (DG.Tweening): Tween, the timing shared by every tween (delay, loops,
// pause, kill, completion), and Tweener, a tween of one value of one target.
using System;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;                 // -1: forever
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.Unset;
        internal TweenCallback onComplete;
        internal bool playing = true;           // false while paused
        internal bool killed;                   // killed or completed
        internal bool nested;                   // driven by a Sequence
        internal bool started;                  // start values taken
        private int begunPass;                  // loop the start values were taken for
        internal float seqStart;                // start time inside its Sequence
        private double elapsed;                 // time played, delay included
        private const float Epsilon = 1e-5f;

        /// <summary>Length of one loop times the loop count; infinite with -1 loops.</summary>
        public float Duration()
        {
            return loops < 0 ? float.PositiveInfinity : duration * loops;
        }

        // Time the tween takes inside a Sequence (a loop forever counts once there).
        internal float Span
        {
            get { return duration * Math.Max(loops, 1); }
        }

        internal virtual bool TargetDestroyed()
        {
            return target is UnityEngine.Object o && o == null;
        }

        /// <summary>
        /// Advances a top-level tween; true when it has just played its last loop. Times within
        /// Epsilon of the end count as the end (as WaitForSeconds does), so float steps do not
        /// add a frame.
        /// </summary>
        internal bool Step(float deltaTime)
        {
            elapsed += deltaTime;
            float t = (float)(elapsed - delay);
            if (t < -Epsilon)
            {
                return false;
            }
            bool done = loops > 0 && t >= duration * loops - Epsilon;
            Goto(done ? duration * loops : Math.Max(t, 0f));
            return done;
        }

        /// <summary>
        /// Shows the tween at time t after its delay, taking its start values first if it has
        /// not yet, and again at each Incremental loop. A negative t shows the start values.
        /// </summary>
        internal void Goto(float t)
        {
            if (!started)
            {
                started = true;
                begunPass = 0;
                Begin();
            }
            int pass = 0;
            float time = t;
            if ((loops > 0 || nested) && t >= Span)
            {
                pass = Math.Max(loops, 1) - 1;
                time = duration;
            }
            else if (duration > 0f && t > 0f)
            {
                pass = (int)(t / duration);
                time = t - pass * duration;
            }
            while (loopType == LoopType.Incremental && begunPass < pass)
            {
                Render(begunPass++, duration);
                Begin();
            }
            Render(pass, time);
        }

        /// <summary>
        /// Takes the start values from the target. When taken again for an Incremental loop, the
        /// tween makes the same change as in its first loop, from the new start.
        /// </summary>
        internal abstract void Begin();

        /// <summary>Shows time (0 to duration) of loop number pass.</summary>
        internal abstract void Render(int pass, float time);
    }

    /// <summary>
    /// A tween of one value: setup reads the start value (when the tween starts) and returns
    /// the function that writes the value at an eased fraction (0 start, 1 end).
    /// </summary>
    public class Tweener : Tween
    {
        private readonly Func<Action<float>> setup;
        private Action<float> apply;

        internal Tweener(object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
        }

        internal override void Begin()
        {
            apply = setup();
        }

        internal override void Render(int pass, float time)
        {
            float f = duration > 0f ? Math.Clamp(time / duration, 0f, 1f) : (time < 0f ? 0f : 1f);
            if (loopType == LoopType.Yoyo && pass % 2 == 1)
            {
                f = 1f - f;
            }
            apply(TweenMath.Ease(ease, f));
        }
    }
}
