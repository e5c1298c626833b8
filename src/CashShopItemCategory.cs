/// <summary>
/// How a cash shop SKU is offered: Premium is sold, PremiumLite is the free classic theme, Unlockables are
/// earned in play (and given with the VIP bundle).
/// </summary>
public enum CashShopItemCategory
{
    Premium,
    PremiumLite,
    Unlockables
}
