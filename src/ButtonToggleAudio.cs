/*
 * Shows and toggles an audio setting button. On enable it caches the player data and audio
 * managers and sets the sprite from the stored setting. A click flips settingSFX for the SFX and
 * ALL types, plays the button sound, refreshes the sprite and saves the player data.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonToggleAudio : MonoBehaviour {

	public AudioType audioType;
    public Image buttonImage;
    public Sprite imageOn;
    public Sprite imageOff;

    private PlayerDataManager pdm;
    private AudioManager audioManager;

    void OnEnable() {

        pdm = PlayerDataManager.Instance;
        audioManager = AudioManager.Instance;

        refreshButtonImage();


    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClick() {

		if (audioType == AudioType.SFX) {
			toggleSFX();
		} else if (audioType == AudioType.ALL) {
			toggleSFX();
		}

		refreshButtonImage();
		pdm.savePlayerData();
	}

    void toggleSFX() {
        pdm.playerData.settingSFX = !pdm.playerData.settingSFX;
        AudioManager.playOneShot(AudioManager.Instance.getAudioBank().uiGenericButton);
    }

    void refreshButtonImage() {
		if (audioType == AudioType.BGM) {
			if (pdm.playerData.settingBGM) {
				buttonImage.sprite = imageOn;
			} else {
				buttonImage.sprite = imageOff;
			}
		} else if (audioType == AudioType.SFX) {
			if (pdm.playerData.settingSFX) {
				buttonImage.sprite = imageOn;
			} else {
				buttonImage.sprite = imageOff;
			}
        } else if (audioType == AudioType.ALL) {
		    // ALL shows the settingSFX state, the same flag that OnClick flips for it, and only
		    // assigns the sprite when buttonImage is set.
		    if (pdm.playerData.settingSFX) {
			    if(buttonImage != null) {
				    buttonImage.sprite = imageOn;
			    }					
		    } else {
			    if(buttonImage != null) {
				    buttonImage.sprite = imageOff;
			    }
            }
        }
	}
}
