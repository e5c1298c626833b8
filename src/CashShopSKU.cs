/*
 * Holds one shop product's store id, type, category, in-game number id and name, whether VIP
 * status unlocks it, and if deprecated the id replacing it; the constructor defaults to
 * VIP-unlockable, not deprecated and no replacement.
 */
using UnityEngine;

public class CashShopSKU
{
    public string productStoreId;
    public CashShopItemType productType;
    public CashShopItemCategory productCategory;
    public int productGameNumberId;
    public string productName;
    public bool isUnlockableForVip;
    public bool isDeprecated;
    public string deprecationReplacementProductId;

    public CashShopSKU(string pSId, CashShopItemType pType, CashShopItemCategory pCat, int pGId, string pName, bool pUnlockForVip = true, bool pDeprecated = false, string pReplacementProdId = null)
    {
        productStoreId = pSId;
        productType = pType;
        productCategory = pCat;
        productGameNumberId = pGId;
        productName = pName;
        isUnlockableForVip = pUnlockForVip;
        isDeprecated = pDeprecated;
        deprecationReplacementProductId = pReplacementProdId;
    }
}
