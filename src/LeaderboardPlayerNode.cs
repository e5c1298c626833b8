/*
 * Plain data holder for one leaderboard player. The leaderboard panel builds it from the stat
 * lists and keys it by pfid, which merges the two stats and later matches friends. uid holds a
 * Facebook id, an empty string or the invite-button marker.
 */
using UnityEngine;

using Prime31;
using PlayFab;
using PlayFab.Json;
using PlayFab.ClientModels;
using PlayFab.ServerModels;
using PlayFab.CloudScriptModels;

using S1GameBackend.Pf;

public class LeaderboardPlayerNode{	
	public string uid;
	public string pfid;
	public string name;
	public int tileValue;
	public int score;
	public string profilePicUrl;
	//------------------------------------------------------
	
	public LeaderboardPlayerNode(string uId, string playFabId, string pName, int pTileValue = 0, int pScore = 0, string pPic = null){ 
		this.uid = uId;
		this.name = pName;
		this.tileValue = pTileValue;
		this.score = pScore;
		this.profilePicUrl = pPic;
		this.pfid = playFabId;
	}
}
