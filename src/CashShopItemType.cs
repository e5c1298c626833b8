/// <summary>
/// What a cash shop SKU grants when bought: a single theme, or the VIP bundle.
/// </summary>
public enum CashShopItemType
{
    Theme,
    VipBundle
}
