// Stand-in host part for Facebook and PlayFab: the accounts signed in on the device, the server's players and friends.
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using PlayFab;

namespace StandIns
{
    public static partial class Host
    {
        // Signs a Facebook account in on the device as the current one (the token it holds is what PlayFab is given).
        public static void SignInFacebook(string userId, string name, string token)
        {
            AccessToken account = new AccessToken(userId, name, token);
            AccessToken.accounts[token] = account;
            AccessToken.CurrentAccessToken = account;
        }

        // Revokes a token at Facebook: the device keeps holding it, but the server refuses it from then on.
        public static void RevokeFacebookToken(string token)
        {
            AccessToken.accounts.Remove(token);
        }

        // Every Graph API query the game sent, in order.
        public static IReadOnlyList<string> FacebookQueries
        {
            get { return FB.queries; }
        }

        // The server's friends of a player, by Facebook user id.
        public static void SetPlayFabFriends(string facebookUserId, params string[] friendFacebookUserIds)
        {
            PlayFabClientAPI.friends[facebookUserId] = new HashSet<string>(friendFacebookUserIds);
        }

        // The PlayFabId of the player linked to a Facebook account; null when it has none.
        public static string PlayFabIdOf(string facebookUserId)
        {
            PlayFabClientAPI.Player player = PlayFabClientAPI.Find(facebookUserId);
            return player == null ? null : player.PlayFabId;
        }

        // A player's stored statistic; null when the player or the value is missing.
        public static int? PlayFabStatistic(string facebookUserId, string statisticName)
        {
            PlayFabClientAPI.Player player = PlayFabClientAPI.Find(facebookUserId);
            int value;
            return player != null && player.Statistics.TryGetValue(statisticName, out value) ? value : (int?)null;
        }

        // How many UpdatePlayerStatistics calls the server received.
        public static int PlayFabStatisticUpdateCount
        {
            get { return PlayFabClientAPI.statisticUpdates; }
        }
    }
}
