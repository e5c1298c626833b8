/*
 * Shows and sells the VIP bundle. On each enable the button shows a tick when
 * securePlayerData.vipStatus is set, and otherwise the store price of the product listed under
 * themeId. Clicks made while not VIP start a store purchase, and a successful purchase redraws the
 * button, refreshes the theme picker and hides the ads button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class ButtonVipBundle : MonoBehaviour {

    public int themeId;
    public Text priceLabel;
    public Image priceTickImage;

    // Use this for initialization
    void Start () {
	
	}

    void OnEnable() {
        init();
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void init() {

        // when in VIP status, always display tick
        if (PlayerDataManager.Instance.securePlayerData.vipStatus) {
            priceLabel.gameObject.SetActive(false);
            priceTickImage.gameObject.SetActive(true);
        } else {
            priceLabel.gameObject.SetActive(true);
            priceTickImage.gameObject.SetActive(false);


            // determine price of product
            CashShopSKU skuData = CashShopProductList.getProduct(themeId);
            // With no SKU the label keeps whatever text it already had, and a null or empty store
            // price shows the error label.
            if (skuData != null) {
                string priceToDisplay = CashShopManagerGooglePlay.Instance.getProductInfoFromIdentifier(skuData.productStoreId, "price");
    	
			    if (string.IsNullOrEmpty(priceToDisplay)) {
	                priceLabel.text = LocalizationManager.Instance.getText("LabelError");
				} else {
	                priceLabel.text = priceToDisplay;
			    }
            }

        }
    }

	// fires when clicked on theme button
	public void OnClick() {

        // disable when already VIP
        if (!PlayerDataManager.Instance.securePlayerData.vipStatus) {

            AudioManager.playOneShot(AudioManager.Instance.getAudioBank().uiGenericButton);

            // product, VIP
            CashShopSKU skuData = CashShopProductList.getProduct(themeId);
                
            if (skuData != null) {
                // Error 202 is shown when the shop is not initialized, and 201 when no SKU is
                // listed for themeId.
                if (CashShopManagerGooglePlay.Instance.isInitialized()) {
                    CashShopManagerGooglePlay.Instance.purchaseProductWithCallback(skuData.productStoreId, onPurchaseComplete);
                } else {
                    DialogManager.Instance.showMessage("Oops!", LocalizationManager.Instance.getText("DiagErrorTry") + " (202)");
                }
            } else {
                DialogManager.Instance.showMessage("Oops!", LocalizationManager.Instance.getText("DiagErrorTry") + " (201)");
            }
        
        }
	}

    /// <summary>
    /// init reads vipStatus again, so the tick appears only if the flag is already set by the time
    /// this callback runs.
    /// </summary>
    void onPurchaseComplete(bool isSuccess, string message) {
        if (isSuccess) {

            init(); // has since been changed to VIP, update display of button

            if (ThemePickerPanel.Instance != null) {
                ThemePickerPanel.Instance.refreshPanelButtons();
            }

            // disable ads if purchased
            if (ButtonCloseAds.Instance != null) {
                ButtonCloseAds.Instance.gameObject.SetActive(false);
            }
        }
        // Player data is saved whether or not the purchase succeeded.
        PlayerDataManager.Instance.savePlayerData();

    }

}
