using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button that is placed on the dialog boxes
/// </summary>
public class DialogButton : MonoBehaviour
{
    public int buttonIndex;
    public DialogBox parent;
    public string buttonText;
    public onDialogButtonClick callback;
    public Text buttonLabel;

    // Use this for initialization
    void Start()
    {
        buttonLabel.text = buttonText;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClick()
    {
        // The click sound plays even when no callback is set.
        AudioManager.playOneShot(AudioManager.Instance.getAudioBank().uiGenericButton);
        if (callback != null)
        {
            // Index and text let one handler serve every button on a dialog.
            callback(buttonIndex, buttonText);
        }
    }
}
