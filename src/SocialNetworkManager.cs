/*
 * Connects the Facebook plugin to PlayFab sign-in and Unity Analytics through one persistent
 * component reached by Instance. initListeners hooks the Facebook login events. When a login
 * succeeds, the handler starts a PlayFab login and asks for publish permission if it is missing.
 * It then requests the user's profile: the age range and gender go to Analytics, and the name and
 * id are saved into player data. A successful PlayFab login refreshes friend scores on the
 * leaderboard when that panel exists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using FyberPlugin;
using Prime31;
using PlayFab;
using PlayFab.ClientModels;

public class SocialNetworkManager : MonoBehaviour
{
    /// <summary>
    /// Set either by the getter below or by Awake of any instance, so the last one awakened wins.
    /// </summary>
    private static SocialNetworkManager instance = null;
    public static SocialNetworkManager Instance
    {
        get
        {
            // Lazily builds a host object on first access; AddComponent runs Awake, which also
            // stores the new component here.
            if(instance == null)
            {
                // Create a new instance of SocialNetworkManager if none exist
                GameObject singletonGameObject = new GameObject();
                instance = singletonGameObject.AddComponent<SocialNetworkManager>();
                singletonGameObject.name = "singleton_socialnetworkmanager";

                // Make instance persistent even if we load a new scene
                DontDestroyOnLoad(singletonGameObject);                
            }

            return instance;
        }
    }

    private void Awake()
    {
        // Also registers a component placed in a scene, so Instance returns it instead of creating
        // another.
        instance = this;
    }

	// Use this for initialization
	private void Start ()
    {
    }
	
	// Update is called once per frame
	private void Update ()
    {
	}

    /// <summary>
    /// Must run before a login is attempted, otherwise the success and failure handlers never fire.
    /// Calling it twice subscribes each handler twice.
    /// </summary>
    public void initListeners()
    {
        FacebookManager.sessionOpenedEvent += onFacebookLoginSuccess;
        FacebookManager.loginFailedEvent += onFacebookLoginFail;
    }

    /// <summary>
    /// True only when an access token is present and the plugin also reports the session valid.
    /// </summary>
    public bool isLoggedIn()
    {
        //Did we get an access token?
        if(!string.IsNullOrEmpty(FacebookCombo.getAccessToken()) && FacebookCombo.isSessionValid())
        {
            return true;
        }

        return false;
    }

    public bool isFacebookSessionValid()
    {
        return FacebookCombo.isSessionValid();
    }

    /// <summary>
    /// Linear search of the granted permissions by exact, case-sensitive match; an empty list
    /// yields false. Each entry is cast to string.
    /// </summary>
    public bool isPermissionGiven(string perm)
    {
        List<object> permissions = FacebookCombo.getSessionPermissions();
        bool permissionFound = false;
        for (int i = 0; i < permissions.Count; i++)
        {
            string permission = (string)permissions[i];
            if (permission.Equals(perm))
            {
                permissionFound = true;
                break;
            }
        }
        return permissionFound;
    }

    /// <summary>
    /// Runs when the Facebook session opens. The PlayFab login is sent with the id and name already
    /// stored in player data; the profile request below updates those only later, when its callback
    /// runs.
    /// </summary>
    private void onFacebookLoginSuccess()
    {
        //Login to play fab
        PlayFabManager.Instance.loginWithFacebook(FacebookCombo.getAccessToken(), PlayerDataManager.Instance.playerData.facebookID, PlayerDataManager.Instance.playerData.facebookName, onPlayFabLogin);

        //Check if we have give "publish_actions" permission
        bool hasPublishPermission = isPermissionGiven("publish_actions");

        //important to log in with desired permissions!
        if (!hasPublishPermission)
        {
            //Login with additional permissions
            string[] permissions = new string[] { "publish_actions" };
            // Requested only when isPermissionGiven did not find publish_actions among the granted
            // permissions.
            FacebookCombo.loginWithPublishPermissions(permissions);
        }

        //Get info about current user
        Facebook.instance.graphRequest("me?fields=id,gender,age_range,name", HTTPVerb.GET,delegate(string error, object result)
        {
            if (error != null)
            {
                Debug.LogError(error);
            }
            else
            {
                // Defaults kept when the response lacks a field; a birth year is only sent to
                // Analytics when age_range is present.
                int birthYear = 0;
                string gender = "unknown";
                Dictionary<string, object> data = (Dictionary<string, object>)result;
                if (data.ContainsKey("age_range"))
                {
                    Dictionary<string, object> ageRange = (Dictionary<string, object>)data["age_range"];

                    int ageMin = 0;
                    int ageMax = 0;

                    if (ageRange.ContainsKey("min"))
                    {
                        ageMin = Convert.ToInt32(ageRange["min"]);
                    }
                    if (ageRange.ContainsKey("max"))
                    {
                        ageMax = Convert.ToInt32(ageRange["max"]);
                    }

                    int actualAge = 0;
                    // Midpoint of the range, rounded down: min 21 and max 24 gives 21 + floor(1.5)
                    // = 22. With only min 18 the age is 18; with neither bound, ageMin's 0 is
                    // used.
                    if (ageMin != 0 && ageMax != 0)
                    {
                        actualAge = ageMin + Mathf.FloorToInt((ageMax - ageMin) * 0.5f);
                    }
                    else if (ageMax == 0)
                    {
                        actualAge = ageMin;
                    }
                    else if (ageMin == 0)
                    {
                        actualAge = ageMax;
                    }

                    // The birth year is the current year minus the age, e.g. minus 29. An actualAge of
                    // 0 yields the current year.
                    birthYear = DateTime.UtcNow.Year - actualAge;
                    UnityEngine.Analytics.Analytics.SetUserBirthYear(birthYear);
                }
                if (data.ContainsKey("gender"))
                {
                    // Lowercased so capitalised values still match; anything other than male or
                    // female is reported as Unknown.
                    gender = ((string)data["gender"]).ToLower();
                    if (gender.Equals("male"))
                    {
                        UnityEngine.Analytics.Analytics.SetUserGender(UnityEngine.Analytics.Gender.Male);
                    }
                    else if (gender.Equals("female"))
                    {
                        UnityEngine.Analytics.Analytics.SetUserGender(UnityEngine.Analytics.Gender.Female);
                    }
                    else
                    {
                        UnityEngine.Analytics.Analytics.SetUserGender(UnityEngine.Analytics.Gender.Unknown);
                    }
                }
                if (data.ContainsKey("name"))
                {
                    PlayerDataManager.Instance.playerData.facebookName = (string)data["name"];
                }
                if (data.ContainsKey("id"))
                {
                    PlayerDataManager.Instance.playerData.facebookID = (string)data["id"];
                }
                // Saved even when none of the fields were present in the response.
                PlayerDataManager.Instance.savePlayerData();
            }
        });
    }

    private void onPlayFabLogin(bool isSuccess, PlayFabErrorCode errorCode, string errorMsg)
    {
        // Decides by the error code rather than the isSuccess flag.
        if (errorCode == PlayFabErrorCode.Success)
        {
            //Get friends scores again if we are logged in
            if (LeaderboardScrollPanel.Instance != null)
            {
                // Instance can be null when no leaderboard panel is loaded, in which case no
                // refresh happens.
                LeaderboardScrollPanel.Instance.getFriendScores();
            }
        }     
    }

    private void onFacebookLoginFail(P31Error error)
    {
        DrararioHelper.Log("Facebook Logged in fail: " + error.message);
    }
}
