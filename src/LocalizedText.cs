/*
 * Fills a legacy UI Text label, a TextMeshPro label, or both with the LocalizationManager string
 * for key each time the component is enabled. The TextMeshPro label also gets the current
 * language's font. With reduceEasternFontSize set, every language except English and German uses a
 * smaller font size.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LocalizedText : MonoBehaviour, ILocalizable {
	
	public string key;
	public Text label;
	public TextMeshProUGUI labelTMP;

    [Tooltip("If checked, the label's font size will be reduced by 25% if an Eastern language if used (i.e. Chinese, Japanese, Korean)")]
    public bool reduceEasternFontSize = false;

    /// <summary>
    /// -1 means no size has been recorded yet. Sizes are taken once, from label if it is set and
    /// otherwise from labelTMP, so repeated reloads never shrink the text twice. For example, 40
    /// gives RoundToInt(30.0) = 30.
    /// </summary>
    int defaultFontSize = -1, easternFontSize = -1;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable() {
		LoadText();
	}

	public void LoadText() {
	
		if(string.IsNullOrEmpty(key)) {
			DrararioHelper.Log("LocalizedText key is NULL.");
			return ;
		}
		
		string val = LocalizationManager.Instance.getText(key);
		if(label != null) {
			label.text = val;

            if(defaultFontSize == -1) {
                defaultFontSize = label.fontSize;
                easternFontSize = Mathf.RoundToInt(label.fontSize * 0.75f);
            }
		}
		
	    if(labelTMP != null) {
			labelTMP.font = LocalizationManager.Instance.tmpFont;
			labelTMP.text = val;

            if(defaultFontSize == -1) {
                defaultFontSize = (int)labelTMP.fontSize;
                easternFontSize = Mathf.RoundToInt(labelTMP.fontSize * 0.75f);
            }
		}

        if(reduceEasternFontSize) {
            // AppLanguages[0] and [5] are English and German.
            if (LocalizationManager.Instance.getLanguage() != LocalizationManager.Instance.AppLanguages[0] && LocalizationManager.Instance.getLanguage() != LocalizationManager.Instance.AppLanguages[5]) {
                if(labelTMP != null)
                    labelTMP.fontSize = easternFontSize;

                if(label != null)
                    label.fontSize = easternFontSize;
            }
            else {
                if(labelTMP != null)
                    labelTMP.fontSize = defaultFontSize;

                if(label != null)
                    label.fontSize = defaultFontSize;
            }
        }
	}
}
