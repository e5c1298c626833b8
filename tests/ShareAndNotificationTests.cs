/*
 * The ios alias brings in a second build of DrararioLocalNotifications, used in the last test to
 * compare against the default one. The share tests first play a round to its end and then follow
 * the storage-permission flow: a reminder dialog on the first ask, a direct device ask after a
 * refusal, and the share sheet once permission is granted, with the text and image read from the
 * printed share line. EtceteraAndroid's switch for tests decides whether the device refuses. The
 * notification test checks that reminder ids are saved across a restart and cancelled in the order
 * they were scheduled.
 */
extern alias ios;

using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class ShareAndNotificationTests : HostTest
{
    [Fact]
    public void shareAndInviteAskForThePermissionThenOpenTheShareSheetWithTextAndImage()
    {
        playToGameOver();
        // This closes the dialog that appears when the round ends, leaving the results screen with
        // its share button.
        run("click DialogButton0", "wait 1");
        PuzzleGameManager gm = PuzzleGameManager.Instance;
        RenderTexture shot = gm.screenCaptureRenderTex;

        // Not yet granted: the reminder dialog first; "Sure" asks the device, which grants it.
        string[] lines = run("click ButtonShareScreenshot", "wait 0.5", "texts");
        Assert.Contains(lines, l => l.EndsWith("/Title: Permission Required"));
        Assert.False(printed(lines, "share: "));
        lines = run("click DialogButton1", "wait 0.5");
        string share = lines.Single(l => l.StartsWith("share: "));
        // The share text holds the highest tile in brackets followed by the score, and the image
        // is sized like the capture render texture.
        Assert.Contains("[" + gm.gameStats.highestTileValue + "] " + gm.gameStats.score, share);
        Assert.EndsWith(" image " + shot.width + "x" + shot.height, share);
        Assert.Contains("analytics: Share Success {Location=Results}", lines);

        // Granted: the sheet opens at once.
        lines = run("click ButtonShareScreenshot", "wait 0.5", "texts");
        Assert.True(printed(lines, "share: "));
        Assert.DoesNotContain(lines, l => l.Contains("DialogModal"));

        lines = run("click ButtonMenu", "wait 1", "click ButtonInviteFriends");
        Texture2D invite = Object.FindObjectOfType<ButtonInviteFriends>().inviteImage.texture;
        Assert.Contains(lines, l => l.StartsWith("share: ") && l.EndsWith(" image " + invite.width + "x" + invite.height));
        Assert.Contains("analytics: Share Success {Location=Main LB Footer}", lines);
    }

    [Fact]
    public void aRefusedStoragePermissionSharesNothingAndIsAskedAgainOnTheNextTap()
    {
        playToGameOver();
        run("click DialogButton0", "wait 1");
        // From here on, the device refuses every permission request.
        EtceteraAndroid.setPermissionsRefusedForTests(true);

        // Choosing "Sure" asks the device, which refuses, so a Sharing Failed dialog appears and
        // nothing is shared.
        string[] lines = run("click ButtonShareScreenshot", "wait 0.5", "click DialogButton1", "wait 0.5", "texts");
        Assert.Contains(lines, l => l.EndsWith("/Title: Sharing Failed"));
        Assert.False(printed(lines, "share: "));

        // Refused once, the device is asked again straight away, without the reminder dialog.
        lines = run("click DialogButton0", "wait 0.5", "click ButtonShareScreenshot", "wait 0.5", "texts");
        Assert.DoesNotContain(lines, l => l.EndsWith("/Title: Permission Required"));
        Assert.Contains(lines, l => l.EndsWith("/Title: Sharing Failed"));
        Assert.False(printed(lines, "share: "));

        // Once the device grants the permission, the next tap shares straight away.
        EtceteraAndroid.setPermissionsRefusedForTests(false);
        lines = run("click DialogButton0", "wait 0.5", "click ButtonShareScreenshot", "wait 0.5");
        Assert.True(printed(lines, "share: "));
    }

    [Fact]
    public void remindersAreScheduledTheirIdsSavedAndAllCancelled()
    {
        LocalNotificationsManager notifications = LocalNotificationsManager.Instance;
        // The last argument is the delay in seconds, as the printed "in 259200s" shows.
        int first = notifications.scheduleNotification("Daily puzzle", "Your board is waiting", "Come back", 86400);
        int second = notifications.scheduleNotification("Daily puzzle", "Your board is waiting", "Come back", 259200);
        Assert.NotEqual(first, second);
        Assert.Contains(EngineHost.Lines, l => l.StartsWith("notification: scheduled " + second + " in 259200s"));

        // The ids outlive the run, so a later one can cancel them.
        restartHost();
        // The two ids are saved in the order they were scheduled.
        Assert.Equal(new List<int> { first, second }, PlayerDataManager.Instance.playerData.localReminderNotificationId);
        string[] before = EngineHost.Lines.ToArray();
        LocalNotificationsManager.Instance.removeAllNotifications();
        // removeAllNotifications cancels each saved id in order and then empties the list.
        Assert.Equal(new[] { "notification: cancelled " + first, "notification: cancelled " + second }, EngineHost.Lines.Skip(before.Length).ToArray());
        Assert.Empty(PlayerDataManager.Instance.playerData.localReminderNotificationId);
    }

    [Fact]
    public void theBadgeCountIsSetOnTheIosFlavourOnly()
    {
        int from = EngineHost.Lines.Count;
        // The default build sets no badge and prints nothing.
        DrararioLocalNotifications.setBadgeCount(4);
        Assert.Equal(from, EngineHost.Lines.Count);

        ios::DrararioLocalNotifications.setBadgeCount(4);
        Assert.Equal("notification: badge 4", EngineHost.Lines.Last());
    }
}
