using UnityEngine;
using UnityEngine.Analytics;


/// <summary>
/// Restores earlier purchases, then refreshes the theme picker so owned themes show as owned.
/// </summary>
public class ButtonRestorePurchases : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClick() {
        CashShopManagerGooglePlay.Instance.restorePurchases(onRestoreComplete);
    }



    void onRestoreComplete(bool isSuccess, string msg) {
        
        // The result is ignored, so the panel is refreshed whether or not the restore succeeded.
        if (ThemePickerPanel.Instance != null) {
            ThemePickerPanel.Instance.refreshPanelButtons();
        }
    }

}
