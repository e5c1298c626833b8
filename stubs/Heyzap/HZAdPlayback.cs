// Stand-in for the playing of a Heyzap full-screen ad (Heyzap ads SDK): the ad covers the game for some seconds of unscaled engine time, then ends.
using System;
using UnityEngine;

namespace Heyzap
{
    internal class HZAdPlayback
    {
        private readonly float duration;
        private readonly Action onEnd;
        private float elapsed;

        private HZAdPlayback(float duration, Action onEnd)
        {
            this.duration = duration;
            this.onEnd = onEnd;
        }

        // Runs onEnd once `duration` unscaled seconds of frames have passed (the game may have set Time.timeScale to 0).
        // An engine reset drops the playback without ending it.
        public static void Play(float duration, Action onEnd)
        {
            var playback = new HZAdPlayback(duration, onEnd);
            EngineHost.tweenUpdate += playback.tick;
            EngineHost.onReset += playback.stop;
        }

        private void tick()
        {
            elapsed += Time.unscaledDeltaTime;
            if (elapsed >= duration)
            {
                stop();
                onEnd();
            }
        }

        private void stop()
        {
            EngineHost.tweenUpdate -= tick;
            EngineHost.onReset -= stop;
        }
    }
}
