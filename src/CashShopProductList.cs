/*
 * Keeps the shop's catalogue of SKUs in one static dictionary keyed by string id, which Initialize
 * builds the first time any lookup runs. Lookups go by string id, by game number (a deprecated
 * entry is followed to its replacement), or by the VIP unlock flag, or they collect every store
 * id. Four older theme ids stay in the catalogue beside their replacements, and only those four
 * make a product count toward the VIP upgrade. A separate check asks the player data whether any
 * of those four themes is owned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CashShopProductList
{
    //**********************************************************
    //						MEMBER VARIABLES
    //**********************************************************
    private static Dictionary<string, CashShopSKU> cashShopSkuDict = null;

    //**********************************************************
    //						PUBLIC METHODS
    //**********************************************************
    //----------------------------------------------------------
    // Initializes the store's SKU & product list.
    //----------------------------------------------------------
    public static void Initialize()
    {
        // A fresh dictionary replaces any earlier one, so calling Initialize again rebuilds the
        // catalogue rather than adding to it. Add throws on a repeated key, so each id below must
        // be unique.
        cashShopSkuDict = new Dictionary<string, CashShopSKU>();
        cashShopSkuDict.Add("cysavia.theme.defaultdark",
            new CashShopSKU("cysavia.theme.defaultdark", CashShopItemType.Theme, CashShopItemCategory.PremiumLite,
            (int)ThemeManager.Theme.DefaultDark,
            "Default Dark",
            true));
        cashShopSkuDict.Add("cysavia.theme.icedark",
            new CashShopSKU("cysavia.theme.icedark", CashShopItemType.Theme, CashShopItemCategory.Unlockables,
            (int)ThemeManager.Theme.IceMidnight,
            "Ice Dark"));
        cashShopSkuDict.Add("cysavia.theme.pinksnow",
            new CashShopSKU("cysavia.theme.pinksnow", CashShopItemType.Theme, CashShopItemCategory.Unlockables,
            (int)ThemeManager.Theme.PinkSnow,
            "Pink Snow"));
        // The VIP bundle is the only entry whose game number is a literal instead of a theme
        // value.
        cashShopSkuDict.Add("cysavia.vipbundle",
            new CashShopSKU("cysavia.vipbundle", CashShopItemType.VipBundle, CashShopItemCategory.Premium,
            99,
            "VIP Bundle"));
   
        cashShopSkuDict.Add("cysavia.theme.honey2",
            new CashShopSKU("cysavia.theme.honey2", CashShopItemType.Theme, CashShopItemCategory.Premium,
            (int)ThemeManager.Theme.Honey,
            "Honey",
            true));

        cashShopSkuDict.Add("cysavia.theme.sakura2",
            new CashShopSKU("cysavia.theme.sakura2", CashShopItemType.Theme, CashShopItemCategory.Premium,
            (int)ThemeManager.Theme.Sakura,
            "Sakura",
            true));

        cashShopSkuDict.Add("cysavia.theme.dusk2",
            new CashShopSKU("cysavia.theme.dusk2", CashShopItemType.Theme, CashShopItemCategory.Premium,
            (int)ThemeManager.Theme.Dusk,
            "Dusk",
            true));

        cashShopSkuDict.Add("cysavia.theme.royal2",
            new CashShopSKU("cysavia.theme.royal2", CashShopItemType.Theme, CashShopItemCategory.Premium,
            (int)ThemeManager.Theme.Royal,
            "Royal",
            true));

        cashShopSkuDict.Add("cysavia.theme.ocean",
            new CashShopSKU("cysavia.theme.ocean", CashShopItemType.Theme, CashShopItemCategory.Premium,
            (int)ThemeManager.Theme.Ocean,
            "Ocean",
            true));

        //===================================================================
        // DEPRECATED PRODUCTS DICT
        //===================================================================
        cashShopSkuDict.Add("cysavia.theme.honey",
            new CashShopSKU("cysavia.theme.honey", CashShopItemType.Theme, CashShopItemCategory.Premium,
            (int)ThemeManager.Theme.Honey,
            "Honey",
            false, 
            true, 
            "cysavia.theme.honey2"));

        // Each older theme id shares its theme number with a replacement added above and names
        // that replacement's id as its last argument, which getProduct(int) follows.
        cashShopSkuDict.Add("cysavia.theme.sakura",
            new CashShopSKU("cysavia.theme.sakura", CashShopItemType.Theme, CashShopItemCategory.Premium,
            (int)ThemeManager.Theme.Sakura,
            "Sakura",
            false, true, 
            "cysavia.theme.sakura2"));

        cashShopSkuDict.Add("cysavia.theme.dusk",
            new CashShopSKU("cysavia.theme.dusk", CashShopItemType.Theme, CashShopItemCategory.Premium,
            (int)ThemeManager.Theme.Dusk,
            "Dusk",
            false, 
            true, 
            "cysavia.theme.dusk2"));

        cashShopSkuDict.Add("cysavia.theme.royal",
            new CashShopSKU("cysavia.theme.royal", CashShopItemType.Theme, CashShopItemCategory.Premium,
            (int)ThemeManager.Theme.Royal,
            "Royal",
            false, 
            true, 
            "cysavia.theme.royal2"));
    }

    //----------------------------------------------------------
    // Retrieves the product by product name id
    //----------------------------------------------------------
    public static CashShopSKU getProduct(String productId)
    {
        // Lazy build, so a lookup made before any explicit Initialize still sees the full
        // catalogue.
        if (cashShopSkuDict == null)
        {
            Initialize();
        }

        // ContainsKey throws on a null productId. An unknown id returns null rather than throwing.
        if (cashShopSkuDict.ContainsKey(productId))
        {
            return cashShopSkuDict[productId];
        }
        return null;
    }

    //----------------------------------------------------------
    // Retrieves an array of all products' identifier by their Google Play Store ID
    //----------------------------------------------------------
    public static String[] getProductIdentifiers()
    {
        if (cashShopSkuDict == null)
        {
            Initialize();
        }
        // Sized to the entry count, so deprecated SKUs are included: with the thirteen entries
        // above, the array holds thirteen ids, in dictionary enumeration order.
        String[] listOfProductsId = new String[cashShopSkuDict.Count];
        int count = 0;
        foreach (KeyValuePair<String, CashShopSKU> item in cashShopSkuDict)
        {
            // Takes each SKU's productStoreId, not the dictionary key.
            listOfProductsId[count] = item.Value.productStoreId;
            count++;
        }
        return listOfProductsId;
    }

    //----------------------------------------------------------
    // Retrieves the product by game number id. This function is not efficient.
    // This function will detect if the product is deprecated and will return the proper replacement instead.   
    //----------------------------------------------------------
    public static CashShopSKU getProduct(int gameNumberId)
    {
        if (cashShopSkuDict == null)
        {
            Initialize();
        }
        // Linear scan. Honey, Sakura, Dusk and Royal each appear under two keys with the same game
        // number, so which entry matches first depends on enumeration order.
        foreach (KeyValuePair<String, CashShopSKU> item in cashShopSkuDict)
        {
			if (item.Value.productGameNumberId == gameNumberId) {
				if (item.Value.isDeprecated == false) {
					return item.Value;
				} else {

					//Handling Deprecation
					Debug.Log (" ==== Deprecate GET: " + gameNumberId);
					// Re-enters the string lookup with the replacement id, so the caller gets that
					// SKU, or null if the id is not in the catalogue.
					return getProduct(item.Value.deprecationReplacementProductId);
				}
			}
        }
        // No entry carries this game number.
        return null;
    }


    // Returns a new map only with the skus that apply to the vip upgrade bundle
    public static Dictionary<string, CashShopSKU> getProductUnlockablesForVip()
    {
        if (cashShopSkuDict == null)
        {
            Initialize();
        }
        // A new dictionary on each call, so callers may change its keys without touching the
        // catalogue, though the SKU objects are the same instances.
        Dictionary<string, CashShopSKU> myMap = new Dictionary<string, CashShopSKU>();
        foreach (KeyValuePair<string, CashShopSKU> item in cashShopSkuDict)
        {
            if (item.Value.isUnlockableForVip == true)
            {
                myMap.Add(item.Key, item.Value);
            }
        }
        return myMap;
    }

    // if A product is needed for this product to be eligible for the product
    // for instance here you need to own at least one IAP specific theme to be eligible for the vip product
    public static bool isProductEligibleForVipUpgrade(string productId)
    {
        // Exact, case-sensitive match. The replacements ending in 2, every other id, and null all
        // return false.
        if (productId == "cysavia.theme.honey" ||
            productId == "cysavia.theme.sakura" ||
            productId == "cysavia.theme.dusk" ||
            productId == "cysavia.theme.royal")
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Checks by theme number, so it doesn't matter which SKU delivered the theme. It stops at the
    /// first owned theme.
    /// </summary>
    public static bool isThemeOwnershipEligibleForVipUpgrade()
    {
        PlayerDataManager playerData = PlayerDataManager.Instance;
        if (playerData.isThemeOwned((int)ThemeManager.Theme.Honey) ||
            playerData.isThemeOwned((int)ThemeManager.Theme.Sakura) ||
            playerData.isThemeOwned((int)ThemeManager.Theme.Dusk) ||
            playerData.isThemeOwned((int)ThemeManager.Theme.Royal))
        {
            return true;
        }
        return false;
    }

}
