/*
 * Shows the current app language on a button label and opens the language picker panel on click.
 * The label refreshes whenever the object is enabled and on each ILocalizable LoadText call.
 * LoadText compares the current language with the first six entries of the manager's language list
 * in order and writes that language's fixed native-script name; any other value leaves the label
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLanguage : MonoBehaviour, ILocalizable
{
	public PopupPanel languagePanel;
	public Text buttonLabel;
	
	private void OnEnable()
	{
		LoadText();
	}
	

	// Use this for initialization
	private void Start ()
	{
	
	}
	
	// Update is called once per frame
	private void Update ()
	{
	
	}
	
	public void OnClick()
	{
		languagePanel.showPanel();
	}
	
    public void LoadText()
    {
        if (buttonLabel != null)
        {
            LocalizationManager LM = LocalizationManager.Instance;
            string currentLanguage = LM.getLanguage();
            if (currentLanguage == LM.AppLanguages[0])
            {
                buttonLabel.text = "ENGLISH";
            }
            else if (currentLanguage == LM.AppLanguages[1])
            {
                buttonLabel.text = "简体中文";
            }
            else if (currentLanguage == LM.AppLanguages[2])
            {
                buttonLabel.text = "繁體中文";
            }
            else if (currentLanguage == LM.AppLanguages[3])
            {
                buttonLabel.text = "한국어";                
            }
            else if (currentLanguage == LM.AppLanguages[4])
            {
                buttonLabel.text = "日本語";
            }
            else if (currentLanguage == LM.AppLanguages[5])
            {
                buttonLabel.text = "Deutsch";
            }
        }        
    }
}
