/*
 * Builds a paged friends leaderboard. When both logins are reported, getFriendScores fetches a
 * tile-value list and keys players by PlayFab id. It then fetches a score list and merges it into
 * those same entries, sorts them, and lays the rows out three per page under the scroll snap. Only
 * after the rows exist does it request the friends list, which fills in profile pictures for
 * matching rows. The static Instance is set in Awake and cleared in OnDestroy, so callbacks can
 * check that the panel still exists before touching it.
 */
using UnityEngine;

using System.Collections.Generic;
using Prime31;
using UnityEngine.UI;
using System;

using S1GameBackend.Pf;
using PlayFab.ClientModels;
using PlayFab;


public class LeaderboardScrollPanel:MonoBehaviour{
	//singleton instance
	private static LeaderboardScrollPanel instance = null;
	public static LeaderboardScrollPanel Instance {
		get { 	return instance;}
	}	
	
	void Awake(){
		instance = this;
	}
	
	void OnDestroy(){
		instance = null;
	}
//-----------------------------------------------------------------------------
	public HorizontalScrollSnap scrollSnap;
	public ButtonFacebookLogin loginButton;
	public Text messageText;
	public Image messagePanel;
	
	/// <summary>
	/// Players keyed by PlayFab id; replaced with a fresh map on each successful first request.
	/// </summary>
	public Dictionary<string, LeaderboardPlayerNode> leaderboardData;
	/// <summary>
	/// Row components keyed by PlayFab id, used by onGetFriendsListComplete to find where a picture
	/// belongs.
	/// </summary>
	public Dictionary<string, LeaderboardEntry> leaderboardEntryNodesDict;
	public Sprite loadingIcon;
	/// <summary>
	/// At most one spinner exists, because createLoadSpinner does nothing while this is set.
	/// </summary>
	private GameObject loadSpinnerObj;
//-----------------------------------------------------------------------------

	void Start(){
		if(SocialNetworkManager.Instance.isLoggedIn() && PlayFabManager.Instance.isLoggedIn()){
			getFriendScores();
		}else{
			loginButton.gameObject.SetActive(true);
		}
	}
	
	void Update(){}
	
	private void createLoadSpinner(){
		if(loadSpinnerObj==null){
			loadSpinnerObj = new GameObject("LoadSpinner");
			loadSpinnerObj.transform.parent = transform;
			loadSpinnerObj.transform.localScale = Vector3.one;
			// Last sibling draws above the page content, since UI children render in sibling
			// order.
			loadSpinnerObj.transform.SetAsLastSibling();
			
			Image image = loadSpinnerObj.AddComponent<Image>();
			image.sprite = loadingIcon;
			image.SetNativeSize();
			loadSpinnerObj.transform.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
			
			IconSpinner spinner = loadSpinnerObj.AddComponent<IconSpinner>();
			spinner.spinIcon = loadSpinnerObj;
			spinner.duration = 3;
			spinner.isLoop = true;
			// The spinner is set to loop toward a rotation of -360 on z over a duration of 3.
			spinner.to = new Vector3(0,0,-360);
		}
	}
	
