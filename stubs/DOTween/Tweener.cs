// Stand-in for DOTween's Tweener (DG.Tweening): a tween of one value from where it is at its start to an end value.
using System;

namespace DG.Tweening
{
    public class Tweener : Tween
    {
        private readonly float tweenDuration;
        // Reads the start values; runs once, when the delay has passed.
        private readonly Action startup;
        // Sets the value for an eased fraction (0 = start, 1 = end).
        private readonly Action<float> apply;
        private bool started;

        internal Tweener(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            targetIsObject = target is UnityEngine.Object;
            tweenDuration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        internal override float duration
        {
            get { return tweenDuration; }
        }

        internal override bool render(float pos)
        {
            if (pos < delay)
            {
                return false;
            }
            if (!started)
            {
                started = true;
                if (startup != null)
                {
                    startup();
                }
            }
            bool atEnd = loops >= 0 && pos >= fullDuration - Epsilon;
            int loop;
            float fraction;
            if (atEnd)
            {
                loop = loops - 1;
                fraction = 1f;
            }
            else if (tweenDuration <= 0f)
            {
                loop = 0;
                fraction = 1f;
            }
            else
            {
                float local = pos - delay;
                loop = (int)Math.Floor(local / tweenDuration);
                fraction = (local - loop * tweenDuration) / tweenDuration;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                fraction = 1f - fraction;
            }
            if (apply != null)
            {
                apply(EaseCurves.Evaluate(ease, fraction));
            }
            return atEnd;
        }
    }
}
