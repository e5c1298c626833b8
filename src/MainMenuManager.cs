/*
 * Chooses which main-menu logo is visible from the saved language setting and starts game-services
 * sign-in once. Awake reads PlayerDataManager, runs the cloud initialization only while its
 * tempIsOSGameServicesAutoLoginTriggered flag is false, then sets the flag so later menu loads
 * skip it. It then calls LoadText, which the ILocalizable interface also exposes for language
 * changes.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;


public class MainMenuManager : MonoBehaviour, ILocalizable
{
	public RectTransform logoEng;
    public RectTransform logoNonEng;
    public RectTransform logoNonEngSubText;

    private RectTransform logoRectTransform;
	public CanvasGroup uiElementsCanvasGroup;

	private PlayerDataManager pdm;

	private bool immediateGameEntry;
    private bool isNonEngLogoUsed;

	void Awake ()
	{
		pdm = PlayerDataManager.Instance;

		if (!pdm.tempIsOSGameServicesAutoLoginTriggered)
		{
			CloudOnce.Cloud.Initialize(false, true, true);
			pdm.tempIsOSGameServicesAutoLoginTriggered=true;
		}

		// the logo follows the saved language from the start, not only after a language change
		LoadText();
	}
	
	void Update ()
	{
	}

	private void onVipUpgradeProcessClicked()
	{
		CashShopManagerGooglePlay.Instance.creditVipBundle();
	}

	public void LoadText()
	{
		// Languages at indices 0 and 5 of AppLanguages get the English logo; every other language
		// gets the non-English one.
		if (pdm.playerData.settingLanguage == LocalizationManager.Instance.AppLanguages[0] || pdm.playerData.settingLanguage == LocalizationManager.Instance.AppLanguages[5])
		{            
			logoEng.gameObject.SetActive(true);
			logoNonEng.gameObject.SetActive(false);
            logoRectTransform = logoEng;
            isNonEngLogoUsed = false;
        }
        else
        {
            logoEng.gameObject.SetActive(false);
            logoNonEng.gameObject.SetActive(true);
            logoRectTransform = logoNonEng;
            isNonEngLogoUsed = true;
            // Two spaces are appended once; later LoadText calls leave them.
            TextMeshProUGUI subText = logoNonEngSubText.gameObject.GetComponent<TextMeshProUGUI>();
            if (subText.text == null || !subText.text.EndsWith("  ")) subText.text += "  ";
        }
	}
}
