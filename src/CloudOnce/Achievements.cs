/*
 * Declares one static CloudOnce achievement handle per game achievement, each built once when the
 * class is first used, from an id string equal to its field name.
 */
namespace CloudOnce
{
    /// <summary>
    /// The game's achievements as the CloudOnce editor generates them: one per
    /// DrararioHelper.AchievementType, of the same name, which DrararioHelper.awardAchievement unlocks.
    /// </summary>
    public static class Achievements
    {
        /// <summary>
        /// DrararioHelper.awardAchievement maps each AchievementType member to the field of the
        /// same name, so adding or renaming one means changing the enum, this list and that switch
        /// together.
        /// </summary>
        public static readonly CloudAchievement COMBO_CHAIN = new CloudAchievement("COMBO_CHAIN");
        public static readonly CloudAchievement POWERUP_USAGE_1 = new CloudAchievement("POWERUP_USAGE_1");
        public static readonly CloudAchievement POWERUP_USAGE_2 = new CloudAchievement("POWERUP_USAGE_2");
        public static readonly CloudAchievement POWERUP_USAGE_3 = new CloudAchievement("POWERUP_USAGE_3");
        public static readonly CloudAchievement SCORE_VALUE_1 = new CloudAchievement("SCORE_VALUE_1");
        public static readonly CloudAchievement SCORE_VALUE_2 = new CloudAchievement("SCORE_VALUE_2");
        public static readonly CloudAchievement SCORE_VALUE_3 = new CloudAchievement("SCORE_VALUE_3");
        public static readonly CloudAchievement TILE_VALUE_1 = new CloudAchievement("TILE_VALUE_1");
        public static readonly CloudAchievement TILE_VALUE_2 = new CloudAchievement("TILE_VALUE_2");
        public static readonly CloudAchievement TILE_VALUE_3 = new CloudAchievement("TILE_VALUE_3");
    }
}
