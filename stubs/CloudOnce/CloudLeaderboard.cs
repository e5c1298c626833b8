// Stand-in for the leaderboard type of CloudOnce (CloudOnce game-services plug-in) that a game's generated ids
// are made of: SubmitScore, recorded under the leaderboard's id while signed in.
using System.Collections.Generic;

namespace CloudOnce
{
    public class CloudLeaderboard
    {
        private readonly string id;

        public CloudLeaderboard(string id)
        {
            this.id = id;
        }

        public void SubmitScore(long score)
        {
            if (!Cloud.IsSignedIn)
            {
                return;
            }
            List<long> scores;
            if (!Cloud.submittedScores.TryGetValue(id, out scores))
            {
                scores = new List<long>();
                Cloud.submittedScores.Add(id, scores);
            }
            scores.Add(score);
        }
    }
}
