/*
 * Asks the player to confirm signing in or out of Facebook, depending on whether a session is
 * valid. Both dialogs put NO at index 0 and YES at index 1, so each callback acts only on index 1.
 * Signing out also switches the leaderboard panel, when one exists, back to its login button.
 */
using UnityEngine;
using Prime31;

public class ButtonFacebookOptions : MonoBehaviour
{
	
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
        if (FacebookCombo.isSessionValid())
        {
			DialogManager.Instance.showMessageDualButtons("Sign Out", LocalizationManager.Instance.getText("DiagLogout"), "NO", "YES", onLogoutDialogClose);
        }
		else
		{
			DialogManager.Instance.showMessageDualButtons("Sign In", LocalizationManager.Instance.getText("DiagLogin"), "NO", "YES", onLoginDialogClose);
		}
	}
	
	private void onLogoutDialogClose(int buttonIndex, string buttonStr)
	{
		if (buttonIndex == 1)
		{
	   		FacebookCombo.logout();
			// Show the login button and hide the leaderboard.
			if (LeaderboardScrollPanel.Instance != null)
				LeaderboardScrollPanel.Instance.showLoginButtonAndHideLeaderboards();
		}
	}
	
	private void onLoginDialogClose(int buttonIndex, string buttonStr)
	{
		if (buttonIndex == 1)
		{
				FacebookCombo.loginWithReadPermissions(new string[] { "public_profile", "user_friends" });
		}
	}
}
