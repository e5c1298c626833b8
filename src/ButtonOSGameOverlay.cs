using UnityEngine;
using UnityEngine.UI;
using CloudOnce;

public class ButtonOSGameOverlay : MonoBehaviour {

	public enum OverlayType { ACHIEVEMENTS, LEADERBOARDS };
	public OverlayType overlay;

	// Use this for initialization
	void Start () {
	
	}

	void OnDestroy() {
		Cloud.OnSignedInChanged -= OnSignedInChanged;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClick() {
		AudioManager.playOneShot(AudioManager.Instance.getAudioBank().uiGenericButton);
		if (Cloud.IsSignedIn) {
			showUiOverlay();
		}
		else {
			SubscribeEvent();
			Cloud.SignIn();
		}
	}

	private void showUiOverlay() {
		switch(overlay) {
		case OverlayType.ACHIEVEMENTS:
			Cloud.Achievements.ShowOverlay();
			break;
		case OverlayType.LEADERBOARDS:
		string tidString = null;
#if UNITY_ANDROID
		tidString = AppConfig.LEADERBOARD_ID_ANDROID;
#elif UNITY_IOS
		tidString = AppConfig.LEADERBOARD_ID_IOS;
#endif
		Cloud.Leaderboards.ShowOverlay(tidString);
			break;
		}
	}

	private void OnSignedInChanged(bool isSignedIn) {
		Cloud.OnSignedInChanged -= OnSignedInChanged;
		if (isSignedIn) {
			showUiOverlay();
		}
	}

	private void SubscribeEvent() {
		// Make sure we're not sbuscribed to the event multiple times.
		Cloud.OnSignedInChanged -= OnSignedInChanged;
		Cloud.OnSignedInChanged += OnSignedInChanged;
	}

}
