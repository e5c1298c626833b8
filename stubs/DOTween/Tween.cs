// Stand-in for DOTween's Tween (DG.Tweening): what tweens and sequences share (clock, loops, delay, callbacks, Kill, Complete).
using System;

namespace DG.Tweening
{
    public abstract class Tween
    {
        // Multiplies this tween's own time (a nested tween follows its sequence's).
        public float timeScale = 1f;

        internal object target;
        internal bool targetIsObject;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool isIndependentUpdate;
        internal TweenCallback onComplete;
        internal Sequence sequenceParent;
        internal bool active = true;
        internal bool completeFired;
        // Time since the tween was made, delay included.
        internal float position;

        // Tolerance for time summed frame by frame in floats.
        internal const float Epsilon = 0.0001f;

        // One loop, without the delay.
        internal abstract float duration { get; }

        internal float fullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : delay + duration * loops; }
        }

        internal bool isTargetGone
        {
            get { return targetIsObject && (target as UnityEngine.Object) == null; }
        }

        // Sets the values for time pos (delay included), firing the callbacks of nested tweens it passes.
        // Returns true when pos is the end of the last loop.
        internal abstract bool render(float pos);

        // Stops without callbacks.
        internal virtual void die()
        {
            active = false;
        }

        // Stops the tween; its OnComplete fires only with complete = true (after jumping to the end).
        public void Kill(bool complete = false)
        {
            if (!active)
            {
                return;
            }
            if (complete)
            {
                Complete();
            }
            die();
        }

        // Jumps to the end values and fires OnComplete (an endless tween ends after its current loop count of one).
        public void Complete()
        {
            if (!active || sequenceParent != null)
            {
                return;
            }
            if (isTargetGone)
            {
                die();
                return;
            }
            if (loops < 0)
            {
                loops = 1;
            }
            position = fullDuration;
            render(position);
            if (active)
            {
                die();
                fire(onComplete);
            }
        }

        internal static void fire(TweenCallback callback)
        {
            if (callback != null)
            {
                callback();
            }
        }
    }
}
