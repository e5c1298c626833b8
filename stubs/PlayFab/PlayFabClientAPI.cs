// Stand-in for PlayFab's PlayFabClientAPI (PlayFab SDK): the client calls, answered at once by the in-memory
// game server of PlayFabServer.cs.
using System;
using PlayFab.ClientModels;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            answer(PlayFabServer.loginWithFacebook(request), resultCallback, errorCallback);
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            answer(PlayFabServer.updatePlayerStatistics(request), resultCallback, errorCallback);
        }

        public static void GetFriendLeaderboard(GetFriendLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            answer(PlayFabServer.getFriendLeaderboard(request), resultCallback, errorCallback);
        }

        public static void GetFriendsList(GetFriendsListRequest request, Action<GetFriendsListResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            answer(PlayFabServer.getFriendsList(request), resultCallback, errorCallback);
        }

        /// <summary>
        /// Each callback runs here, before the client call returns. The real SDK sends a web
        /// request and calls back only once the service's reply arrives.
        /// </summary>
        private static void answer<T>(PlayFabServer.Answer<T> reply, Action<T> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (reply.error != null)
            {
                if (errorCallback != null)
                {
                    errorCallback(reply.error);
                }
            }
            else if (resultCallback != null)
            {
                resultCallback(reply.result);
            }
        }
    }
}
