// Stand-in for CloudOnce's Cloud (CloudOnce game-services plug-in): sign-in held in memory, and the achievements
// and leaderboards overlays printed as `overlay: …` lines with what was unlocked and submitted.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CloudOnce
{
    public static class Cloud
    {
        public static event Action<bool> OnSignedInChanged;

        private static bool signedIn;
        public static bool IsSignedIn
        {
            get { return signedIn; }
        }

        // What the player did on the game services while the program runs.
        internal static List<string> unlockedAchievements = new List<string>();
        internal static Dictionary<string, List<long>> submittedScores = new Dictionary<string, List<long>>();

        static Cloud()
        {
            EngineHost.onReset += delegate
            {
                signedIn = false;
                OnSignedInChanged = null;
                unlockedAchievements = new List<string>();
                submittedScores = new Dictionary<string, List<long>>();
            };
        }

        /// <summary>
        /// Starts the game services; signs the player in when autoSignIn is set.
        /// </summary>
        public static void Initialize(bool cloudSave, bool autoSignIn, bool autoLoad)
        {
            if (autoSignIn)
            {
                SignIn();
            }
        }

        public static void SignIn()
        {
            if (signedIn)
            {
                return;
            }
            signedIn = true;
            EngineHost.Print("overlay: signed in to game services");
            if (OnSignedInChanged != null)
            {
                OnSignedInChanged(true);
            }
        }

        public static class Achievements
        {
            public static void ShowOverlay()
            {
                EngineHost.Print("overlay: achievements, unlocked: " + (unlockedAchievements.Count == 0 ? "none" : string.Join(", ", unlockedAchievements)));
            }
        }

        public static class Leaderboards
        {
            public static void ShowOverlay(string id)
            {
                List<long> scores;
                string shown = submittedScores.TryGetValue(id ?? string.Empty, out scores) ? string.Join(", ", scores) : "none";
                EngineHost.Print("overlay: leaderboard " + id + ", submitted: " + shown);
            }
        }
    }
}
