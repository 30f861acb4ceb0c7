// Stand-in for DOTween (DG.Tweening): Sequence, a tween that plays its tweens and intervals one
// after the other. Its tweens are not ticked on their own and take their start values when the
// sequence first reaches them.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> children = new List<Tween>();
        private int shownPass = -1;     // loop being shown
        private float position;         // time shown inside that loop

        internal Sequence()
        {
        }

        public Sequence Append(Tween tween)
        {
            DOTween.tweens.Remove(tween);
            tween.nested = true;
            tween.seqStart = duration;
            children.Add(tween);
            duration += tween.delay + tween.Span;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence PrependInterval(float interval)
        {
            foreach (Tween child in children)
            {
                child.seqStart += interval;
            }
            duration += interval;
            return this;
        }

        internal override bool TargetDestroyed()
        {
            return children.Exists(child => child.TargetDestroyed());
        }

        // Lets the tweens take their start values again as they are reached (Incremental).
        internal override void Begin()
        {
            children.ForEach(child => child.started = false);
        }

        internal override void Render(int pass, float time)
        {
            if (shownPass < 0)
            {
                shownPass = 0;
                position = 0f;
            }
            // Ends each loop passed, then sets up the next: Restart puts the tweens back to
            // their start values (last first), Yoyo turns round, Incremental goes on from there.
            while (shownPass < pass)
            {
                Seek(IsBackward(shownPass) ? 0f : duration, IsBackward(shownPass));
                shownPass++;
                if (loopType == LoopType.Restart)
                {
                    for (int i = children.Count - 1; i >= 0; i--)
                    {
                        if (children[i].started)
                        {
                            children[i].Goto(-1f);
                        }
                    }
                }
                position = IsBackward(shownPass) ? duration : 0f;
            }
            Seek(IsBackward(pass) ? duration - time : time, IsBackward(pass));
        }

        private bool IsBackward(int pass)
        {
            return loopType == LoopType.Yoyo && pass % 2 == 1;
        }

        // Moves from position to time to, updating only the tweens on the way, in the order
        // they are met.
        private void Seek(float to, bool backward)
        {
            float from = position;
            position = to;
            for (int n = 0; n < children.Count; n++)
            {
                Tween child = children[backward ? children.Count - 1 - n : n];
                float start = child.seqStart + child.delay;
                float end = start + child.Span;
                bool onTheWay = backward ? start <= from && end >= to : start <= to && end >= from;
                if (onTheWay)
                {
                    child.Goto(Math.Min(to - start, child.Span));
                }
            }
        }
    }
}
