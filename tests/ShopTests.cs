/*
 * Drives the shop through named clicks and waits, then checks the lines that "texts" and "buttons"
 * print together with PlayerDataManager's secure data. GoogleIAB.setPaidForTests and
 * setOwnedForTests set the store's answer before the click that depends on it. A refused purchase
 * leaves a modal open, so each test closes it with DialogButton0 before clicking again. Where
 * saving matters, the same data is read again after restartHost.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>
/// The theme shop, the VIP bundle, restore and remove-ads (jobs 18 to 20) over the billing stand-in,
/// which answers unpaid unless the test sets it paid.
/// </summary>
public class ShopTests : HostTest
{
    /// <summary>
    /// Reads PlayerDataManager.Instance on every use, so no reference is held across restartHost.
    /// </summary>
    private static PlayerDataManager pdm
    {
        get { return PlayerDataManager.Instance; }
    }

    /// <summary>
    /// Matches line endings, so a short path plus label such as "ButtonTheme_3/Cta/CtaLabel: $0.99"
    /// matches whatever parent path comes before it in the dump.
    /// </summary>
    private static bool shows(string[] lines, string pathEnd)
    {
        return lines.Any(l => l.EndsWith(pathEnd));
    }

    // Marks the tutorial done so the first game opens without its 40-second script.
    private void playWithoutTutorial()
    {
        pdm.playerData.isTutorialComplete = true;
        run("click ButtonPlay", "wait 1");
    }

    [Fact]
    public void themeShopEquipsTheFreeThemeAndLeavesAnUnpaidPremiumOneUnowned()
    {
        playWithoutTutorial();
        PowerupButton undo = PuzzleGameManager.Instance.powerupButtonUndo;
        // Kept for comparison: the undo button's tint follows the equipped theme, so it changes
        // with theme 1 and comes back with theme 0.
        Color before = undo.button.image.color;

        string[] lines = run("click ButtonThemeShop", "wait 1", "texts");
        Assert.True(shows(lines, "ButtonTheme_3/Cta/CtaLabel: $0.99"));
        Assert.True(shows(lines, "ButtonTheme_8/Cta/CtaLabel: $1.99"));
        Assert.True(shows(lines, "ButtonTheme_2/Preview/overlay/textOverlay: " + LocalizationManager.Instance.getText("ThemeObjectiveT15")));
        Assert.True(shows(lines, "ButtonTheme_7/Preview/overlay/textOverlay: " + LocalizationManager.Instance.getText("ThemeObjectiveT21")));
        // Exactly two alert badges are expected, on themes 7 and 8; a badge on any other card
        // breaks the count.
        string[] badges = lines.Where(l => l.Contains("/BadgeAlert_01")).ToArray();
        Assert.Equal(2, badges.Length);
        Assert.Contains(badges, l => l.Contains("ButtonTheme_7/"));
        Assert.Contains(badges, l => l.Contains("ButtonTheme_8/"));

        // the store refuses the unpaid premium theme; an unowned unlockable does nothing
        lines = run("click ButtonTheme_3", "click ButtonTheme_2", "wait 1", "texts");
        // The refusal also leaves an "Oops!" modal open, which the next step closes with
        // DialogButton0 before choosing theme 1.
        Assert.True(printed(lines, "store: purchase cysavia.theme.honey2 refused"));
        Assert.True(shows(lines, "DialogModal_Single(Clone)/Title: Oops!"));
        Assert.False(pdm.isThemeOwned(3));
        Assert.False(pdm.isThemeOwned(2));
        // Neither click changed the selection, so theme 0 is still equipped.
        Assert.Equal(0, (int)pdm.securePlayerData.selectedThemeId);

        // theme 1 is free: owned, equipped, and the board's content redraws with it
        run("click DialogButton0", "click ButtonTheme_1", "wait 1");
        Assert.True(pdm.isThemeOwned(1));
        Assert.Equal(1, (int)pdm.securePlayerData.selectedThemeId);
        Assert.Equal(GameTheme.Instance.powerupButtonAvailable, undo.button.image.color);
        // Both checks are needed: matching the available colour alone would pass if theme 0
        // already used that colour.
        Assert.NotEqual(before, undo.button.image.color);

        // an owned theme is equipped again at once
        run("click ButtonTheme_0", "wait 1");
        Assert.Equal(0, (int)pdm.securePlayerData.selectedThemeId);
        Assert.Equal(before, undo.button.image.color);
    }

    [Fact]
    public void removeAdsLeadsToTheShopWhereAPaidThemeIsCreditedAndTheAdsGo()
    {
        // the close-ads button shows from the second round on
        pdm.securePlayerData.roundsPlayed = 1;
        playWithoutTutorial();

        string[] lines = run("click ButtonCloseAds", "wait 1", "texts");
        Assert.True(shows(lines, "DialogModal_Single(Clone)/Body: " + LocalizationManager.Instance.getText("DiagRemoveAds")));
        lines = run("click DialogButton0", "wait 1", "buttons");
        Assert.Contains("ButtonTheme_4", lines);

        // From here the store answers paid, so the next purchase goes through.
        GoogleIAB.setPaidForTests(true);
        lines = run("click ButtonTheme_4", "wait 1", "texts", "buttons");
        Assert.True(printed(lines, "store: purchase cysavia.theme.sakura2 paid"));
        Assert.True(shows(lines, "DialogModal_Single(Clone)/Title: Purchase Success!"));
        // The close-ads button is gone from the buttons listing, because the paid theme also
        // turned ads off.
        Assert.DoesNotContain("ButtonCloseAds", lines);
        // A bought theme is equipped straight away, not only owned.
        Assert.Equal(4, (int)pdm.securePlayerData.selectedThemeId);

        // Ownership and adsDisabled are read again after the restart to show they were saved and
        // not only set in memory.
        restartHost();
        Assert.True(pdm.isThemeOwned(4));
        Assert.True(pdm.securePlayerData.adsDisabled);
    }

    [Fact]
    public void vipBundleIsCreditedOnlyOnTheStoresSuccess()
    {
        // The store is still unpaid, so the bundle is refused, its price stays on the card and VIP
        // stays off.
        string[] lines = run("click ButtonThemeShop", "wait 1", "click ButtonVipBundle", "wait 1", "texts");
        Assert.True(printed(lines, "store: purchase cysavia.vipbundle refused"));
        Assert.True(shows(lines, "ButtonVipBundle/Price: $2.99"));
        Assert.False(pdm.securePlayerData.vipStatus);

        GoogleIAB.setPaidForTests(true);
        // DialogButton0 closes the refusal dialog left open by the first attempt.
        lines = run("click DialogButton0", "click ButtonVipBundle", "wait 1", "texts");
        Assert.True(pdm.securePlayerData.vipStatus);
        Assert.True(pdm.securePlayerData.adsDisabled);
        // Every theme in the VIP unlockables must be owned; the store id is the failure message,
        // so it names the theme that is missing.
        foreach (CashShopSKU sku in CashShopProductList.getProductUnlockablesForVip().Values.Where(s => s.productType == CashShopItemType.Theme))
        {
            Assert.True(pdm.isThemeOwned(sku.productGameNumberId), sku.productStoreId);
        }
        // the VIP card shows its tick in place of the price, the theme cards are refreshed
        Assert.DoesNotContain(lines, l => l.Contains("ButtonVipBundle/Price"));
        Assert.True(shows(lines, "ButtonTheme_8/Cta/CtaLabel: " + LocalizationManager.Instance.getText("LabelUse")));
    }

    [Fact]
    public void restoreCreditsOwnedPurchasesAsTheirReplacementsAndRefreshesTheCards()
    {
        // sakura is a deprecated SKU, replaced by sakura2 (theme 4)
        GoogleIAB.setOwnedForTests("cysavia.theme.sakura");
        // One deprecated SKU and one current one; ocean is expected back as theme 8.
        GoogleIAB.setOwnedForTests("cysavia.theme.ocean");

        string[] lines = run("click ButtonThemeShop", "wait 1", "click ButtonRestorePurchases", "wait 1", "texts");
        Assert.True(printed(lines, "store: inventory"));
        // The replacement id is printed, not the deprecated one.
        Assert.Contains(lines, l => l.Contains("cysavia.theme.sakura2"));
        Assert.True(pdm.isThemeOwned(4));
        Assert.True(pdm.isThemeOwned(8));
        // Theme 3 was not in the owned list, so it stays unowned and keeps its price label.
        Assert.False(pdm.isThemeOwned(3));
        // Restoring single themes does not grant VIP.
        Assert.False(pdm.securePlayerData.vipStatus);
        string use = LocalizationManager.Instance.getText("LabelUse");
        Assert.True(shows(lines, "ButtonTheme_4/Cta/CtaLabel: " + use));
        Assert.True(shows(lines, "ButtonTheme_8/Cta/CtaLabel: " + use));
        Assert.True(shows(lines, "ButtonTheme_3/Cta/CtaLabel: $0.99"));
    }
}
