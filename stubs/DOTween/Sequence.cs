// Stand-in for DOTween's Sequence (DG.Tweening): tweens, intervals and callbacks on one timeline.
using System.Collections.Generic;

namespace DG.Tweening
{
    public class Sequence : Tween
    {
        private class Entry
        {
            public float time;
            public Tween tween;
            public TweenCallback callback;
            public float interval;
            public bool called;

            public float end
            {
                get { return time + (tween != null ? tween.fullDuration : interval); }
            }
        }

        private readonly List<Entry> entries = new List<Entry>();
        // Loops already played through (sequences restart each loop).
        private int renderedLoop;

        internal Sequence()
        {
        }

        internal override float duration
        {
            get
            {
                float d = 0f;
                foreach (Entry e in entries)
                {
                    if (e.end > d)
                    {
                        d = e.end;
                    }
                }
                return d;
            }
        }

        public Sequence Append(Tween t)
        {
            return Insert(duration, t);
        }

        public Sequence AppendInterval(float interval)
        {
            entries.Add(new Entry { time = duration, interval = interval });
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            entries.Add(new Entry { time = duration, callback = callback });
            return this;
        }

        // The tween leaves the frame loop: from now on only this sequence drives it.
        public Sequence Insert(float atPosition, Tween t)
        {
            t.sequenceParent = this;
            DOTween.remove(t);
            entries.Add(new Entry { time = atPosition, tween = t });
            return this;
        }

        internal override bool render(float pos)
        {
            if (pos < delay)
            {
                return false;
            }
            float d = duration;
            bool atEnd = loops >= 0 && pos >= fullDuration - Epsilon;
            int loop;
            float t;
            if (atEnd)
            {
                loop = loops - 1;
                t = d;
            }
            else if (d <= 0f)
            {
                loop = 0;
                t = 0f;
            }
            else
            {
                float local = pos - delay;
                loop = (int)System.Math.Floor(local / d);
                t = local - loop * d;
            }
            // Each finished loop is played to its end, then every callback and nested tween is
            // rearmed, so every loop replays the timeline forward. DOTween plays a Sequence
            // backward on its Yoyo loops, and this code never does.
            while (renderedLoop < loop)
            {
                if (!renderAt(d))
                {
                    return false;
                }
                renderedLoop++;
                foreach (Entry e in entries)
                {
                    e.called = false;
                    if (e.tween != null)
                    {
                        e.tween.completeFired = false;
                    }
                }
            }
            if (!renderAt(t))
            {
                return false;
            }
            return atEnd;
        }

        // Plays the timeline up to t within the current loop, in the order things were added.
        // False when the sequence died meanwhile (killed by a callback, or a target destroyed).
        private bool renderAt(float t)
        {
            foreach (Entry e in entries.ToArray())
            {
                if (!active)
                {
                    return false;
                }
                if (t < e.time)
                {
                    continue;
                }
                if (e.callback != null)
                {
                    if (!e.called)
                    {
                        e.called = true;
                        fire(e.callback);
                    }
                }
                else if (e.tween != null && e.tween.active && !e.tween.completeFired)
                {
                    if (e.tween.isTargetGone)
                    {
                        die();
                        return false;
                    }
                    if (e.tween.render(t - e.time))
                    {
                        e.tween.completeFired = true;
                        fire(e.tween.onComplete);
                    }
                }
            }
            return active;
        }

        internal override void die()
        {
            base.die();
            foreach (Entry e in entries)
            {
                if (e.tween != null)
                {
                    e.tween.die();
                }
            }
        }
    }
}
