// Stand-in for DOTween (DG.Tweening): the DOTween static class, the enums and the callback
// type. Tweens live in one list and advance only in Tick, which the engine stand-in's frame
// loop calls once per frame, after every Update, with Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,      // no ease set: plays as OutQuad, DOTween's default
        Linear,
        OutQuad,
        InCubic,
        OutCubic,
        InBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum PathType
    {
        Linear,
        CatmullRom
    }

    public enum PathMode
    {
        Ignore,
        Full3D
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public enum AxisConstraint
    {
        None
    }

    public static class DOTween
    {
        // Top-level tweens only: a tween appended to a Sequence leaves this list.
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        /// <summary>True while a live top-level tween of the target plays (not paused).</summary>
        public static bool IsTweening(object target)
        {
            foreach (Tween t in tweens)
            {
                if (t.target == target && !t.killed && t.playing)
                {
                    return true;
                }
            }
            return false;
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            tweens.Add(tween);
            return tween;
        }

        /// <summary>
        /// Advances every playing tween by deltaTime. Tweens made during this Tick (in a
        /// callback) wait for the next one; completed and killed tweens leave the list, and so
        /// do, silently, tweens whose target has been destroyed.
        /// </summary>
        internal static void Tick(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || t.nested)
                {
                    continue;
                }
                if (t.TargetDestroyed())
                {
                    t.killed = true;
                }
                else if (t.playing && t.Step(deltaTime))
                {
                    t.killed = true;
                    try
                    {
                        t.onComplete?.Invoke();
                    }
                    catch (Exception e)     // printed, as the engine does for a script's exception
                    {
                        Debug.LogError(e.GetType().Name + ": " + e.Message);
                    }
                }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }
}
