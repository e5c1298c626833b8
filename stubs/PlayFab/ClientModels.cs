// Stand-in for PlayFab's ClientModels (PlayFab SDK): the requests and results of the client calls PlayFabManager makes.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class LoginWithFacebookRequest
    {
        public string AccessToken;
        public bool CreateAccount;
    }

    public class LoginResult
    {
        public string PlayFabId;
    }

    public class StatisticUpdate
    {
        public string StatisticName;
        public int Value;
    }

    public class UpdatePlayerStatisticsRequest
    {
        public List<StatisticUpdate> Statistics;
    }

    public class UpdatePlayerStatisticsResult
    {
    }

    public class GetFriendLeaderboardRequest
    {
        public string StatisticName;
        public int MaxResultsCount;
    }

    /// <summary>
    /// The real PlayFab entry also has a Position field giving the rank. This stub has none, so a
    /// caller can only read the rank from the list order.
    /// </summary>
    public class PlayerLeaderboardEntry
    {
        public string PlayFabId;
        public string DisplayName;
        public int StatValue;
    }

    public class GetLeaderboardResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class GetFriendsListRequest
    {
    }

    public class UserFacebookInfo
    {
        public string FacebookId;
    }

    public class FriendInfo
    {
        public string FriendPlayFabId;
        public UserFacebookInfo FacebookInfo;
    }

    public class GetFriendsListResult
    {
        public List<FriendInfo> Friends;
    }
}
