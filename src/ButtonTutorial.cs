/*
 * Offers to replay the tutorial: confirming with button index 1 sets tempIsTutorialGameTriggered
 * in player data and switches to the game scene with a transition.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonTutorial : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClick() {
        DialogManager.Instance.showMessageDualButtons("Tutorial", LocalizationManager.Instance.getText("DiagTutGame"), "NO", "YES", onDialogClosed);
    }

    void onDialogClosed(int buttonIndex, string buttonText) {
        if (buttonIndex == 1) { // OK
            PlayerDataManager.Instance.tempIsTutorialGameTriggered = true;
            MainLoader.Instance.swapSceneWithTransition(AppConfig.MenuScene.GAME);
        }
    }
}
