using UnityEngine;
using Prime31;

public class ButtonFacebookLogin : MonoBehaviour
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
	   	// Asks only for read permissions: public profile and friend list.
	   	FacebookCombo.loginWithReadPermissions(new string[] { "public_profile", "user_friends" });
	}
}
