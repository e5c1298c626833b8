// SocialNetworkManager and PuzzleGameManager name PlayFabManager without a using line for its namespace.
global using S1GameBackend.Pf;

using UnityEngine;
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;

namespace S1GameBackend.Pf
{
    /// <summary>
    /// Logs the player in to PlayFab with their Facebook access token, posts the tile value and score
    /// statistics, and reads the friends' leaderboards and friends list for LeaderboardScrollPanel.
    /// </summary>
    public class PlayFabManager : MonoBehaviour
    {
        private const string STAT_TILE_VALUE = "tilevalue";
        private const string STAT_TILE_SCORE = "tilescore";

        private static PlayFabManager instance = null;
        public static PlayFabManager Instance
        {
            get
            {
                // Created on first access if none exists, like SocialNetworkManager.
                if (instance == null)
                {
                    GameObject singletonGameObject = new GameObject();
                    instance = singletonGameObject.AddComponent<PlayFabManager>();
                    singletonGameObject.name = "singleton_playfabmanager";

                    DontDestroyOnLoad(singletonGameObject);
                }

                return instance;
            }
        }

        // Empty until a log-in succeeds.
        public string playerPlayFabId = string.Empty;

        private void Awake()
        {
            instance = this;
        }

        public bool isLoggedIn()
        {
            return !string.IsNullOrEmpty(playerPlayFabId);
        }

        /// <summary>
        /// Logs in (creating the account on first use) with the Facebook access token. The callback gets
        /// success, the error code (Success when logged in) and the error message.
        /// </summary>
        public void loginWithFacebook(string accessToken, string facebookId, string facebookName, Action<bool, PlayFabErrorCode, string> callback)
        {
            LoginWithFacebookRequest request = new LoginWithFacebookRequest();
            request.AccessToken = accessToken;
            request.CreateAccount = true;

            PlayFabClientAPI.LoginWithFacebook(request, delegate(LoginResult result)
            {
                playerPlayFabId = result.PlayFabId;
                DrararioHelper.Log("PlayFab login: " + playerPlayFabId + " (facebook " + facebookId + ", " + facebookName + ")");
                if (callback != null)
                {
                    callback(true, PlayFabErrorCode.Success, string.Empty);
                }
            },
            delegate(PlayFabError error)
            {
                DrararioHelper.Log("PlayFab login failed: " + error.Error + " " + error.ErrorMessage);
                if (callback != null)
                {
                    callback(false, error.Error, error.ErrorMessage);
                }
            });
        }

        /// <summary>
        /// Posts a round's highest tile and score as the statistics LeaderboardScrollPanel reads.
        /// </summary>
        public void submitTileScore(int tileValue, int score)
        {
            UpdatePlayerStatisticsRequest request = new UpdatePlayerStatisticsRequest();
            request.Statistics = new List<StatisticUpdate>();
            request.Statistics.Add(new StatisticUpdate { StatisticName = STAT_TILE_VALUE, Value = tileValue });
            request.Statistics.Add(new StatisticUpdate { StatisticName = STAT_TILE_SCORE, Value = score });

            PlayFabClientAPI.UpdatePlayerStatistics(request, delegate(UpdatePlayerStatisticsResult result)
            {
                DrararioHelper.Log("PlayFab statistics posted: " + STAT_TILE_VALUE + "=" + tileValue + " " + STAT_TILE_SCORE + "=" + score);
            },
            delegate(PlayFabError error)
            {
                DrararioHelper.Log("PlayFab statistics failed: " + error.Error + " " + error.ErrorMessage);
            });
        }

        /// <summary>
        /// The player and their friends ranked by statName; an empty list with the error on failure.
        /// </summary>
        public void getFriendsLeaderboard(string statName, Action<List<PlayerLeaderboardEntry>, PlayFabErrorCode, string> callback)
        {
            GetFriendLeaderboardRequest request = new GetFriendLeaderboardRequest();
            request.StatisticName = statName;
            request.MaxResultsCount = 100;

            PlayFabClientAPI.GetFriendLeaderboard(request, delegate(GetLeaderboardResult result)
            {
                callback(result.Leaderboard, PlayFabErrorCode.Success, string.Empty);
            },
            delegate(PlayFabError error)
            {
                DrararioHelper.Log("PlayFab friends leaderboard failed: " + error.Error + " " + error.ErrorMessage);
                callback(new List<PlayerLeaderboardEntry>(), error.Error, error.ErrorMessage);
            });
        }

        /// <summary>
        /// The player's friends with their Facebook info; an empty list with the error on failure.
        /// </summary>
        public void getFriendsList(Action<List<FriendInfo>, PlayFabErrorCode, string> callback)
        {
            PlayFabClientAPI.GetFriendsList(new GetFriendsListRequest(), delegate(GetFriendsListResult result)
            {
                callback(result.Friends, PlayFabErrorCode.Success, string.Empty);
            },
            delegate(PlayFabError error)
            {
                DrararioHelper.Log("PlayFab friends list failed: " + error.Error + " " + error.ErrorMessage);
                callback(new List<FriendInfo>(), error.Error, error.ErrorMessage);
            });
        }
    }
}
