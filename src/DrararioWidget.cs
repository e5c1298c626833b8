/*
 * Routes UI button clicks to external pages or an app wall. The social buttons open a fixed URL
 * through Application.OpenURL. The logo and more-apps buttons show a loading panel and start a
 * coroutine. That coroutine checks the shared singleton's isInitialized() every 0.1 seconds; once
 * it reports true, the coroutine shows the app wall, hides the panel and ends.
 */
using UnityEngine;
using System.Collections;
using DrariVo;


public class DrararioWidget : MonoBehaviour{
	public const string URLDrariVo ="http://www.examplestudio.example";
	public const string URLFacebookPage ="https://www.facebook.com/examplestudio";
	public const string URLTwitterFeed ="https://twitter.com/examplestudio";

	public PopupPanel moreAppsLoaderPanel;
	//----------------------------------------
	void Start () {	}
	void Update () {}
	
	public void OnDrariVoLogoClicked(){
		OnMoreAppClicked();
	}
	public void OnMoreAppClicked(){
		// The panel is shown before the coroutine starts, so it stays visible for the whole wait
		// and is hidden only by the coroutine once the app wall is shown.
		moreAppsLoaderPanel.showPanel();
		StartCoroutine( showMojoxAppWall() );	
	}
	public void OnTwitterClicked(){
		Application.OpenURL(URLTwitterFeed);
	}
	public void OnFacebookClicked(){
		Application.OpenURL(URLFacebookPage);
	}

	IEnumerator showMojoxInterstitial(){
		while(true){
			if(Palantir.Instance.isAdReady()){
				Palantir.Instance.showInterstitial();
				moreAppsLoaderPanel.hidePanel();
				yield break;
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
	IEnumerator showMojoxAppWall(){
		while(true){
			if(Palantir.Instance.isInitialized()){
				Palantir.Instance.showAppWall();
				moreAppsLoaderPanel.hidePanel();
				yield break;
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
}
