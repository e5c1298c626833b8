// Stand-in for DOTween's DOTween, DOVirtual and TweenCallback (DG.Tweening): the tween list, driven by the engine's frame loop.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public static class DOTween
    {
        // Multiplies the time of every tween.
        public static float timeScale = 1f;

        // Tweens driven by the frame loop; tweens nested in a sequence are not here.
        private static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            EngineHost.tweenUpdate += update;
            EngineHost.onReset += reset;
        }

        public static void Init()
        {
            // The static constructor has hooked the frame loop by now.
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            add(s);
            return s;
        }

        internal static void add(Tween t)
        {
            tweens.Add(t);
        }

        internal static void remove(Tween t)
        {
            tweens.Remove(t);
        }

        // One frame: every tween alive when the frame began advances by its share of the frame's time.
        // Callbacks may make or kill tweens, so a copy is walked; tweens made now start next frame.
        private static void update()
        {
            Tween[] current = tweens.ToArray();
            foreach (Tween t in current)
            {
                if (!t.active || t.sequenceParent != null)
                {
                    continue;
                }
                if (t.isTargetGone)
                {
                    t.die();
                    continue;
                }
                float dt = t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                t.position += dt * timeScale * t.timeScale;
                if (t.render(t.position) && t.active)
                {
                    t.die();
                    Tween.fire(t.onComplete);
                }
            }
            tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
        }

        // Kills every tween without callbacks and restores the global speed.
        private static void reset()
        {
            foreach (Tween t in tweens.ToArray())
            {
                t.die();
            }
            tweens.Clear();
            timeScale = 1f;
        }
    }

    public static class DOVirtual
    {
        // Calls back once the delay has passed (in tween time, so DOTween.timeScale applies).
        public static Tween DelayedCall(float delay, TweenCallback callback)
        {
            Tweener t = new Tweener(null, delay, null, null);
            t.onComplete = callback;
            DOTween.add(t);
            return t;
        }
    }
}
