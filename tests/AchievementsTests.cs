using System;
using System.Collections.Generic;
using System.Linq;
using CryptoKing;
using CybeVo;
using DoozyUI;
using GooglePlayGames;
using StandIns;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class AchievementsTests : HostTest
    {
        /// <summary>
        /// Each entry is an event field's name plus the frames since launchFrame, such as
        /// "onShowSignIn@3". Launch clears it, so each launch's list stands alone.
        /// </summary>
        private readonly List<string> log = new List<string>();
        private AchievementsData data;
        private Achievements achievements;
        private BoolVariable tutorial;
        private GameObject root;
        private AchievementsAuthentication auth;
        private RectTransform content;
        private UIElement list, overlay, error;
        /// <summary>
        /// Time.frameCount when the current launch began. Relaunch goes through Launch, so offsets
        /// restart from zero on every launch.
        /// </summary>
        private int launchFrame;

        private void Wire(object target, string field)
        {
            // Looks up the UnityEvent held in the named field and stamps each raise with its frame
            // offset, so the asserted lists check both order and timing.
            Host.Get<UnityEvent>(target, field).AddListener(() => log.Add(field + "@" + (Time.frameCount - launchFrame)));
        }

        private T Child<T>(string name, params object[] fields) where T : Component
        {
            // Creates a child of root carrying a RectTransform and T, sets the given name-value
            // pairs on T and returns it. Set returns the component it was given, which lets these
            // calls nest.
            return Host.Set(Host.Create(name, root, typeof(RectTransform), typeof(T)).GetComponent<T>(), fields);
        }

        private static double P(string id)
        {
            return Host.PlayGamesProgress(id) ?? -1;
        }

        // A launch: the sign-in objects of the main scene, run for 3 s in quarter-second frames.
        private AchievementsAuthentication Launch()
        {
            log.Clear();
            launchFrame = Time.frameCount;
            root = Host.Create("Social");
            // 0.5 s is two of this launch's 0.25 s frames; the first test expects the button's
            // event at offset 3.
            AchievementsAuthentication a = Child<AchievementsAuthentication>("Auth", "showSignInDelay", 0.5f);
            // The startup authenticator sits on the same object. The inner Set gives it a 1 s
            // prompt delay, and the outer one points it at a, the authentication it drives.
            var s = Host.Set(Host.Set(Host.Add<AchievementsStartupAuthenticator>(a.gameObject), "promptDelay", 1f), "authentication", a);
            foreach (string e in new[] { "onShowSignIn", "onAuthenticationSuccess", "onAuthenticationFailed" })
                Wire(a, e);
            Wire(s, "onPromptStarted");
            // All listeners are added before activation, so events raised in the first frames are
            // logged.
            Host.Activate(root);
            // 3 s at 0.25 s per frame is 12 frames, which covers every offset the launch tests
            // expect (up to 10).
            Host.RunFor(3f, 0.25f);
            return a;
        }

        // The next launch: new objects, same PlayerPrefs; the old session has ended.
        private AchievementsAuthentication Relaunch()
        {
            Object.Destroy(root);
            // PlayerPrefs are not reset, so whether this launch signs in without a prompt depends
            // on what the previous launch stored.
            PlayGamesPlatform.Instance.SignOut();
            return Launch();
        }

        private void Scene(params string[] ids)
        {
            // While this is set, the tests expect no report to reach Play Games.
            tutorial = Host.Asset<BoolVariable>();
            // Every item starts synced, so a later isSynced of false marks a report that has not
            // gone through.
            data = Host.Asset<AchievementsData>("items", ids.Select(id => new AchievementsItem { id = id, isSynced = true }).ToArray());
            // data and tutorial are passed by reference, so later changes to either within a test
            // are seen by the achievements asset.
            achievements = Host.Asset<Achievements>("data", data, "tutorialOngoing", tutorial);
            // The achievement named "hidden" is defined hidden.
            foreach (string id in ids)
                Host.DefinePlayGamesAchievement(id, "T" + id, "done " + id, "todo " + id, id == "hidden", new Texture2D(1, 1) { name = "img" + id });
            root = Host.Create("Root");
            auth = Child<AchievementsAuthentication>("Auth", "showSignInDelay", 9f);
        }

        private void Start(bool signIn)
        {
            Host.Activate(root);
            if (signIn)
                auth.SignIn();
            // One frame lets the sign-in complete; the second test likewise runs a frame after
            // SignIn before checking PlayGamesSignedIn.
            Host.Frame();
        }

        private AchievementsReporter Reporter(string id)
        {
            // Every reporter shares the same achievements and data assets, so reports from several
            // reporters land in one store.
            return Child<AchievementsReporter>("Reporter " + id, "achievements", achievements, "data", data, "achievementId", id);
        }

        [Fact]
        public void FirstLaunchPromptsAndSignsInThenTheNextLaunchSignsInByItself()
        {
            Launch();

            // First launch: the button at offset 3, the prompt two frames later, then a successful
            // sign-in at 10.
            Assert.Equal(new[] { "onShowSignIn@3", "onPromptStarted@5", "onAuthenticationSuccess@10" }, log);
            Assert.True(Host.PlayGamesSignedIn);

            Relaunch();

            // Second launch: no button and no prompt, just a sign-in success at offset 4.
            Assert.Equal(new[] { "onAuthenticationSuccess@4" }, log);
            Assert.True(Host.PlayGamesSignedIn);
        }

        [Fact]
        public void FailedSignInAndSignOutLeaveTheNextLaunchOnTheSignInButton()
        {
            // Sign-in attempts fail until this is turned off again.
            Host.SetPlayGamesSignInFails(true);
            Launch();
            Assert.Equal(new[] { "onShowSignIn@3", "onPromptStarted@5", "onAuthenticationFailed@10" }, log);
            Assert.False(Host.PlayGamesSignedIn);

            Host.SetPlayGamesSignInFails(false);
            AchievementsAuthentication a = Relaunch();
            // After a failed prompt, the next launch shows the button but no prompt, even though
            // sign-in would now succeed.
            Assert.Equal(new[] { "onShowSignIn@3" }, log);
            a.SignIn();
            Host.Frame();
            Assert.True(Host.PlayGamesSignedIn);
            // Signing out by hand takes effect at once, with no frame needed.
            a.SignOut();
            Assert.False(Host.PlayGamesSignedIn);

            Relaunch();
            // After a manual sign-out, the next launch stays on the button and does not sign in.
            Assert.Equal(new[] { "onShowSignIn@3" }, log);
            Assert.False(Host.PlayGamesSignedIn);
        }

        [Fact]
        public void ReporterReportsItsAchievementCompleteOnceAndTheSyncerTells()
        {
            Scene("first");
            int syncs = 0;
            Child<AchievementsDataSyncer>("Syncer", "data", data).onTriggerSync.AddListener(() => syncs++);
            AchievementsReporter reporter = Reporter("first");
            Start(true);

            // Two reports, each followed by a frame; the achievement ends at 100 and the item is
            // marked synced.
            reporter.Report();
            Host.Frame();
            reporter.Report();
            Host.Frame();

            Assert.Equal(100, P("first"));
            Assert.True(data["first"].isSynced);
            // The syncer's onTriggerSync is raised twice, matching the two reports.
            Assert.Equal(2, syncs);
        }

        [Fact]
        public void NothingIsReportedForUnknownOrCompleteIdsOrDuringTheTutorial()
        {
            Scene("a", "done");
            // Progress 100 makes this item complete, and its reporter is expected never to reach
            // Play Games.
            data["done"].progress = 100;
            AchievementsReporter unknown = Reporter("x"), done = Reporter("done"), a = Reporter("a");
            Start(true);

            // With the tutorial on, no report goes out and data keeps a at 0.
            tutorial.SetValue(true);
            unknown.Report();
            done.Report();
            a.Report();
            Host.Frame();
            Assert.Equal(-1, P("a"));
            Assert.Equal(-1, P("done"));
            Assert.Equal(0, data["a"].progress);

            // With the tutorial off, only a is reported. x is not in data and done is already
            // complete, and neither may throw.
            tutorial.SetValue(false);
            unknown.Report();
            done.Report();
            a.Report();
            Host.Frame();
            Assert.Equal(100, P("a"));
            Assert.Equal(-1, P("done"));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ClickerEarningsReportThePercentOfTheTarget()
        {
            Scene("clicks");
            FloatVariable earnings = Host.Asset<FloatVariable>();
            var r = Child<AchievementsClickerEarningsReporter>("R", "achievements", achievements,
                "data", data, "achievementId", "clicks", "targetEarnings", new FloatReference { ConstantValue = 1000 }, "clickerEarnings", earnings);
            Start(true);

            // 250 of the 1000 target is 25%. The first report, made during the tutorial, is
            // dropped.
            earnings.SetValue(250);
            tutorial.SetValue(true);
            r.ReportEarnings();
            Host.Frame();
            Assert.Equal(-1, P("clicks"));
            tutorial.SetValue(false);
            r.ReportEarnings();
            Host.Frame();
            Assert.Equal(25, P("clicks"));
            // 1500 would be 150%, reported as 100. The later 500 (50%) leaves it at 100, so the
            // recorded progress does not fall back.
            earnings.SetValue(1500);
            r.ReportEarnings();
            earnings.SetValue(500);
            r.ReportEarnings();
            Host.Frame();
            Assert.Equal(100, P("clicks"));
        }

        [Fact]
        public void TotalEarningsAddEveryClickerChangeAndReportTheTotalsPercent()
        {
            Scene("total");
            FloatVariable clicker = Host.Asset<FloatVariable>(), total = Host.Asset<FloatVariable>();
            Child<AchievementsTotalEarningsReporter>("R", "achievements", achievements, "data", data, "achievementId", "total",
                "targetEarnings", new FloatReference { ConstantValue = 1000 }, "clickerEarnings", clicker, "totalEarnings", total);
            int syncs = 0;
            // The syncer watches the total and counts its sync requests.
            Child<AchievementsTotalEarningsSyncer>("S", "totalEarnings", total).onTriggerSync.AddListener(() => syncs++);
            Start(true);

            tutorial.SetValue(true);
            // Nothing is reported during the tutorial, yet the next assertions show this 100 still
            // went into the total.
            clicker.SetValueWithNotification(100);
            Host.Frame();
            Assert.Equal(-1, P("total"));
            tutorial.SetValue(false);
            // Each notified clicker value is added whole: 100 + 100 = 200, which is 20% of 1000.
            clicker.SetValueWithNotification(100);
            Host.Frame();
            Assert.Equal(200f, total.Value);
            Assert.Equal(20, P("total"), 4);
            // 200 + 900 = 1100, which is 110% of the target and is reported as 100.
            clicker.SetValueWithNotification(900);
            Host.Frame();
            Assert.Equal(1100f, total.Value);
            Assert.Equal(100, P("total"));
            // All three changes asked for a sync, including the one made during the tutorial.
            Assert.Equal(3, syncs);
        }

        [Fact]
        public void ReportWhileSignedOutIsResentByTheNextDescriptionLoadAfterSignIn()
        {
            Scene("a");
            AchievementsReporter r = Reporter("a");
            Start(false);

            // While signed out, the report does not reach Play Games and the item stays unsynced.
            r.Report();
            Host.Frame();
            Assert.Equal(-1, P("a"));
            Assert.False(data["a"].isSynced);

            auth.SignIn();
            Host.Frame();
            // Loading descriptions after sign-in resends the unsynced item; no second Report call
            // is made.
            achievements.LoadAchievementsDescription();
            Host.Frame();
            Assert.Equal(100, P("a"));
            Assert.True(data["a"].isSynced);
        }

        private UIElement Element(string name)
        {
            UIElement element = Child<UIElement>(name);
            // Hidden straight away, so each screen starts invisible and Shown reports only what
            // the test opened.
            element.Hide(true);
            return element;
        }

        private AchievementsViewController ListScene(float height, params string[] ids)
        {
            Scene(ids);
            // Rows are spawned from this 300 by 100 prefab and keep its height, as the /100 ending
            // every expected row shows.
            GameObject row = Host.Prefab("Row", typeof(RectTransform), typeof(AchievementsContentViewItemController));
            row.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 100);
            var item = row.GetComponent<AchievementsContentViewItemController>();
            // With a maximum of 100, a progress of 25 fills 0.75 of the bar. The bar shows what is
            // left: 1 - 25 / 100.
            Host.Set(item, "maxProgress", 100);
            // Each named field of the row gets its own child object holding the given UI
            // component.
            foreach (var part in new[] { Tuple.Create("avatarImage", typeof(RawImage)), Tuple.Create("progressFillImage", typeof(Image)),
                Tuple.Create("displayNameText", typeof(TextMeshProUGUI)), Tuple.Create("descriptionText", typeof(TextMeshProUGUI)) })
                Host.Set(item, part.Item1, Host.Create(part.Item1, row, typeof(RectTransform), part.Item2).GetComponent(part.Item2));

            // The content listens before the view controller.
            list = Element("List");
            overlay = Element("Overlay");
            error = Element("Error");
            AchievementsScrollViewController scroll = Child<AchievementsScrollViewController>("Scroll");
            Host.Add<ScrollRect>(scroll.gameObject);
            // The scroll view's height is the smallest content height. At 300 with rows needing
            // 340, the content is 340; at 500 with one row, it stays 500.
            scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(300, height);
            GameObject contentObject = Host.Create("Content", scroll.gameObject, typeof(RectTransform), typeof(AchievementsContentViewController));
            content = contentObject.GetComponent<RectTransform>();
            // The inner Sets configure the content controller (10 between rows, the row prefab,
            // achievements and data), and the outer one hands it to the scroll view.
            Host.Set(scroll, "contentController", Host.Set(Host.Set(Host.Set(Host.Set(contentObject.GetComponent<AchievementsContentViewController>(),
                "itemSpacing", 10f), "achievementsContentItemPrefab", item), "achievements", achievements), "data", data));
            // The view controller toggles the list, overlay and error elements that Shown reads.
            return Child<AchievementsViewController>("View", "achievementsElement", list, "loadingOverlayElement", overlay,
                "errorElement", error, "achievements", achievements);
        }

        private string Shown()
        {
            // Names the visible elements in a fixed order, each followed by a space except error,
            // e.g. "overlay " or "error".
            return (list.isVisible ? "list " : "") + (overlay.isVisible ? "overlay " : "") + (error.isVisible ? "error" : "");
        }

        private IEnumerable<string> Rows()
        {
            for (int i = 0; i < content.childCount; i++)
            {
                var row = content.GetChild(i).GetComponent<AchievementsContentViewItemController>();
                Func<string, string> text = name => Host.Get<TextMeshProUGUI>(row, name).text;
                // One string per row: title, description, avatar texture name, fill amount, top
                // inset and height. It is formatted invariant so decimals use a dot.
                yield return FormattableString.Invariant($"{text("displayNameText")}/{text("descriptionText")}/{Host.Get<RawImage>(row, "avatarImage").texture.name}/{Host.Get<Image>(row, "progressFillImage").fillAmount}/{row.RectTransform.GetInset(RectTransform.Edge.Top)}/{row.RectTransform.sizeDelta.y}");
            }
        }

        [Fact]
        public void ListSpawnsARowPerVisibleDescriptionSortsAndStacksThemThenShowsAfterASecond()
        {
            // The achievement named hidden is defined hidden and gets no row, leaving three.
            AchievementsViewController view = ListScene(300, "a", "hidden", "b", "c");
            Start(true);
            // a stands at 25, b is reported to completion and c is never reported.
            achievements.ReportProgress("a", 25);
            achievements.ReportProgress("b");
            Host.Frame();

            view.ShowAchievements();
            achievements.LoadAchievementsDescription();
            // Right after opening, only the loading overlay shows.
            Assert.Equal("overlay ", Shown());
            Host.Frame();
            // Three row objects exist one frame after the load.
            Assert.Equal(3, Object.FindObjectsOfType<AchievementsContentViewItemController>().Length);
            Host.Frame();
            // The order b, a, c matches progress 100, 25 and 0 from the top. Tops at 10, 120 and
            // 230 step by 100 + 10.
            Assert.Equal(new[] { "Tb/done b/imgb/0/10/100", "Ta/todo a/imga/0.75/120/100", "Tc/todo c/imgc/1/230/100" }, Rows());
            // 10 + 3 × (100 + 10) = 340, which is taller than the scroll view's 300.
            Assert.Equal(340, content.sizeDelta.y);
            Host.RunFor(0.9f);
            Assert.Equal("overlay ", Shown());
            Host.RunFor(0.15f);
            // The list appears between 0.9 and 1.05 s after opening, and the overlay goes.
            Assert.Equal("list ", Shown());

            // Reopening: the new rows replace the previous load's.
            view.ShowAchievements();
            achievements.LoadAchievementsDescription();
            Host.Frame();
            // Exactly three rows again, not six, so the first load's rows are gone.
            Assert.Equal(new[] { "Tb/done b/imgb/0/10/100", "Ta/todo a/imga/0.75/120/100", "Tc/todo c/imgc/1/230/100" }, Rows());

            achievements.ShowAchievementsUI();
            Assert.Equal(1, Host.ShowAchievementsUICount);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ContentKeepsTheScrollViewsSizeAndSignedOutTheErrorShows()
        {
            AchievementsViewController view = ListScene(500, "a");
            Start(false);

            view.ShowAchievements();
            achievements.LoadAchievementsDescription();
            Host.RunFor(1.1f);
            // While signed out the load fails, and after 1.1 s only the error shows, with no rows.
            Assert.Equal("error", Shown());
            Assert.Equal(0, content.childCount);

            auth.SignIn();
            Host.Frame();
            achievements.LoadAchievementsDescription();
            Host.RunFor(0.1f);
            // After sign-in, the reload fills a single row at top 10, with fill 1 since a has no
            // progress.
            Assert.Equal(new[] { "Ta/todo a/imga/1/10/100" }, Rows());
            // One row needs 10 + 100 + 10 = 120, less than the scroll view's 500, so the content
            // stays 500 high.
            Assert.Equal(500, content.sizeDelta.y);
        }
    }
}
