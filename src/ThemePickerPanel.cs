/*
 * Panel that lists the theme packs and marks which one is selected. A scene instance registers
 * itself as Instance in Awake and clears it on destroy, so Instance is null while no panel exists.
 * refreshPanelButtons matches each child theme button against the selected theme id in secure
 * player data and reinitialises the VIP bundle button.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;

public class ThemePickerPanel : MonoBehaviour
{
    public HorizontalScrollSnap scrollSnap;
    public Sprite iconPadlock;
    public Sprite iconTick;
    public ButtonVipBundle vipBundleButton;

    private bool snapInitialized = false;

    private ButtonThemePack[] themePackButtons;
                        
    //Declare a singleton instance variable
    private static ThemePickerPanel instance = null;
    
    //Create the instance property (and new instance if necessary)
    public static ThemePickerPanel Instance
    {
        get 
        {
            return instance; 
        }
    }
    
    //Ensure singletonness
    void Awake () 
    {
        instance = this;
    }
    
    void OnDestroy ()
    {
        instance = null;
    }
    
    void OnEnable()
    {
        // The scroll snap is reset only on the first enable; later re-enables keep the current
        // page.
        if(!snapInitialized)
        {
            scrollSnap.reset();
            snapInitialized = true;
        }
    }
    
    // Use this for initialization
    void Start ()
    {
    }
    
    // Update is called once per frame
    void Update ()
    {
    }

    public ButtonThemePack[] getThemePackButtons()
    {
        // Child buttons are looked up once and cached, so buttons added afterward are not
        // included; with Unity's default, inactive children are skipped.
        if (themePackButtons == null)
        {
            themePackButtons = this.gameObject.GetComponentsInChildren<ButtonThemePack>();
        }
        return themePackButtons;
    }

    public void refreshPanelButtons()
    {
        // Goes through Instance, the registered panel, rather than this object.
        ButtonThemePack[] themeButtons = Instance.getThemePackButtons();

        if (themeButtons != null)
        {
            for (int i = 0; i < themeButtons.Length; i++)
            {
                if (themeButtons[i].themeId != (int)PlayerDataManager.Instance.securePlayerData.selectedThemeId)
                {
                    themeButtons[i].deselect();
                }
                else
                {
                    themeButtons[i].select();
                }
            }
        }

        if (vipBundleButton != null)
        {
            vipBundleButton.init();
        }
    }
}
