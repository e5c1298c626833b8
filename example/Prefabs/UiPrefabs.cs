using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Prefabs/UI/NotificationBar, ScrollPanelBullet, BadgeAlert_01, LeaderboardPage,
    /// LeaderboardEntry, LeaderboardCrown and ButtonLeaderboardAddFriends.
    /// </summary>
    public static class UiPrefabs
    {
        public static void Register()
        {
            EngineHost.RegisterPrefab("Prefabs/UI/NotificationBar", NotificationBar);
            EngineHost.RegisterPrefab("Prefabs/UI/ScrollPanelBullet", ScrollPanelBullet);
            EngineHost.RegisterPrefab("Prefabs/UI/BadgeAlert_01", BadgeAlert);
            // A page of three rows; its width is what the scroll panel lays pages out by.
            EngineHost.RegisterPrefab("Prefabs/UI/LeaderboardPage", () => Ui.Rect("LeaderboardPage", null, 0f, 0f, 900f, 420f).gameObject);
            EngineHost.RegisterPrefab("Prefabs/UI/LeaderboardEntry", LeaderboardEntry);
            EngineHost.RegisterPrefab("Prefabs/UI/LeaderboardCrown", () => Ui.Panel("LeaderboardCrown", null, 0f, 0f, 80f, 60f, Ui.Rgb(0xF1C40F), "crown").gameObject);
            EngineHost.RegisterPrefab("Prefabs/UI/ButtonLeaderboardAddFriends", AddFriends);
        }

        /// <summary>The bar that slides down with a text (its first Text takes the message).</summary>
        static GameObject NotificationBar()
        {
            Image bar = Ui.Panel("NotificationBar", null, 0f, 160f, 1080f, 160f, Ui.Rgb(0x27AE60), "notification_bar");
            Ui.Label("Text", bar.transform, string.Empty, 0f, 0f, 1000f, 140f, 44);
            return bar.gameObject;
        }

        /// <summary>A bullet: the Image sits on a child, since the scroll snap destroys the Image's parent.</summary>
        static GameObject ScrollPanelBullet()
        {
            RectTransform root = Ui.Rect("ScrollPanelBullet", null, 0f, 0f, 40f, 40f);
            Ui.Panel("Dot", root, 0f, 0f, 24f, 24f, new Color(1f, 1f, 1f, 0.6f), "bullet");
            return root.gameObject;
        }

        static GameObject BadgeAlert()
        {
            Image badge = Ui.Panel("BadgeAlert_01", null, 0f, 0f, 90f, 90f, Ui.Rgb(0xE74C3C), "badge_alert");
            Ui.Label("Text", badge.transform, "!", 0f, 0f, 80f, 80f, 48);
            return badge.gameObject;
        }

        /// <summary>A row: picture, tile value and score; the crown goes beside the score.</summary>
        static GameObject LeaderboardEntry()
        {
            Image bg = Ui.Panel("LeaderboardEntry", null, 0f, 0f, 900f, 120f, Ui.Rgb(0x34495E), "leaderboard_entry");
            LeaderboardEntry entry = bg.gameObject.AddComponent<LeaderboardEntry>();
            RectTransform pic = Ui.Rect("Picture", bg.transform, -380f, 0f, 100f, 100f);
            entry.image = pic.gameObject.AddComponent<RawImage>();
            entry.userName = Ui.Label("UserName", bg.transform, string.Empty, -100f, 30f, 300f, 60f, 40);
            entry.tileValue = Ui.Label("TileValue", bg.transform, "0", -100f, -30f, 200f, 60f, 40);
            RectTransform scoreGroup = Ui.Rect("ScoreGroup", bg.transform, 280f, 0f, 300f, 100f);
            entry.score = Ui.Label("Score", scoreGroup, "0", 0f, 0f, 300f, 80f, 40);
            return bg.gameObject;
        }

        /// <summary>The leaderboard's last row: invite friends through the share sheet.</summary>
        static GameObject AddFriends()
        {
            ButtonInviteFriends invite = Ui.Btn<ButtonInviteFriends>("ButtonLeaderboardAddFriends", null, 0f, 0f, "LabelInvite");
            invite.inviteImage = Ui.Spr("invite_image");
            return invite.gameObject;
        }
    }
}
