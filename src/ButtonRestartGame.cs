/*
 * Restarts the puzzle game from a button, asking for confirmation first unless
 * suppressConfirmationDialog is set; the restart creates and starts a new game, then hides the
 * options panel.
 */
using UnityEngine;

public class ButtonRestartGame : MonoBehaviour {

    public bool suppressConfirmationDialog = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClick() {
        if (suppressConfirmationDialog) {
            restartGame();
        } else {
            DialogManager.Instance.showMessageDualButtons("Restart Game?", LocalizationManager.Instance.getText("DiagRestart"), "NO", "YES", onDialogClose);
        }
    }

    void onDialogClose(int buttonIndex, string buttonStr) {
        // Only index 1 restarts, which is the second of the "NO", "YES" labels passed above.
        if (buttonIndex == 1) {
            restartGame();
        }
    }

    public void restartGame() {
        PuzzleGameManager.Instance.newGame(true, false);
        PuzzleGameManager.Instance.startGame();
        PuzzleGameManager.Instance.optionsPanel.hidePanel();
    }



}
