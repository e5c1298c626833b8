// Stand-in for one kind of Heyzap full-screen ad (Heyzap ads SDK), shared by HZInterstitialAd and HZIncentivizedAd: a fetched ad is
// ready at once; showing it consumes it, prints it and reports show, then, after the ad covers the game for some seconds of unscaled
// engine time, its end states, to the display listener.
using System;
using UnityEngine;

namespace Heyzap
{
    internal class HZAdPlayback
    {
        private const string TAG = "default";

        private readonly string name;
        private readonly float duration;
        private readonly string endLine;
        private readonly string[] endStates;
        private Action<string, string> displayListener;
        private bool isReady;

        internal HZAdPlayback(string name, float duration, string endLine, params string[] endStates)
        {
            this.name = name;
            this.duration = duration;
            this.endLine = endLine;
            this.endStates = endStates;
            EngineHost.onReset += () =>
            {
                displayListener = null;
                isReady = false;
            };
        }

        public void SetDisplayListener(Action<string, string> listener)
        {
            displayListener = listener;
        }

        public void Fetch()
        {
            if (isReady)
            {
                return;
            }
            isReady = true;
            EngineHost.Print("ad: " + name + " ready");
            report("available");
        }

        public bool IsAvailable()
        {
            return isReady;
        }

        public void Show()
        {
            if (!isReady)
            {
                EngineHost.Print("ad: " + name + " not ready");
                return;
            }
            isReady = false;
            EngineHost.Print("ad: " + name + " showing");
            report("show");
            play();
        }

        // Ends the ad once `duration` unscaled seconds of frames have passed (the game may have set Time.timeScale to 0).
        // An engine reset drops the playback without ending it.
        private void play()
        {
            float elapsed = 0f;
            Action tick = null;
            Action stop = null;
            stop = () =>
            {
                EngineHost.tweenUpdate -= tick;
                EngineHost.onReset -= stop;
            };
            tick = () =>
            {
                elapsed += Time.unscaledDeltaTime;
                if (elapsed >= duration)
                {
                    stop();
                    EngineHost.Print("ad: " + endLine);
                    foreach (string adState in endStates)
                    {
                        report(adState);
                    }
                }
            };
            EngineHost.tweenUpdate += tick;
            EngineHost.onReset += stop;
        }

        private void report(string adState)
        {
            if (displayListener != null)
            {
                displayListener(adState, TAG);
            }
        }
    }
}
