using System.Collections.Generic;
using System.Linq;
using CryptoKing;
using CybeVo;
using CybeVo.Social.PlayFab;
using DoozyUI;
using Facebook.Unity;
using StandIns;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class LeaderboardsTests : HostTest
    {
        /// <summary>
        /// The default configuration's colour, used for any rank without its own entry; rank 5 is
        /// expected to get it.
        /// </summary>
        static readonly Color Blue = new Color(0, 0, 1);
        readonly StringVariable id;
        readonly FloatVariable coins;
        readonly Leaderboards global, friends;
        readonly LeaderboardsAuthentication auth;
        readonly GameObject root;
        readonly List<string> log = new List<string>();

        public LeaderboardsTests()
        {
            // The auth writes the PlayFab id here, and both boards read it because their
            // references are not constant.
            id = Host.Asset<StringVariable>();
            coins = Host.Asset<FloatVariable>();
            // Both boards share this flag. The coin test shows that a successful post makes the
            // next load go online.
            var stale = Host.Asset<BoolVariable>();
            // Each board reads the Coins statistic and shows at most 3 rows.
            Leaderboards Board() => Host.Asset<Leaderboards>("playfabID", new StringReference { UseConstant = false, Variable = id },
                "key", new StringReference { ConstantValue = "Coins" }, "maxLeaderboardItemCount", 3, "leaderboardsUnsync", stale);
            global = Board();
            friends = Board();
            root = Host.Create("Ranking");
            auth = C<LeaderboardsAuthentication>(root, "playfabID", id);
            // The test itself, not the auth, marks both boards authenticated once login succeeds,
            // and it logs the id it got.
            auth.onAuthenticateSuccess.AddListener(() =>
            {
                log.Add("ok " + id.Value);
                global.IsAuthenticated = friends.IsAuthenticated = true;
            });
            auth.onAuthenticateFailed.AddListener(() => log.Add("failed"));
            // The updater watches coins and posts through the global board.
            C<LeaderboardsCoinUpdater>(root, "currency", coins, "leaderboards", global);
        }

        /// <summary>
        /// Creates a child named after the type, with a RectTransform and T, and sets the given
        /// fields; Set returns the component.
        /// </summary>
        static T C<T>(GameObject parent, params object[] f) where T : Component =>
            Host.Set(Host.Create(typeof(T).Name, parent, typeof(RectTransform), typeof(T)).GetComponent<T>(), f);

        static RectTransform Rt(Component c) => (RectTransform)c.transform;

        // The ranking screen: a scroll view 300x500 holding the content, rows 40 high from a prefab, spacing 10.
        RankingContentViewController Screen()
        {
            // Ranks 1 and 2 get red and green; the rank 0 entry is the default for all other
            // ranks.
            RankingDisplayConfiguration Cfg(int rank, Color c) => Host.Asset<RankingDisplayConfiguration>("position", rank, "positionColor", c);
            var row = Host.Prefab("Row", typeof(RectTransform), typeof(RankingContentViewItemController)).GetComponent<RankingContentViewItemController>();
            // Rows are 40 high. With spacing 10, each row's top is 10 + i × 50, that is 10, 60 and
            // 110.
            Rt(row).sizeDelta = new Vector2(300, 40);
            // The query's {0}, {1} and {2} become the Facebook id and the loader's 64 by 32 size,
            // giving "D/picture?width=64&height=32".
            var pic = C<RankingAvatarLoader>(row.gameObject, "avatarCache", Host.Asset<PlayerAvatarCache>(),
                "graphAPIQuery", "{0}/picture?width={1}&height={2}");
            Rt(pic).sizeDelta = new Vector2(64, 32);
            Host.Set(row, "avatarLoader", pic, "positionContainerImage", C<Image>(row.gameObject), "positionText", C<TextMeshProUGUI>(row.gameObject),
                "displayNameText", C<TextMeshProUGUI>(row.gameObject), "coinsText", C<TextMeshProUGUI>(row.gameObject));
            var view = C<RankingScrollViewController>(root);
            // The content keeps this 500 height even though three rows need only 10 + 3 × 50 =
            // 160.
            Rt(view).sizeDelta = new Vector2(300, 500);
            var content = C<RankingContentViewController>(view.gameObject, "itemSpacing", 10f, "rankingContentItemPrefab", row,
                "globalLeaderboards", global, "friendsLeaderboards", friends, "configurationCollection",
                Host.Asset<RankingDisplayConfigurationCollection>("configurations", new[] { Cfg(1, Color.red), Cfg(2, Color.green) },
                    "defaultConfiguration", Cfg(0, Blue)));
            Host.Set(view, "contentController", content);
            Host.Activate(root);
            Host.Frame();
            return content;
        }

        // Each player signs in on Facebook, logs in through the game and earns coins; "me" plays last and stays logged in.
        void Players()
        {
            // The global order by coins is Dan 400, Bob 300, Cat 200, Ann 100, Me 50. So "me"
            // ranks 5th globally and 4th among the friends A, B and C.
            foreach (var (fb, name, score) in new[] { ("A", "Ann", 100), ("B", "Bob", 300), ("C", "Cat", 200), ("D", "Dan", 400), ("me", "Me", 50) })
            {
                Host.SignInFacebook(fb, name, "t" + fb);
                auth.AuthenticateWithFacebook();
                // A frame lets the login finish, so the coins below are posted under this player's
                // id.
                Host.Frame();
                coins.SetValueWithNotification(score);
                // A frame lets the post complete before the next player logs in.
                Host.Frame();
            }
            // Only "me" has friends: Ann, Bob and Cat.
            Host.SetPlayFabFriends("me", "A", "B", "C");
        }

        /// <summary>
        /// The content controller's private rows, null until a board has been shown with data.
        /// </summary>
        static RankingContentViewItemController[] Rows(RankingContentViewController c) => Host.Get<RankingContentViewItemController[]>(c, "items");

        /// <summary>
        /// Position, name and coins separated by spaces; coins use the current culture's currency
        /// format.
        /// </summary>
        static string Text(RankingContentViewItemController r) =>
            string.Join(" ", new[] { "positionText", "displayNameText", "coinsText" }.Select(f => Host.Get<TextMeshProUGUI>(r, f).text));

        /// <summary>
        /// The texture in the avatar loader's image, used to check that avatars load and are
        /// reused.
        /// </summary>
        static Texture Pic(RankingContentViewItemController r) => Host.Get<RawImage>(Host.Get<RankingAvatarLoader>(r, "avatarLoader"), "image").texture;

        [Fact]
        public void FacebookLoginStoresPlayFabIdThenRaisesSuccessAndRefusedTokenRaisesFailed()
        {
            Host.Activate(root);
            Host.SignInFacebook("me", "Me", "expired");
            Host.RevokeFacebookToken("expired");
            auth.AuthenticateWithFacebook();
            Host.Frame();
            Assert.Equal(new[] { "failed" }, log);
            Assert.False(auth.IsLoggedIn);

            Host.SignInFacebook("me", "Me", "tme");
            auth.AuthenticateWithFacebook();
            // Login completes on a later frame, so the player is still logged out right after the
            // call.
            Assert.False(auth.IsLoggedIn);
            Host.Frame();
            Assert.NotNull(Host.PlayFabIdOf("me"));
            Assert.Equal(new[] { "failed", "ok " + Host.PlayFabIdOf("me") }, log);
            Assert.True(auth.IsLoggedIn);
        }

        [Fact]
        public void CoinUpdaterPostsOnceAuthenticatedThenChangesOneRequestAtATimeWithTheLatestValue()
        {
            Host.Activate(root);
            Host.SignInFacebook("me", "Me", "tme");
            coins.SetValueWithNotification(5);
            Host.Frame();
            // Coins changed before login are not posted.
            Assert.Equal(0, Host.PlayFabStatisticUpdateCount);

            auth.AuthenticateWithFacebook();
            Host.Frame();
            // Right after login, the current 5 is posted once; one more frame stores it.
            Assert.Equal(1, Host.PlayFabStatisticUpdateCount);
            Host.Frame();
            Assert.Equal(5, Host.PlayFabStatistic("me", "Coins"));

            coins.SetValueWithNotification(7);
            coins.SetValueWithNotification(8);
            coins.SetValueWithNotification(9);
            // 7 is sent at once, while 8 and 9 wait because a request is pending.
            Assert.Equal(2, Host.PlayFabStatisticUpdateCount);
            Host.Frame();
            Assert.Equal(7, Host.PlayFabStatistic("me", "Coins"));
            // When 7 lands, one request with the latest value, 9, goes out; 8 is never sent.
            Assert.Equal(3, Host.PlayFabStatisticUpdateCount);
            Host.RunFrames(2);
            Assert.Equal(9, Host.PlayFabStatistic("me", "Coins"));
            // 9 is stored after two more frames, with no fourth request.
            Assert.Equal(3, Host.PlayFabStatisticUpdateCount);
        }

        [Fact]
        public void SuccessfulCoinPostMarksCachedBoardStaleSoNextLoadGoesOnline()
        {
            var content = Screen();
            Players();
            content.ShowGlobalLeaderboards(true);
            Host.RunFrames(2);
            // The board is shown once and hidden, then 500 coins are posted for "me".
            content.ShowGlobalLeaderboards(false);
            coins.SetValueWithNotification(500);
            Host.Frame();

            content.ShowGlobalLeaderboards(true);
            // After the post the board is stale, so no cached rows appear at once; a frame brings
            // the online result.
            Assert.Null(Rows(content));
            Host.Frame();
            // Me's 500 now beats Dan's 400.
            Assert.Equal(new[] { $"1 Me {500:C0}", $"2 Dan {400:C0}", $"3 Bob {300:C0}" }, Rows(content).Select(Text));
        }

        [Fact]
        public void ShowLeaderboardsShowsOverlayThenSwapsLoginForBoardAfterLoadingDuration()
        {
            UIElement login = C<UIElement>(root), board = C<UIElement>(root), overlay = C<UIElement>(root);
            var view = C<RankingViewController>(root, "loginElement", login, "leaderboardsElement", board,
                "loadingOverlayElement", overlay, "loadingDuration", 0.5f);
            board.Hide(true);
            overlay.Hide(true);
            Host.Activate(root);
            string shown() => $"{login.isVisible} {board.isVisible} {overlay.isVisible}";

            view.ShowLeaderboards();
            // The overlay shows at once over the still-visible login.
            Assert.Equal("True False True", shown());
            Host.RunFor(0.45f);
            Assert.Equal("True False True", shown());
            Host.RunFor(0.1f);
            // Past the 0.5 s loadingDuration, the board replaces login and the overlay hides.
            Assert.Equal("False True False", shown());
        }

        [Fact]
        public void GlobalBoardLaysOutRowsFromTopWithOwnEntryLastColoursAndAvatarsAndHidingDestroysThem()
        {
            var content = Screen();
            Players();
            content.ShowGlobalLeaderboards(true);
            Host.RunFrames(3);

            var rows = Rows(content);
            // The top two, then the player's own entry at rank 5, within the 3-row limit.
            Assert.Equal(new[] { $"1 Dan {400:C0}", $"2 Bob {300:C0}", $"5 Me {50:C0}" }, rows.Select(Text));
            // The content height stays at the view's 500.
            Assert.Equal(500f, Rt(content).rect.height);
            Assert.All(rows, r => Assert.Same(content.transform, r.transform.parent));
            Assert.Equal(new[] { 10f, 40f, 60f, 40f, 110f, 40f },
                rows.SelectMany(r => new[] { r.RectTransform.GetInset(RectTransform.Edge.Top), r.RectTransform.rect.height }));
            // Each row colours its position image and text alike: rank 1 red, rank 2 green, rank 5
            // the default blue.
            Assert.Equal(new[] { Color.red, Color.red, Color.green, Color.green, Blue, Blue },
                rows.SelectMany(r => new[] { Host.Get<Image>(r, "positionContainerImage").color, Host.Get<TextMeshProUGUI>(r, "positionText").color }));
            // One avatar query per row, in row order.
            Assert.Equal(new[] { "D", "B", "me" }.Select(u => u + "/picture?width=64&height=32"), Host.FacebookQueries);
            Assert.All(rows, r => Assert.Equal(64, Pic(r).width));
            var pics = rows.Select(Pic).ToArray();

            content.ShowGlobalLeaderboards(false);
            Host.Frame();
            // One frame after hiding, every old row has been destroyed.
            Assert.All(rows, r => Assert.True(r == null));

            // The board is fresh, so the rows come back at once from the cache, and the avatars from the avatar cache.
            content.ShowGlobalLeaderboards(true);
            Assert.Equal(pics, Rows(content).Select(Pic));
            // No new Facebook queries are made; the count is still the first three.
            Assert.Equal(3, Host.FacebookQueries.Count);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void FriendsBoardRanksOnlyThePlayersFriendsWithOwnEntryLast()
        {
            var content = Screen();
            Players();
            content.ShowFriendsLeaderboards(true);
            Host.RunFrames(2);
            // Friends give Bob 300 and Cat 200, then Me at rank 4. Ann's 100 is rank 3 and falls
            // outside the 3-row limit.
            Assert.Equal(new[] { $"1 Bob {300:C0}", $"2 Cat {200:C0}", $"4 Me {50:C0}" }, Rows(content).Select(Text));
        }

        [Fact]
        public void FriendsLoadOnTheGlobalBoardGoesOnlineAndReplacesTheShownRows()
        {
            var content = Screen();
            Players();
            content.ShowGlobalLeaderboards(true);
            Host.RunFrames(3);
            global.LoadFriendsLeaderboards();
            Host.RunFrames(2);
            // After the online load, the global screen shows the friends board.
            Assert.Equal(new[] { $"1 Bob {300:C0}", $"2 Cat {200:C0}", $"4 Me {50:C0}" }, Rows(content).Select(Text));
            // There are only three children, so the global rows were removed rather than added to.
            Assert.Equal(3, content.transform.childCount);
        }

        [Fact]
        public void BoardLoadedBeforeLoginShowsNoRows()
        {
            var content = Screen();
            content.ShowGlobalLeaderboards(true);
            Host.RunFrames(2);
            // Without login there is nothing to show: no rows array, no children and no exception.
            Assert.Null(Rows(content));
            Assert.Equal(0, content.transform.childCount);
            Assert.Empty(Host.Exceptions);
        }
    }
}
