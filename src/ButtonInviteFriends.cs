/*
 * Opens the native share sheet with a fixed invite message and image, with the popover anchored at
 * the last touch point. When the sheet closes, an analytics event records which leaderboard button
 * launched it. The result argument is not read, so the event fires on every close.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using VoxelBusters.NativePlugins;
using Prime31;

public class ButtonInviteFriends : MonoBehaviour
{
    public Sprite inviteImage;
    public bool isMainLBFooterButton;

	// Use this for initialization
	private void Start ()
	{
	
	}
	
	// Update is called once per frame
	private void Update ()
	{
	
	}
	
	public void OnClick()
	{
		AudioManager.playOneShot(AudioManager.Instance.getAudioBank().uiGenericButton);
		ShareSheet lm_shareSheet = new ShareSheet();
		lm_shareSheet.Text = "Can you get this puzzle to go beyond 14? Join me! #Beyond14"; // String to Share.		
		lm_shareSheet.AttachImage(inviteImage.texture);
		NPBinding.UI.SetPopoverPointAtLastTouchPosition();
		NPBinding.Sharing.ShowView(lm_shareSheet, onSharingViewClosed);
	}
	
	private void onSharingViewClosed(eShareResult _result)
	{
		string where = isMainLBFooterButton ? "Main LB Footer" : "Main LB Entry";
        Analytics.CustomEvent("Share Success", new Dictionary<string, object>
		{
			{ "Location", where }
		});
	}
}
