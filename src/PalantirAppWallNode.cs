/*
 * Holds the UI references for one app wall entry, which PalantirAppWall.createEntry fills, and
 * opens its url on click.
 */
using UnityEngine;
using UnityEngine.UI;

public class PalantirAppWallNode : MonoBehaviour {
	public Text appTitle;
	public Text appDesc;
	public RawImage appIcon;
	public Image badgeIcon;
	public RectTransform badgeContainer;
	public string url;

	private void Start () {
	
	}
	private void Update () {
	
	}
	public void OnClick() {
		Application.OpenURL(url);
	}
}
