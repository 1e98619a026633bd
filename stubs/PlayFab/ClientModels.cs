// Stand-in for the PlayFab SDK's request and result models (PlayFab.ClientModels), the members the game uses.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public enum LoginIdentityProvider
    {
        Unknown,
        PlayFab,
        Facebook,
        GooglePlay
    }

    public class LoginWithFacebookRequest
    {
        public string AccessToken;
        public bool? CreateAccount;
    }

    /// <summary>
    /// Carries only the PlayFabId; the SDK's login result also holds the session ticket and other
    /// login data.
    /// </summary>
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

    public class PlayerProfileViewConstraints
    {
        public bool ShowLinkedAccounts;
    }

    /// <summary>
    /// Lacks the StartPosition that the SDK's request has and the service requires.
    /// </summary>
    public class GetLeaderboardRequest
    {
        public string StatisticName;
        public int? MaxResultsCount;
        public PlayerProfileViewConstraints ProfileConstraints;
    }

    public class GetFriendLeaderboardRequest : GetLeaderboardRequest
    {
    }

    public class GetLeaderboardAroundPlayerRequest
    {
        public string StatisticName;
        public int? MaxResultsCount;
        public PlayerProfileViewConstraints ProfileConstraints;
    }

    public class GetFriendLeaderboardAroundPlayerRequest : GetLeaderboardAroundPlayerRequest
    {
    }

    public class GetLeaderboardResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class GetLeaderboardAroundPlayerResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class GetFriendLeaderboardAroundPlayerResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class PlayerLeaderboardEntry
    {
        public string PlayFabId;
        public int Position;
        public int StatValue;
        public PlayerProfileModel Profile;
    }

    public class PlayerProfileModel
    {
        public List<LinkedPlatformAccountModel> LinkedAccounts;
    }

    public class LinkedPlatformAccountModel
    {
        public LoginIdentityProvider? Platform;
        public string PlatformUserId;
        public string Username;
    }
}
