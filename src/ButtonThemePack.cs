/*
 * Drives one entry in the theme picker: on enable it loads the theme's prefab from Resources, sets
 * its name and styles its call-to-action as selected or, by ownership and category, as Use,
 * padlock, price or Free. A click equips an owned theme, grants theme 1 for free or starts a store
 * purchase for a Premium theme, and a successful purchase hides the ads button and equips the
 * theme. Equipping stores selectedThemeId, saves, swaps the theme, refreshes the picker buttons,
 * broadcasts LoadTheme and reloads the particle pool. Unowned Unlockable themes get a generated
 * overlay with their objective text, and themes 7 and 8 can show a bobbing alert badge.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.Analytics;


public class ButtonThemePack : MonoBehaviour {

    public enum ThemePackCategory { Free, Premium, Unlockable };

	public int themeId;
    public ThemePackCategory category;
    /// <summary>
    /// Cached after the first successful load in OnEnable; it stays null if no
    /// Theme_&lt;themeId&gt; prefab exists, and then the name label is left unchanged.
    /// </summary>
    private GameTheme themeInfo;
	public Image previewImage;
    public Text themeNameLabel;
    public Text ctaLabel;
    public Image ctaIcon;
	public Image ctaButton;
    public Sprite selectedCtaSprite;
    public Sprite defaultCtaSprite;

    /// <summary>
    /// Set by createOverlay and used as the marker that the overlay exists; it compares equal to
    /// null again once its object is destroyed.
    /// </summary>
    private Image overlayImage;
    private Text overlayText;

    // badge
    private GameObject badgeObj;
    /// <summary>
    /// Holds the looping tween created together with the badge.
    /// </summary>
    private Tweener badgeTweener;

	// Use this for initialization
	void Start () {
	
	}

    void OnEnable() {

        // The prefab is loaded at most once per component, and later enables reuse the cached
        // GameTheme.
        if (themeInfo == null) {

            GameObject themeInfoObj = Resources.Load<GameObject>("Prefabs/Themes/Theme_" + themeId);
            if (themeInfoObj != null) {
                themeInfo = themeInfoObj.GetComponent<GameTheme>();
            }
        }

        if (themeInfo != null) {
            themeNameLabel.text = LocalizationManager.Instance.getText("Theme" + themeId);
        }

		// Each enable restyles the button from the stored selection, so only the currently
		// selected theme shows the tick.
		if ((int)PlayerDataManager.Instance.securePlayerData.selectedThemeId == themeId) {
			select();
		} else {
			deselect();
		}

        // An overlay is only added while the theme is not owned, and removed once the theme is
        // owned.
        if (category == ThemePackCategory.Unlockable && !PlayerDataManager.Instance.isThemeOwned(themeId)) {
            createOverlay();
        } else if (overlayImage != null) {
            Destroy(overlayImage.gameObject);
        }
        
        if (themeId == 7) {
            // The flag is written as soon as the badge shows, so showNewAlertBadge runs only on an
            // enable while the flag is still false.
            if (PlayerDataManager.Instance.getMiscMetaDataFlag("themenotif7") == false) {
                showNewAlertBadge();
                PlayerDataManager.Instance.setMiscMetaDataFlag("themenotif7", true);
            }
        } else if (themeId == 8) {
            if (PlayerDataManager.Instance.getMiscMetaDataFlag("themenotif8") == false) {
                showNewAlertBadge();
                PlayerDataManager.Instance.setMiscMetaDataFlag("themenotif8", true);
            }
        }
		
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Builds the overlay under previewImage: a tinted image as wide as the preview and 166 units
    /// tall, with a full-stretch child Text that best-fits between 40 and 60 points in ctaLabel's
    /// font.
    /// </summary>
    void createOverlay() {

        if (overlayImage != null) { // assume overlay already exists
            return;
        }

        GameObject imageObj = new GameObject("overlay");
        imageObj.transform.parent = previewImage.gameObject.transform;
        imageObj.transform.localPosition = Vector3.zero;
        imageObj.transform.localScale = Vector3.one;

		RectTransform rt1 = imageObj.AddComponent(typeof(RectTransform)) as RectTransform;
		rt1.sizeDelta = new Vector2(previewImage.transform.GetComponent<RectTransform>().sizeDelta.x, 166f);

        overlayImage = imageObj.AddComponent(typeof(Image)) as Image;
        overlayImage.sprite = defaultCtaSprite;
        overlayImage.color = new Color(0.39f, 0.45f, 1f, 0.85f);

        GameObject textObj = new GameObject("textOverlay");
        textObj.transform.parent = imageObj.gameObject.transform;
        textObj.transform.localPosition = Vector3.zero;
        textObj.transform.localScale = Vector3.one;

        RectTransform rt2 = textObj.AddComponent(typeof(RectTransform)) as RectTransform;
        rt2.anchorMin = new Vector2(0, 0);
        rt2.anchorMax = new Vector2(1, 1);
        rt2.offsetMin = Vector2.zero;
        rt2.offsetMax = Vector2.zero;

        overlayText = textObj.AddComponent(typeof(Text)) as Text;
        overlayText.font = ctaLabel.font;
        overlayText.fontSize = 60;
        overlayText.resizeTextForBestFit = true;
        overlayText.resizeTextMaxSize = 60;
        overlayText.resizeTextMinSize = 40;
        overlayText.alignment = TextAnchor.MiddleCenter;

        // The key goes to LocalizedText and the text is also filled in directly; only themes 2 and
        // 7 get a key and text, and other ids leave both unset.
        LocalizedText localText = textObj.AddComponent(typeof(LocalizedText)) as LocalizedText;
        localText.label = overlayText;

        if (themeId == 2) {
            localText.key = "ThemeObjectiveT15";
            overlayText.text = LocalizationManager.Instance.getText("ThemeObjectiveT15");
        } else if (themeId == 7) {
            localText.key = "ThemeObjectiveT21";
            overlayText.text = LocalizationManager.Instance.getText("ThemeObjectiveT21");
        }

    }

    void showNewAlertBadge() {
        if (badgeObj == null) { // create it

            // Created once as a child of this button at (140, 172), then tweened to (140, 188)
            // over 0.4 s with -1 loops in Yoyo mode, so it bobs up and down without end.
            badgeObj = DrararioHelper.Instance.createGameObjectPrefab("Prefabs/UI/BadgeAlert_01", gameObject.transform);
            badgeObj.transform.localScale = Vector3.one;
            badgeObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(140f, 172f);
            

            badgeTweener = badgeObj.transform.GetComponent<RectTransform>()
                            .DOAnchorPos(new Vector2(140f, 188f), 0.4f)
                            .SetLoops(-1, LoopType.Yoyo);

        } else {    // reenable it
            // An existing badge is only reactivated, which keeps its running tween.
            badgeObj.SetActive(true);
        }
    }

    /// <summary>
    /// swapTheme runs first, storing and saving the new selectedThemeId before the picker buttons
    /// are refreshed and LoadTheme is broadcast.
    /// </summary>
    void equipTheme() {

        swapTheme(themeId);

        if (ThemePickerPanel.Instance != null) {
            ThemePickerPanel.Instance.refreshPanelButtons();
        }

        // Refresh contents
        GameObject[] contentRoots = GameObject.FindGameObjectsWithTag("Content Root");
        for (int i = 0; i < contentRoots.Length; i++) {
            // Every object under a "Content Root"-tagged root that has a LoadTheme method
            // reapplies the theme; the others are skipped without error.
            contentRoots[i].BroadcastMessage("LoadTheme", SendMessageOptions.DontRequireReceiver);
        }

        if (ThemeParticlePooler.Instance != null) {
            ThemeParticlePooler.Instance.initParticlePool(themeId);
        }

        Analytics.CustomEvent("Theme Equipped", new Dictionary<string, object> {
            { "NewThemeId", "theme_" + themeId }
        });
    }

	// fires when clicked on theme button
	public void OnClick() {

        // The click sound always plays; an unowned Unlockable theme other than 1 matches none of
        // the branches below, so for it the click does nothing else.
        AudioManager.playOneShot(AudioManager.Instance.getAudioBank().uiGenericButton);

        // theme that is the owned
        if (PlayerDataManager.Instance.isThemeOwned(themeId)) {
            // Owned themes are equipped directly, with nothing bought.
            equipTheme();
        } else {
            // classic theme is always free, so pass through as if it was obtained
            if (themeId == 1) {
                // Theme 1 is added and saved, then goes through the shared success path with
                // suppressDialog true, so it is equipped without a purchase message.
                PlayerDataManager.Instance.addThemeToPlayerLibrary(1);
                PlayerDataManager.Instance.savePlayerData();
                onPurchaseComplete(true, string.Empty, true);
            } else if (category == ThemePackCategory.Premium) {
                // Premium theme, make in-app purchase
                CashShopSKU skuData = CashShopProductList.getProduct(themeId);
                // Error 201 is shown when no SKU is listed for themeId, and 202 when the shop is
                // not initialized.
                if (skuData != null) {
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
	}

    /// <summary>
    /// This two-argument form matches the purchase callback, so store purchases always show the
    /// success dialog on success.
    /// </summary>
    void onPurchaseComplete(bool isSuccess, string message) {
        onPurchaseComplete(isSuccess, message, false);
    }

    /// <summary>
    /// On failure nothing happens here, with no dialog and no equip; on success the ads button is
    /// hidden before the theme is equipped.
    /// </summary>
    void onPurchaseComplete(bool isSuccess, string message, bool suppressDialog) {
        if (isSuccess) {
            if (!suppressDialog) {
                DialogManager.Instance.showMessage("Purchase Success!", message);
            }

            // disable ads if purchased
            if (ButtonCloseAds.Instance != null) {
                ButtonCloseAds.Instance.gameObject.SetActive(false);
            }

            equipTheme();
        }
    }

	/// <summary>
	/// The parameter shadows the field of the same name, and every call here passes the field's own
	/// value.
	/// </summary>
	private void swapTheme(int themeId) {
        PlayerDataManager.Instance.securePlayerData.selectedThemeId = themeId;
        PlayerDataManager.Instance.savePlayerData();
        GameTheme.SwapTheme();
    }

	/// <summary>
	/// Shows the tick icon on the selected-sprite button and hides the text label; iconTick is read
	/// from ThemePickerPanel.Instance, so the panel must exist.
	/// </summary>
	public void select() {
        
        ctaIcon.sprite = ThemePickerPanel.Instance.iconTick;

        ctaButton.sprite = selectedCtaSprite;
        ctaButton.color = Color.white;

        ctaIcon.SetNativeSize();
        ctaIcon.gameObject.SetActive(true);
        ctaLabel.gameObject.SetActive(false);

	}

	/// <summary>
	/// Owned themes get a green "Use" label; unowned ones show a padlock (Unlockable), a store
	/// price (Premium) or "Free" (Free), each with its own button tint.
	/// </summary>
	public void deselect() {

        ctaButton.sprite = defaultCtaSprite;

        if (PlayerDataManager.Instance.isThemeOwned(themeId)) {
            ctaLabel.text = LocalizationManager.Instance.getText("LabelUse");
            ctaLabel.color = new Color(0.19f, 0.26f, 0.39f);
            ctaIcon.gameObject.SetActive(false);
            ctaLabel.gameObject.SetActive(true);
            ctaButton.color = new Color(0.55f, 1f, 0.39f);
        } else {
            ctaLabel.color = Color.white;
            if (category == ThemePackCategory.Unlockable) {
                ctaIcon.sprite = ThemePickerPanel.Instance.iconPadlock;
                ctaIcon.SetNativeSize();
                ctaIcon.gameObject.SetActive(true);
                ctaLabel.gameObject.SetActive(false);
                ctaButton.color = new Color(0.39f, 0.45f, 1f);
            } else if (category == ThemePackCategory.Premium) {
                // determine price of product

                CashShopSKU skuData = CashShopProductList.getProduct(themeId);
                if (skuData != null) {
                    string priceToDisplay = null;

                    // Theme 1 shows Free even in the Premium branch, which matches its free grant
                    // in OnClick.
                    if (themeId == 1) {
                        priceToDisplay = LocalizationManager.Instance.getText("LabelFree");

				    } else {
						priceToDisplay = CashShopManagerGooglePlay.Instance.getProductInfoFromIdentifier(skuData.productStoreId, "price");
                    }

                    // A null or empty store price falls back to the error label.
                    if (string.IsNullOrEmpty(priceToDisplay)) {
                        ctaLabel.text = LocalizationManager.Instance.getText("LabelError");
                    } else {
                        ctaLabel.text = priceToDisplay;  
                    }

                } else {
                    ctaLabel.text = LocalizationManager.Instance.getText("LabelError");
                }

                ctaIcon.gameObject.SetActive(false);
                ctaLabel.gameObject.SetActive(true);
                ctaButton.color = new Color(0.6f, 0.39f, 1f);

            } else if (category == ThemePackCategory.Free) {
                ctaLabel.text = LocalizationManager.Instance.getText("LabelFree");
                ctaIcon.gameObject.SetActive(false);
                ctaLabel.gameObject.SetActive(true);
                ctaButton.color = new Color(0.6f, 0.39f, 1f);
            }
        }
	}
}
