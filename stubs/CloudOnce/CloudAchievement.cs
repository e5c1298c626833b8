// Stand-in for the achievement type of CloudOnce (CloudOnce game-services plug-in) that a game's generated
// ids are made of: Unlock, recorded while signed in, with the pop-up the services show the first time.
using UnityEngine;

namespace CloudOnce
{
    public class CloudAchievement
    {
        private readonly string id;

        public CloudAchievement(string id)
        {
            this.id = id;
        }

        public void Unlock()
        {
            if (!Cloud.IsSignedIn || Cloud.unlockedAchievements.Contains(id))
            {
                return;
            }
            Cloud.unlockedAchievements.Add(id);
            EngineHost.Print("overlay: achievement unlocked " + id);
        }
    }
}
