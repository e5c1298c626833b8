/*
 * Switches the app language on click: it stores languageKey in player data and saves it, then
 * passes the language to the localization and DrariVo.Palantir services. It then asks every
 * "Content Root" object to reload its text, closes any enclosing popup and logs an analytics
 * event.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Analytics;


public class ButtonLanguageSelect : MonoBehaviour {
    public string languageKey;


    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {
    
    }


    public void OnClick() {

        AudioManager.playOneShot(AudioManager.Instance.getAudioBank().uiGenericButton);

        PlayerDataManager.Instance.playerData.settingLanguage = languageKey;
        PlayerDataManager.Instance.savePlayerData();

        LocalizationManager.Instance.setLanguage(languageKey);

        DrariVo.Palantir.Instance.setLanguage(DrariVo.PalantirUtil.getPalantirLanguageFromDrararioSetting());

        // Refresh contents
        GameObject[] contentRoots = GameObject.FindGameObjectsWithTag("Content Root");
        for (int i = 0; i < contentRoots.Length; i++) {
            // DontRequireReceiver lets objects that have no LoadText method pass without logging
            // an error.
            contentRoots[i].BroadcastMessage("LoadText", SendMessageOptions.DontRequireReceiver);
        }

        PopupPanel panel = this.gameObject.GetComponentInParent<PopupPanel>();
        if (panel != null) {
            panel.hidePanel();
        }

        Analytics.CustomEvent("Language Select", new Dictionary<string, object> {
            { "Language", languageKey }
        });

    }


}