	private void destroyLoadSpinner(){
		Destroy(loadSpinnerObj);
		loadSpinnerObj = null;
	}
	public void getFriendScores(){
		loginButton.gameObject.SetActive(false);
		createLoadSpinner();
		//stat names: tileValue tilescore
		PlayFabManager.Instance.getFriendsLeaderboard("tilevalue",delegate(List<PlayerLeaderboardEntry> entryList, PlayFabErrorCode errorCode, string errorMsg){
			if(errorCode == PlayFabErrorCode.Success && LeaderboardScrollPanel.Instance!=null){
				leaderboardData = new Dictionary<string, LeaderboardPlayerNode>();
				for(var i =0;i<entryList.Count;i++){
					string fbId = string.Empty;
					// Only the local player's row gets a Facebook id here, taken from saved player
					// data; other rows start empty and get pictures from the friends list later.
					if(entryList[i].PlayFabId == PlayFabManager.Instance.playerPlayFabId && !string.IsNullOrEmpty(PlayerDataManager.Instance.playerData.facebookID)){ fbId = PlayerDataManager.Instance.playerData.facebookID; }
					
					LeaderboardPlayerNode data = new LeaderboardPlayerNode( fbId ,entryList[i].PlayFabId, entryList[i].DisplayName, entryList[i].StatValue ); 
					leaderboardData.Add(data.pfid,data);
				}
				LeaderboardScrollPanel.Instance.loginButton.gameObject.SetActive(false);
				LeaderboardScrollPanel.Instance.messagePanel.gameObject.SetActive(false);
				
				// The score request is nested so it runs only after the tile-value map exists to
				// merge into.
				PlayFabManager.Instance.getFriendsLeaderboard("tilescore",delegate(List<PlayerLeaderboardEntry> entryList2, PlayFabErrorCode errorCode2, string errorMsg2){
					// The spinner is removed whether or not the second request succeeded.
					destroyLoadSpinner();
					if(errorCode2 == PlayFabErrorCode.Success && LeaderboardScrollPanel.Instance!=null){
						if(leaderboardData!=null){
							for(var i =0;i<entryList2.Count;i++){
								// Only players already in the tile-value list receive a score;
								// players found only in the score list are ignored.
								if(leaderboardData.ContainsKey(entryList2[i].PlayFabId)){
									leaderboardData[entryList2[i].PlayFabId].score = entryList2[i].StatValue;
								}
							}
							
							List<LeaderboardPlayerNode> sortedList = new List<LeaderboardPlayerNode>();
							foreach(KeyValuePair<string, LeaderboardPlayerNode> node in leaderboardData){
								sortedList.Add(node.Value);	
							}
							
							if(sortedList!=null){
								// Sorts descending by tile value, then by score. Example: (64,
								// 500), (64, 900) and (128, 100) end up ordered 128/100, 64/900,
								// 64/500.
								sortedList.Sort(delegate(LeaderboardPlayerNode x, LeaderboardPlayerNode y){
									int compared1 = x.tileValue.CompareTo(y.tileValue);
									if(compared1!=0){ return 0 - compared1; }
									int compared2 = x.score.CompareTo(y.score);
									return 0 - compared2;
								});
							}
							
							LeaderboardScrollPanel.Instance.populateLeaderboard(sortedList);
						}
					
						// Requested only after populateLeaderboard, because the callback looks
						// rows up in leaderboardEntryNodesDict.
						PlayFabManager.Instance.getFriendsList(onGetFriendsListComplete);
					}else if(LeaderboardScrollPanel.Instance!=null){
						loginButton.gameObject.SetActive(false);
						messagePanel.gameObject.SetActive(true);
						messageText.text = "INFO UNAVAILABLE. TRY AGAIN LATER!";
					}
				});
			
			}else{
				destroyLoadSpinner();
				if(LeaderboardScrollPanel.Instance!=null){
					loginButton.gameObject.SetActive(false);
					messagePanel.gameObject.SetActive(true);
					messageText.text = "INFO UNAVAILABLE. TRY AGAIN LATER!";
				}
			}
		});
	}
	private void onGetFriendsListComplete(List<FriendInfo> friendsList, PlayFabErrorCode errorCode, string errorMsg){
		if(errorCode == PlayFabErrorCode.Success && LeaderboardScrollPanel.Instance!=null &&  LeaderboardScrollPanel.Instance.leaderboardEntryNodesDict!=null){
			for(var i=0;i<friendsList.Count;i++){
				// A friend gets a picture only if it has a row and carries Facebook info.
				if(LeaderboardScrollPanel.Instance.leaderboardEntryNodesDict.ContainsKey(friendsList[i].FriendPlayFabId) && friendsList[i].FacebookInfo!=null){
					var node = LeaderboardScrollPanel.Instance.leaderboardEntryNodesDict[friendsList[i].FriendPlayFabId];
					node.setFacebookProfilePic(friendsList[i].FacebookInfo.FacebookId);
				}

			}

		}
	}
	/// <summary>
	/// Appends an invite-button marker to the caller's list, after any sorting, so it is always
	/// last. Even an empty list therefore yields one page. Rows go three per page: for example, 7
	/// players plus the invite make 8 items, and CeilToInt(8/3) gives 3 pages.
	/// </summary>
	public void populateLeaderboard(List<LeaderboardPlayerNode> playerList){
		if(LeaderboardScrollPanel.Instance == null){return;}
		if(playerList==null ){ playerList = new List<LeaderboardPlayerNode>(); }
		playerList.Add(new LeaderboardPlayerNode("invite_button", string.Empty, string.Empty, -1));  //invite button added
		
		int totalPages = Mathf.CeilToInt(playerList.Count/3f);
		bool sizeInit = false;
		RectTransform screenContainerRect = null;
		GameObject pageNode = null;
		
		for(var i=0; i<playerList.Count; i++){
		
			if(i%3==0){
				// Integer division, so items 0-2 go on page 0 and items 3-5 on page 1.
				int pageIndex = Mathf.Abs(i/3);
				pageNode = DrararioHelper.Instance.createGameObjectPrefab("Prefabs/UI/LeaderboardPage",scrollSnap.ScreensContainer );
				pageNode.name ="page_"+pageIndex;
				RectTransform pageNodeRect = (RectTransform) pageNode.transform; 
				if(!sizeInit){
					//adjust scrollsnap screen container size initially once, (in case there can be more than 1 page)
					float wid = pageNodeRect.rect.width * totalPages;
					screenContainerRect = (RectTransform) scrollSnap.ScreensContainer;
					if(screenContainerRect!=null){
						Vector2 s = screenContainerRect.sizeDelta;
						screenContainerRect.sizeDelta = new Vector2(wid, s.y ); }
					sizeInit = true;
				}
				
				Vector2 oldP = screenContainerRect.anchoredPosition;
				// Centers each page in its slot. Example: with pages 600 wide and a container rect
				// starting at -900, pages 0, 1 and 2 sit at x -600, 0 and 600.
				Vector2 pos = new Vector2 (screenContainerRect.rect.xMin + (pageNodeRect.sizeDelta.x * pageIndex) + (pageNodeRect.sizeDelta.x * 0.5f), oldP.y);
				pageNodeRect.anchoredPosition = pos;
			}
			
			bool inviteButton = false;
			
			if(!string.IsNullOrEmpty(playerList[i].uid) && playerList[i].uid=="invite_button"){inviteButton = true;}
			
			if(inviteButton){
				GameObject node = DrararioHelper.Instance.createGameObjectPrefab("Prefabs/UI/ButtonLeaderboardAddFriends",pageNode.transform);
				node.name = "z_invitebutton"; //force this button to be at the end
			}else{
				// add leaderboard entry
				GameObject node = DrararioHelper.Instance.createGameObjectPrefab("Prefabs/UI/LeaderboardEntry",pageNode.transform);
				node.name = "entry_"+i;
				var entry = node.GetComponent<LeaderboardEntry>();
				if(entry!=null){
					
					if(leaderboardEntryNodesDict==null){leaderboardEntryNodesDict = new Dictionary<string, LeaderboardEntry>(); }
					// A repeated PlayFab id destroys the earlier row and keeps the new one, so
					// each id maps to one live row.
					if(!leaderboardEntryNodesDict.ContainsKey(playerList[i].pfid)){
						leaderboardEntryNodesDict.Add(playerList[i].pfid,entry);
					}else{ 
						if(leaderboardEntryNodesDict[playerList[i].pfid]!=null){
							Destroy( leaderboardEntryNodesDict[playerList[i].pfid].gameObject ); 
						}
						leaderboardEntryNodesDict[playerList[i].pfid] = entry;
					}
					
					entry.userName.text = playerList[i].name;
					entry.tileValue.text = playerList[i].tileValue.ToString();
					entry.score.text = playerList[i].score.ToString();
					// Rows with an empty uid return at once and wait for the friends list to
					// supply the picture.
					entry.setFacebookProfilePic(playerList[i].uid);
					
					// Index 0 is the top player after sorting; if the list was empty, index 0 is
					// the invite button and no crown is added.
					if(i==0){
						//add the crown, dude.
						GameObject crown = DrararioHelper.Instance.createGameObjectPrefab("Prefabs/UI/LeaderboardCrown",entry.score.gameObject.transform.parent);
						crown.transform.localScale = Vector3.one;
						crown.transform.localPosition = Vector3.zero;
						crown.gameObject.transform.SetAsFirstSibling();
					}
				}
			}
				
			
		}
		// Hands the page count to the scroll snap, starting on page 1, which also rebuilds the
		// page bullets.
		scrollSnap.reset(  totalPages, 1 );	

	}
	
	public void showLoginButtonAndHideLeaderboards(){
		loginButton.gameObject.SetActive(true);
		messagePanel.gameObject.SetActive(false);
		// GetComponentsInChildren includes the container itself, so it is skipped and only its
		// descendants are destroyed.
		Transform[] transChildren = scrollSnap.ScreensContainer.GetComponentsInChildren<Transform>();
		for(var i=0;i<transChildren.Length;i++){
			if(transChildren[i]!=scrollSnap.ScreensContainer){
				Destroy(transChildren[i].gameObject);
			}
		}
	}
}
