/*
 * Offers ad removal from the close-ads button and keeps that button just above the current banner
 * ad. A click shows a localized dialog and logs an analytics event; when the dialog closes, the
 * click is passed on to the theme shop button. The static Instance is set in Awake and cleared in
 * OnDestroy, so it is null while no instance is live.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using Heyzap;

public class ButtonCloseAds : MonoBehaviour
{
	public ButtonThemeShop buttonThemeShop;

	// Singleton pattern
	public static ButtonCloseAds Instance
	{
		get { return instance; }
	}
	static ButtonCloseAds instance = null;
	private void Awake()
	{
		instance = this;
	}
	private void OnDestroy()
	{
		instance = null;
	}
	
	private RectTransform rectTransform;
	private RectTransform uiRootRectTransform;
	
	private void OnEnable()
	{
		rectTransform = (RectTransform)transform;
		GameObject uiRoot = GameObject.FindGameObjectWithTag("UI Root");
		uiRootRectTransform = (RectTransform)uiRoot.transform;
	}
	
	// Use this for initialization
	private void Start ()
	{
	}
	
	// Update is called once per frame
	private void Update ()
	{
	
	}
	
	private void FixedUpdate()
	{
	}
	
	public void OnClick()
	{
		DialogManager.Instance.showMessage("Remove Ads!", LocalizationManager.Instance.getText("DiagRemoveAds"), onDialogClose);
		Analytics.CustomEvent("Close Ads Clicked");
	}

	private void onDialogClose()
	{
		buttonThemeShop.OnClick();
	}
	
	public void updatePosition()
	{
		Rect bannerRect = new Rect();
		float heightBottomOffset = 0.0f;
		if (HZBannerAd.GetCurrentBannerDimensions(ref bannerRect))
		{
			Vector2 phoneDimensions = new Vector2(Screen.width, Screen.height);
			// Converts the banner height from screen pixels to UI root units. For example, a
			// 100-pixel banner on a 1920-pixel screen is about 0.052 of the screen, which gives
			// about 66.7 units on a 1280-unit root, applied as a negative anchored y.
			float bannerToScreenRatio = (bannerRect.height / phoneDimensions.y);
			float pushUp = bannerToScreenRatio * uiRootRectTransform.rect.height;
			heightBottomOffset = pushUp;
			Vector2 anchorPos = rectTransform.anchoredPosition;
			rectTransform.anchoredPosition = new Vector2(anchorPos.x, -heightBottomOffset);
		}
		else
		{
		}
	}
}
