using UnityEngine;

/// <summary>
/// Opens the theme shop popup.
/// </summary>
public class ButtonThemeShop : MonoBehaviour
{
    public PopupPanel themeShopPanel;

    public void OnClick()
    {
        AudioManager.playOneShot(AudioManager.Instance.getAudioBank().uiGenericButton);
        themeShopPanel.showPanel();
    }
}
