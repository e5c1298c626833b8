using UnityEngine;
using Prime31;

public class ButtonFacebookLogout : MonoBehaviour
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
	   	// The confirmation text appears right away and does not wait for the logout result.
	   	FacebookCombo.logout();
		DialogManager.Instance.showMessage("Logged Out", LocalizationManager.Instance.getText("DiagLogoutSuccess"));
	}
}
