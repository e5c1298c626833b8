// Stand-in for the PlayFab game server (PlayFab service): players and their statistics kept in memory while the
// program runs; the player's friends, with their Facebook ids and statistics, read from PlayFab/friends.json
// next to the Stubs assembly. Calls but the log-in are refused without a log-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    internal static class PlayFabServer
    {
        internal class Answer<T>
        {
            public T result;
            public PlayFabError error;
        }

        private class Player
        {
            public string playFabId;
            public string displayName;
            public string facebookId;
            public Dictionary<string, int> statistics = new Dictionary<string, int>();
        }

        // Players by the Facebook access token they log in with.
        private static Dictionary<string, Player> players = new Dictionary<string, Player>();
        private static Player current;

        static PlayFabServer()
        {
            EngineHost.onReset += delegate
            {
                players = new Dictionary<string, Player>();
                current = null;
            };
        }

        private static Answer<T> refuse<T>(PlayFabErrorCode code, string message)
        {
            return new Answer<T> { error = new PlayFabError { Error = code, ErrorMessage = message } };
        }

        private static Answer<T> refusal<T>()
        {
            if (current == null)
            {
                return refuse<T>(PlayFabErrorCode.NotAuthenticated, "not logged in");
            }
            return null;
        }

        internal static Answer<LoginResult> loginWithFacebook(LoginWithFacebookRequest request)
        {
            // Here any non-empty token logs in. The real service checks the token with Facebook. A
            // new token also makes a new player even when CreateAccount is false, because that
            // flag is never read.
            if (string.IsNullOrEmpty(request.AccessToken))
            {
                return refuse<LoginResult>(PlayFabErrorCode.InvalidFacebookToken, "no access token");
            }

            Player player;
            if (!players.TryGetValue(request.AccessToken, out player))
            {
                player = new Player { playFabId = (0xA000000000000000UL + (ulong)players.Count + 1).ToString("X16") };
                players.Add(request.AccessToken, player);
            }
            current = player;
            return new Answer<LoginResult> { result = new LoginResult { PlayFabId = player.playFabId } };
        }

        /// <summary>
        /// The title keeps each statistic's highest value (the statistics are best scores).
        /// </summary>
        internal static Answer<UpdatePlayerStatisticsResult> updatePlayerStatistics(UpdatePlayerStatisticsRequest request)
        {
            Answer<UpdatePlayerStatisticsResult> refused = refusal<UpdatePlayerStatisticsResult>();
            if (refused != null)
            {
                return refused;
            }
            foreach (StatisticUpdate update in request.Statistics)
            {
                int old;
                // Every statistic keeps its highest value here. On the real service, each
                // statistic is combined by the aggregation method set for it in the title's
                // settings.
                if (!current.statistics.TryGetValue(update.StatisticName, out old) || update.Value > old)
                {
                    current.statistics[update.StatisticName] = update.Value;
                }
            }
            return new Answer<UpdatePlayerStatisticsResult> { result = new UpdatePlayerStatisticsResult() };
        }

        /// <summary>
        /// The player and the friends, highest value of the statistic first (0 for who has none).
        /// </summary>
        internal static Answer<GetLeaderboardResult> getFriendLeaderboard(GetFriendLeaderboardRequest request)
        {
            Answer<GetLeaderboardResult> refused = refusal<GetLeaderboardResult>();
            if (refused != null)
            {
                return refused;
            }
            List<Player> everyone = new List<Player> { current };
            everyone.AddRange(loadFriends());

            List<PlayerLeaderboardEntry> board = new List<PlayerLeaderboardEntry>();
            // MaxResultsCount is never read, so the whole list of the player and all friends comes
            // back. The real call returns at most that many entries.
            foreach (Player p in everyone.OrderByDescending(p => statistic(p, request.StatisticName)))
            {
                board.Add(new PlayerLeaderboardEntry { PlayFabId = p.playFabId, DisplayName = p.displayName, StatValue = statistic(p, request.StatisticName) });
            }
            return new Answer<GetLeaderboardResult> { result = new GetLeaderboardResult { Leaderboard = board } };
        }

        internal static Answer<GetFriendsListResult> getFriendsList(GetFriendsListRequest request)
        {
            Answer<GetFriendsListResult> refused = refusal<GetFriendsListResult>();
            if (refused != null)
            {
                return refused;
            }
            List<FriendInfo> friends = new List<FriendInfo>();
            foreach (Player p in loadFriends())
            {
                UserFacebookInfo facebook = null;
                if (!string.IsNullOrEmpty(p.facebookId))
                {
                    facebook = new UserFacebookInfo { FacebookId = p.facebookId };
                }
                friends.Add(new FriendInfo { FriendPlayFabId = p.playFabId, FacebookInfo = facebook });
            }
            return new Answer<GetFriendsListResult> { result = new GetFriendsListResult { Friends = friends } };
        }

        private static int statistic(Player p, string name)
        {
            int value;
            return p.statistics.TryGetValue(name, out value) ? value : 0;
        }

        private static string text(JsonElement e, string name)
        {
            JsonElement v;
            return e.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
        }

        /// <summary>
        /// The friends of friends.json; none when the file is missing.
        /// </summary>
        private static List<Player> loadFriends()
        {
            List<Player> friends = new List<Player>();
            string file = Path.Combine(Path.GetDirectoryName(typeof(PlayFabServer).Assembly.Location), "PlayFab", "friends.json");
            if (!File.Exists(file))
            {
                return friends;
            }
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                foreach (JsonElement f in doc.RootElement.GetProperty("friends").EnumerateArray())
                {
                    Player p = new Player { playFabId = text(f, "playFabId"), displayName = text(f, "displayName"), facebookId = text(f, "facebookId") };
                    JsonElement stats;
                    if (f.TryGetProperty("statistics", out stats))
                    {
                        foreach (JsonProperty s in stats.EnumerateObject())
                        {
                            p.statistics[s.Name] = s.Value.GetInt32();
                        }
                    }
                    friends.Add(p);
                }
            }
            return friends;
        }
    }
}
