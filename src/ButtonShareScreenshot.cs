using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;
using Prime31;
using VoxelBusters.NativePlugins;

public class ButtonShareScreenshot : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    void Awake() {
        EtceteraAndroidManager.onRequestPermissionsResultEvent += onPermissionRequestEvent;
    }

    void OnDestroy() {
        EtceteraAndroidManager.onRequestPermissionsResultEvent -= onPermissionRequestEvent;
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void OnClick() {

        #if UNITY_ANDROID
        bool isGranted = EtceteraAndroid.checkSelfPermission("android.permission.WRITE_EXTERNAL_STORAGE");
        if (isGranted) {
            share();
        } else {
            bool shouldShow = EtceteraAndroid.shouldShowRequestPermissionRationale("android.permission.WRITE_EXTERNAL_STORAGE");
            if (shouldShow) {
                EtceteraAndroid.requestPermissions(new string[] { "android.permission.WRITE_EXTERNAL_STORAGE" }, 575757);
            } else {
                DialogManager.Instance.showMessageDualButtons("Permission Required", "You need to allow app access to your external storage to share screenshots.", "No", "Sure", onPermissionReminderClicked);
            }
        }
        #elif UNITY_IOS
        share();
        #endif
    }

    public void share() {

        PuzzleGameManager pgm = PuzzleGameManager.Instance;

        // text
        string shareBody = LocalizationManager.Instance.getText("LabelShareBody");
        shareBody = shareBody.Replace("<score>", "[" + pgm.gameStats.highestTileValue.ToString() + "] " + pgm.gameStats.score.ToString());

        ShareSheet screenshotShare = new ShareSheet();
        screenshotShare.Text = shareBody + " " + DrararioHelper.Instance.getSharingLink();

        // screenshot
        RenderTexture.active = pgm.screenCaptureRenderTex;
        Texture2D _texture = new Texture2D(RenderTexture.active.width, RenderTexture.active.height, TextureFormat.RGB24, false);
        _texture.ReadPixels(new Rect(0, 0, RenderTexture.active.width, RenderTexture.active.height), 0, 0, false);
        _texture.Apply();
        RenderTexture.active = null;

		screenshotShare.AttachImage(_texture);

        // The sheet is done with the texture once it closes.
        NPBinding.Sharing.ShowView(screenshotShare, delegate (eShareResult _result) { Destroy(_texture); onSharingViewClosed(_result); });

    }

    void onSharingViewClosed(eShareResult _result) {
        Analytics.CustomEvent("Share Success", new Dictionary<string, object> {
            { "Location", "Results" }
        });

    }

    private void onPermissionRequestEvent(EtceteraAndroidManager.PermissionsResult result) {
        if (result.requestCode == 575757) {

            Dictionary<string, bool> resultSummary = new Dictionary<string, bool>();
            // list individual result
            for (int i = 0; i < result.permissions.Length; i++) {
                if (!resultSummary.ContainsKey(result.permissions[i])) {
                    resultSummary.Add(result.permissions[i], result.grantResults[i]);
                } else {
                    resultSummary[result.permissions[i]] = result.grantResults[i];
                }
            }

            if (resultSummary.ContainsKey("android.permission.WRITE_EXTERNAL_STORAGE")) {

                if (resultSummary["android.permission.WRITE_EXTERNAL_STORAGE"] == true) {
                    share();
                } else {
                    DialogManager.Instance.showMessage("Sharing Failed", "You need to allow app access to your external storage to share screenshots.\n\nFind it under: System Settings > Apps > Beyond 14 > App Permissions");
                }
            }
        }
    }

    void onPermissionReminderClicked(int buttonIndex, string buttonText) {
        if (buttonIndex == 1) {
            EtceteraAndroid.requestPermissions(new string[] { "android.permission.WRITE_EXTERNAL_STORAGE" }, 575757);
        } else {
            // do nothing
        }

    }

}
