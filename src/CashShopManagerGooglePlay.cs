/*
 * Wraps the Prime31 Google Play billing plugin in a lazily made singleton that survives scene
 * loads. init subscribes to the plugin's static events and starts billing; when billing is
 * supported, an inventory query caches each product's store details for price lookups. Purchases
 * and restores are asynchronous: the caller's callback is parked in a field, and the matching
 * event handler credits the products through CashShopProductList and PlayerDataManager, then
 * clears the field and calls it. The same inventory success handler serves both the start-up query
 * and a restore, told apart only by whether a restore callback is waiting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

/// <summary>
/// The shop over Google Play billing: starts billing, keeps the store's product details, buys and
/// restores products, and credits them to the player only once the store reports success.
/// </summary>
public class CashShopManagerGooglePlay : MonoBehaviour
{
    // Google Play licence key of the app, from the Play console.
    private const string GOOGLE_PLAY_PUBLIC_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

    //**********************************************************
    //						MEMBER VARIABLES
    //**********************************************************
    private static CashShopManagerGooglePlay instance = null;
    /// <summary>
    /// First access with no live instance makes a new GameObject for it. AddComponent runs Awake,
    /// which also sets instance, and DontDestroyOnLoad keeps the shop and its pending callbacks
    /// alive across scene changes.
    /// </summary>
    public static CashShopManagerGooglePlay Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject singletonGameObject = new GameObject();
                instance = singletonGameObject.AddComponent<CashShopManagerGooglePlay>();
                singletonGameObject.name = "singleton_cashshopmanager";

                DontDestroyOnLoad(singletonGameObject);
            }

            return instance;
        }
    }

    /// <summary>
    /// Guards the static event subscriptions so a second init does not attach every handler twice,
    /// which would credit each purchase twice.
    /// </summary>
    private bool listenersAdded = false;
    /// <summary>
    /// Set only by the plugin's billing-supported event; restorePurchases refuses to run until it
    /// is true.
    /// </summary>
    private bool billingInitialized = false;
    /// <summary>
    /// Store product id → details from successful inventory queries; empty until one has succeeded.
    /// </summary>
    private Dictionary<string, GoogleSkuInfo> skuInfoDict = new Dictionary<string, GoogleSkuInfo>();

    // Only one purchase and one restore wait for the store at a time.
    private Action<bool, string> purchaseCallback = null;
    private Action<bool, string> restoreCallback = null;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        removeListeners();
    }

    //**********************************************************
    //						PUBLIC METHODS
    //**********************************************************
    //----------------------------------------------------------
    // Starts billing; once the store answers, the inventory is queried for every product's details.
    //----------------------------------------------------------
    public void init()
    {
        if (!listenersAdded)
        {
            GoogleIABManager.billingSupportedEvent += onBillingSupported;
            GoogleIABManager.billingNotSupportedEvent += onBillingNotSupported;
            GoogleIABManager.queryInventorySucceededEvent += onQueryInventorySucceeded;
            GoogleIABManager.queryInventoryFailedEvent += onQueryInventoryFailed;
            GoogleIABManager.purchaseSucceededEvent += onPurchaseSucceeded;
            GoogleIABManager.purchaseFailedEvent += onPurchaseFailed;
            listenersAdded = true;
        }

        // Called after subscribing, so the handlers are attached before the plugin can report
        // back.
        GoogleIAB.init(GOOGLE_PLAY_PUBLIC_KEY);
    }

    public bool isInitialized()
    {
        return billingInitialized;
    }

    //----------------------------------------------------------
    // A detail of the store's product ("price"); empty when the store did not list it.
    //----------------------------------------------------------
    public string getProductInfoFromIdentifier(string productId, string info)
    {
        GoogleSkuInfo skuInfo;
        // Only the "price" detail is served; an unlisted product or any other detail name gives an
        // empty string.
        if (!skuInfoDict.TryGetValue(productId, out skuInfo))
        {
            return string.Empty;
        }
        if (info == "price")
        {
            return skuInfo.price;
        }
        return string.Empty;
    }

    //----------------------------------------------------------
    // Buys the product; the callback gets true and a message once it is credited, else false and
    // the store's reason.
    //----------------------------------------------------------
    public void purchaseProductWithCallback(string productId, Action<bool, string> callback)
    {
        purchaseCallback = callback;
        GoogleIAB.purchaseProduct(productId);
    }

    //----------------------------------------------------------
    // Asks the store for what the player owns and credits each of it.
    //----------------------------------------------------------
    public void restorePurchases(Action<bool, string> callback)
    {
        // Fails at once, without touching restoreCallback, when billing never reported support.
        if (!billingInitialized)
        {
            callback(false, "Store not initialized");
            return;
        }
        restoreCallback = callback;
        // The answer arrives in onQueryInventorySucceeded or onQueryInventoryFailed, which hand it
        // to this callback.
        GoogleIAB.queryInventory(CashShopProductList.getProductIdentifiers());
    }

    //----------------------------------------------------------
    // VIP status, no ads, and every theme the VIP bundle unlocks.
    //----------------------------------------------------------
    public void creditVipBundle()
    {
        PlayerDataManager pdm = PlayerDataManager.Instance;
        pdm.securePlayerData.vipStatus = true;
        pdm.securePlayerData.adsDisabled = true;

        // Only Theme items of the VIP list are added; the save happens once after all of them.
        foreach (KeyValuePair<string, CashShopSKU> item in CashShopProductList.getProductUnlockablesForVip())
        {
            if (item.Value.productType == CashShopItemType.Theme)
            {
                pdm.addThemeToPlayerLibrary(item.Value.productGameNumberId);
            }
        }
        pdm.savePlayerData();
    }

    //**********************************************************
    //						PRIVATE METHODS
    //**********************************************************
    private void removeListeners()
    {
        if (listenersAdded)
        {
            GoogleIABManager.billingSupportedEvent -= onBillingSupported;
            GoogleIABManager.billingNotSupportedEvent -= onBillingNotSupported;
            GoogleIABManager.queryInventorySucceededEvent -= onQueryInventorySucceeded;
            GoogleIABManager.queryInventoryFailedEvent -= onQueryInventoryFailed;
            GoogleIABManager.purchaseSucceededEvent -= onPurchaseSucceeded;
            GoogleIABManager.purchaseFailedEvent -= onPurchaseFailed;
            listenersAdded = false;
        }
    }

    //----------------------------------------------------------
    // Credits a product by its store id; a deprecated product is credited as its replacement.
    // Returns the credited product, or null when the id is not one of the shop's.
    //----------------------------------------------------------
    private CashShopSKU creditProduct(string productId)
    {
        CashShopSKU skuData = CashShopProductList.getProduct(productId);
        if (skuData == null)
        {
            Debug.Log("CashShop: unknown product " + productId);
            return null;
        }
        // The replacement is looked up once, not followed further, and it is what gets credited
        // and returned.
        if (skuData.isDeprecated)
        {
            Debug.Log("CashShop: " + productId + " replaced by " + skuData.deprecationReplacementProductId);
            skuData = CashShopProductList.getProduct(skuData.deprecationReplacementProductId);
        }

        PlayerDataManager pdm = PlayerDataManager.Instance;
        // Both branches save: the VIP path inside creditVipBundle, and a theme here after also
        // turning ads off, so any theme purchase removes ads.
        if (skuData.productType == CashShopItemType.VipBundle)
        {
            creditVipBundle();
        }
        else
        {
            pdm.addThemeToPlayerLibrary(skuData.productGameNumberId);
            pdm.securePlayerData.adsDisabled = true;
            pdm.savePlayerData();
        }
        return skuData;
    }

    private void onBillingSupported()
    {
        billingInitialized = true;
        // Asks for every shop product so skuInfoDict holds prices; with no restore waiting, the
        // success handler only caches them.
        GoogleIAB.queryInventory(CashShopProductList.getProductIdentifiers());
    }

    private void onBillingNotSupported(string error)
    {
        billingInitialized = false;
        Debug.Log("CashShop: billing not supported: " + error);
    }

    private void onQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        // Details are merged by product id, so a later query overwrites but never removes earlier
        // entries.
        for (int i = 0; i < skus.Count; i++)
        {
            skuInfoDict[skus[i].productId] = skus[i];
        }

        if (restoreCallback != null)
        {
            // The field is cleared before crediting and calling, so a callback that starts a new
            // restore is not wiped out afterwards.
            Action<bool, string> callback = restoreCallback;
            restoreCallback = null;

            int restored = 0;
            // Every owned purchase is credited again; ids the shop does not know are skipped and
            // not counted. For example, three owned with one unknown gives "2 purchase(s)
            // restored" and still true.
            for (int i = 0; i < purchases.Count; i++)
            {
                if (creditProduct(purchases[i].productId) != null)
                {
                    restored++;
                }
            }
            callback(true, restored + " purchase(s) restored");
        }
    }

    private void onQueryInventoryFailed(string error)
    {
        Debug.Log("CashShop: inventory query failed: " + error);
        if (restoreCallback != null)
        {
            Action<bool, string> callback = restoreCallback;
            restoreCallback = null;
            callback(false, error);
        }
    }

    private void onPurchaseSucceeded(GooglePurchase purchase)
    {
        // Crediting happens even when purchaseCallback is null, so the player data is updated
        // whether or not anyone is waiting.
        CashShopSKU skuData = creditProduct(purchase.productId);
        if (purchaseCallback != null)
        {
            Action<bool, string> callback = purchaseCallback;
            purchaseCallback = null;
            if (skuData != null)
            {
                callback(true, skuData.productName + " is yours!");
            }
            else
            {
                callback(false, "Unknown product " + purchase.productId);
            }
        }
    }

    private void onPurchaseFailed(string error, int response)
    {
        // The player always sees an error dialog with the store's response code, whether or not a
        // callback is waiting; the callback gets the error text instead.
        DialogManager.Instance.showMessage("Oops!", LocalizationManager.Instance.getText("DiagErrorTry") + " (" + response + ")");
        if (purchaseCallback != null)
        {
            Action<bool, string> callback = purchaseCallback;
            purchaseCallback = null;
            callback(false, error);
        }
    }
}
