// Stand-in for the PlayFab SDK's client API (the game's server): an in-memory store of players answering on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using PlayFab.ClientModels;
using StandIns;

namespace PlayFab
{
    /// <summary>
    /// Holds only the message; the SDK's error also carries an error code and the HTTP status.
    /// </summary>
    public class PlayFabError
    {
        public string ErrorMessage;
    }

    public static class PlayFabClientAPI
    {
        internal sealed class Player
        {
            public string PlayFabId;
            public string FacebookUserId;
            public string FacebookName;
            public Dictionary<string, int> Statistics = new Dictionary<string, int>();
        }

        internal static List<Player> players;
        // Facebook user id -> the Facebook user ids of that player's friends.
        internal static Dictionary<string, HashSet<string>> friends;
        internal static int statisticUpdates;
        private static Player loggedIn;

        static PlayFabClientAPI()
        {
            Clear();
            Host.RegisterReset(Clear);
        }

        private static void Clear()
        {
            players = new List<Player>();
            friends = new Dictionary<string, HashSet<string>>();
            statisticUpdates = 0;
            loggedIn = null;
        }

        public static bool IsClientLoggedIn()
        {
            return loggedIn != null;
        }

        // The token must belong to an account signed in through the Facebook stand-in; the player is created if new (the game always sends CreateAccount).
        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Host.Later(() =>
            {
                AccessToken account = AccessToken.Find(request.AccessToken);
                if (account == null)
                    Fail(errorCallback, "Invalid Facebook access token.");
                else
                {
                    Player player = Find(account.UserId) ?? Add(account.UserId);
                    player.FacebookName = account.Name;
                    loggedIn = player;
                    if (resultCallback != null)
                        resultCallback(new LoginResult { PlayFabId = player.PlayFabId });
                }
            });
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            statisticUpdates++;
            Call(resultCallback, errorCallback, me =>
            {
                foreach (StatisticUpdate update in request.Statistics ?? new List<StatisticUpdate>())
                    me.Statistics[update.StatisticName] = update.Value;
                return new UpdatePlayerStatisticsResult();
            });
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call(resultCallback, errorCallback, me => new GetLeaderboardResult { Leaderboard = Top(me, false, request) });
        }

        public static void GetFriendLeaderboard(GetFriendLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call(resultCallback, errorCallback, me => new GetLeaderboardResult { Leaderboard = Top(me, true, request) });
        }

        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call(resultCallback, errorCallback, me => new GetLeaderboardAroundPlayerResult { Leaderboard = Around(me, false, request) });
        }

        public static void GetFriendLeaderboardAroundPlayer(GetFriendLeaderboardAroundPlayerRequest request, Action<GetFriendLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call(resultCallback, errorCallback, me => new GetFriendLeaderboardAroundPlayerResult { Leaderboard = Around(me, true, request) });
        }

        internal static Player Find(string facebookUserId)
        {
            return players.FirstOrDefault(p => p.FacebookUserId == facebookUserId);
        }

        internal static Player Add(string facebookUserId)
        {
            Player player = new Player { PlayFabId = (players.Count + 1).ToString("X16"), FacebookUserId = facebookUserId };
            players.Add(player);
            return player;
        }

        // Login is checked when the call is made; the answer comes on a later frame.
        private static void Call<T>(Action<T> resultCallback, Action<PlayFabError> errorCallback, Func<Player, T> work)
        {
            Player me = loggedIn;
            Host.Later(() =>
            {
                // Not being logged in comes back through errorCallback on a later frame here; the
                // SDK instead throws a PlayFabException from the call itself.
                if (me == null)
                    Fail(errorCallback, "Must be logged in to call this method.");
                else
                {
                    T result = work(me);
                    if (resultCallback != null)
                        resultCallback(result);
                }
            });
        }

        private static void Fail(Action<PlayFabError> errorCallback, string message)
        {
            if (errorCallback != null)
                errorCallback(new PlayFabError { ErrorMessage = message });
        }

        private static int Count(int? max)
        {
            return Math.Max(0, Math.Min(max ?? 10, 100));
        }

        // Players holding the statistic (the caller always, with 0 when it has none), highest value first.
        private static List<Player> Ranked(Player me, bool friendsOnly, string statistic, bool withMe)
        {
            HashSet<string> mine;
            if (!friends.TryGetValue(me.FacebookUserId, out mine))
                mine = new HashSet<string>();
            return players.Where(p => (p == me && withMe) || (p.Statistics.ContainsKey(statistic) && (!friendsOnly || p == me || mine.Contains(p.FacebookUserId))))
                .OrderByDescending(p => Value(p, statistic)).ToList();
        }

        private static int Value(Player player, string statistic)
        {
            int value;
            return player.Statistics.TryGetValue(statistic, out value) ? value : 0;
        }

        private static List<PlayerLeaderboardEntry> Top(Player me, bool friendsOnly, GetLeaderboardRequest request)
        {
            return Entries(Ranked(me, friendsOnly, request.StatisticName, false), 0, Count(request.MaxResultsCount), request.StatisticName, request.ProfileConstraints);
        }

        // A window of MaxResultsCount entries with the caller in the middle where the ranking allows.
        private static List<PlayerLeaderboardEntry> Around(Player me, bool friendsOnly, GetLeaderboardAroundPlayerRequest request)
        {
            List<Player> ranked = Ranked(me, friendsOnly, request.StatisticName, true);
            int count = Count(request.MaxResultsCount);
            int start = Math.Max(0, Math.Min(ranked.IndexOf(me) - (count - 1) / 2, ranked.Count - count));
            return Entries(ranked, start, count, request.StatisticName, request.ProfileConstraints);
        }

        private static List<PlayerLeaderboardEntry> Entries(List<Player> ranked, int start, int count, string statistic, PlayerProfileViewConstraints constraints)
        {
            List<PlayerLeaderboardEntry> entries = new List<PlayerLeaderboardEntry>();
            for (int i = start; i < Math.Min(ranked.Count, start + count); i++)
            {
                Player p = ranked[i];
                List<LinkedPlatformAccountModel> linked = null;
                if (constraints != null && constraints.ShowLinkedAccounts)
                    linked = new List<LinkedPlatformAccountModel>
                    {
                        new LinkedPlatformAccountModel { Platform = LoginIdentityProvider.Facebook, PlatformUserId = p.FacebookUserId, Username = p.FacebookName }
                    };
                entries.Add(new PlayerLeaderboardEntry
                {
                    PlayFabId = p.PlayFabId, Position = i, StatValue = Value(p, statistic), Profile = new PlayerProfileModel { LinkedAccounts = linked }
                });
            }
            return entries;
        }
    }
}
