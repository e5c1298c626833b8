namespace CloudOnce
{
    /// <summary>
    /// The game's leaderboards as the CloudOnce editor generates them: highscore, with the platform's
    /// leaderboard id from AppConfig; PuzzleGameManager submits each round's score to it.
    /// </summary>
    public static class Leaderboards
    {
#if UNITY_ANDROID
        public static readonly CloudLeaderboard highscore = new CloudLeaderboard(AppConfig.LEADERBOARD_ID_ANDROID);
#elif UNITY_IOS
        public static readonly CloudLeaderboard highscore = new CloudLeaderboard(AppConfig.LEADERBOARD_ID_IOS);
#else
        public static readonly CloudLeaderboard highscore = new CloudLeaderboard(string.Empty);
#endif
    }
}
