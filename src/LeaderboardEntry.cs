/*
 * Shows one leaderboard row of texts and a RawImage. A non-empty user id starts a coroutine on
 * this component that downloads a 200 by 200 Facebook profile picture and puts it into the image.
 */
using UnityEngine;
using System;

using UnityEngine.UI;
using Prime31;
using S1GameBackend.Pf;

public class LeaderboardEntry : MonoBehaviour{
	public RawImage image;
	public Text userName;
	public Text score;
	public Text tileValue;
	//------------------------------------------------------

	void Start(){ }
	void Update(){ }
	
	public void setFacebookProfilePic(string userId){
		if(string.IsNullOrEmpty(userId)){return;}
		fetchProfileImageForUserId(userId,delegate(Texture2D rawTex ){
	  		image.texture = rawTex ;
	  	});
	}
	public void fetchProfileImageForUserId( string userId, Action<Texture2D> completionHandler ){
		string pictureUrl = "http://graph.facebook.com/"+userId+"/picture?type=large" + "&height=" + 200 + "&width=" + 200;
		StartCoroutine(Facebook.instance.fetchImageAtUrl(pictureUrl,completionHandler));
	}
}
