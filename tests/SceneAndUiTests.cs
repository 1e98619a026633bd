using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using CryptoKing;
using CybeVo;
using CybeVo.PluginHelpers;
using DoozyUI;
using StandIns;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class SceneAndUiTests : HostTest
    {
        /// <summary>
        /// Listener calls in firing order; xUnit builds a new class instance per test, so the list
        /// starts empty each time.
        /// </summary>
        private readonly List<string> log = new List<string>();

        /// <summary>
        /// Creates a child GameObject called name under root with a T component and returns that
        /// component.
        /// </summary>
        private static T Child<T>(GameObject root, string name) where T : Component
        {
            return Host.Create(name, root, typeof(T)).GetComponent<T>();
        }

        /// <summary>
        /// The object name joins name and category with a slash, which keeps same-named elements
        /// apart in the hierarchy; the element fields hold the two parts separately, so tests can
        /// put one name in two categories and check that lookups match both.
        /// </summary>
        private static UIElement El(GameObject root, string name, string category)
        {
            UIElement element = Child<UIElement>(root, name + "/" + category);
            element.elementName = name;
            element.elementCategory = category;
            return element;
        }

        /// <summary>
        /// Finds the UnityEvent stored in the named field and logs that field name each time it
        /// fires.
        /// </summary>
        private void Wire(object component, string field)
        {
            Host.Get<UnityEvent>(component, field).AddListener(() => log.Add(field));
        }

        [Fact]
        public void AdditiveLoadReachesEnabledLoadersThenSwapsElements()
        {
            // One relay asset is shared by both loaders and the adapter, so a single LoadScene
            // call reaches every component listening on it.
            LoadSceneEvent relay = Host.Asset<LoadSceneEvent>();
            GameObject root = Host.Create("Main");
            SceneLoading loader = Host.Set(Child<SceneLoading>(root, "Loader"), "eventRelayer", relay);
            SceneLoading disabled = Host.Set(Child<SceneLoading>(root, "Disabled"), "eventRelayer", relay);
            LoadSceneAdapter adapter = Host.Set(Child<LoadSceneAdapter>(root, "Adapter"), "eventRelayer", relay);
            Host.Set(adapter, "targetScene", "Trade");
            Host.Set(adapter, "targetElementCategory", "Tabs");
            Host.Set(adapter, "targetElementToShow", "TradePanel");
            Host.Set(adapter, "targetElementToHide", "MiningPanel");
            UIElement mining = El(root, "MiningPanel", "Tabs");
            UIElement trade = El(root, "TradePanel", "Tabs");
            UIElement other = El(root, "MiningPanel", "Popups");
            // TradePanel starts hidden so that the swap can show it appearing; the Popups element
            // that shares MiningPanel's name must stay visible, because matching also depends on
            // the category.
            trade.Hide(true);
            Host.Activate(root);
            Host.Frame();
            // This loader is disabled only after the first frame, so it has already started; the
            // single "Trade" entry in LoadedScenes afterwards shows it took no part in the load.
            disabled.enabled = false;

            // Loading is asynchronous: straight after the call the loader reports loading and the
            // old panel is still shown, so the element swap is checked only once loading ends.
            adapter.LoadScene();
            Assert.True(loader.IsLoading);
            Assert.True(mining.isVisible);
            Host.RunUntil(() => !loader.IsLoading, 5f);
            Assert.Equal(new[] { "Trade" }, Host.LoadedScenes);
            Assert.False(mining.isVisible);
            Assert.True(trade.isVisible && other.isVisible);

            // Straight after the unload call both panels are visible and the scene is still
            // listed; the scene disappears only when loading stops.
            adapter.UnloadScene("Trade", "Tabs", "MiningPanel", "TradePanel");
            Assert.True(mining.isVisible && trade.isVisible);
            Assert.Equal(new[] { "Trade" }, Host.LoadedScenes);
            Host.RunUntil(() => !loader.IsLoading, 5f);
            Assert.Empty(Host.LoadedScenes);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void LoadSceneFadesAScreenAcrossASingleLoadAndDropsOthers()
        {
            LoadSceneEvent relay = Host.Asset<LoadSceneEvent>();
            // The loader spawns its own copy of this prefab on load, which is why the test finds
            // the live screen with FindObjectOfType rather than using the prefab.
            GameObject prefab = Host.Prefab("Loading", typeof(CanvasGroup), typeof(LoadingScreenController));
            LoadingScreenController screenPrefab = prefab.GetComponent<LoadingScreenController>();
            Host.Set(screenPrefab, "canvasGroup", prefab.GetComponent<CanvasGroup>());
            // With a 0.5 s fade, 0.25 s of 0.05 s frames puts alpha near the middle; the 0.4 to
            // 0.6 range allows for frame steps.
            Host.Set(screenPrefab, "fadeDuration", 0.5f);
            GameObject boot = Host.Create("Boot", typeof(SceneLoading));
            SceneLoading loader = Host.Set(boot.GetComponent<SceneLoading>(), "eventRelayer", relay);
            Host.Set(loader, "loadingScreenPrefab", screenPrefab);
            Host.Set(loader, "dontDestroyOnLoad", true);
            // Old is created without the flag set on the loader, and the test later expects it to
            // be gone while the screen survives the load.
            GameObject old = Host.Create("Old");
            Host.Activate(old);
            Host.Activate(boot);
            Host.Frame();

            relay.LoadScene("Main");
            LoadingScreenController screen = Object.FindObjectOfType<LoadingScreenController>();
            CanvasGroup group = screen.GetComponent<CanvasGroup>();
            // Alpha starts at 0 and nothing is loaded halfway through the fade-in, so the load
            // waits until the screen is opaque.
            Assert.Equal(0f, group.alpha);
            Host.RunFor(0.25f, 0.05f);
            Assert.InRange(group.alpha, 0.4f, 0.6f);
            Assert.Empty(Host.LoadedScenes);

            // A second request made during a load is dropped: there is still one screen, and in
            // the end only Main is loaded.
            relay.LoadScene("Other");
            Assert.Single(Object.FindObjectsOfType<LoadingScreenController>());
            Assert.True(Host.RunUntil(() => Host.LoadedScenes.Count > 0, 2f, 0.05f));
            // When the scene arrives, alpha is 1 and the fade-out begins; IsLoading stays true
            // until the fade ends and the screen is destroyed.
            Assert.True(old == null && screen != null);
            Assert.Equal(1f, group.alpha);
            Host.RunFor(0.25f, 0.05f);
            Assert.InRange(group.alpha, 0.4f, 0.6f);
            Assert.True(loader.IsLoading);

            Assert.True(Host.RunUntil(() => !loader.IsLoading, 2f, 0.05f));
            Assert.True(screen == null);
            Assert.Equal(new[] { "Main" }, Host.LoadedScenes);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ShowHideByCategoryAndNameAndCanvasTakesMainCamera()
        {
            GameObject root = Host.Create("Ui");
            UIElementShowHide helper = Child<UIElementShowHide>(root, "Helper");
            Host.Set(helper, "categoryName", "Popups");
            Host.Set(helper, "elementName", "Shop");
            UIElement shop = El(root, "Shop", "Popups");
            // This element shares the name in another category and must keep its visibility
            // through both calls.
            UIElement other = El(root, "Shop", "Tabs");
            Camera camera = Child<Camera>(root, "Camera");
            // The MainCamera tag lets Camera.main find this camera, and the canvas is expected to
            // take it as worldCamera on activation.
            camera.gameObject.tag = "MainCamera";
            Host.Activate(root);

            helper.HideElement();
            Assert.False(shop.isVisible);
            Assert.True(other.isVisible);
            helper.ShowElement();
            Assert.True(shop.isVisible);

            GameObject canvas = Host.Create("Canvas", typeof(Canvas), typeof(AdditiveCanvasCameraSetter));
            Host.Set(canvas.GetComponent<AdditiveCanvasCameraSetter>(), "myCanvas", canvas.GetComponent<Canvas>());
            Host.Activate(canvas);
            Assert.Same(camera, canvas.GetComponent<Canvas>().worldCamera);
        }

        /// <summary>
        /// Builds the expected 12-hour text; (Hour + 11) % 12 + 1 maps 0 to 12, 12 to 12 and 13 to
        /// 1, so 00:05 gives "12:05 AM" and 13:07 gives "01:07 PM".
        /// </summary>
        private static string Clock(DateTime t)
        {
            return string.Format("{0:00}:{1:00} {2}", (t.Hour + 11) % 12 + 1, t.Minute, t.Hour < 12 ? "AM" : "PM");
        }

        [Fact]
        public void ClockShows12HourNowUpdatesOnTheMinuteBlinksAndStopsWhilePaused()
        {
            // The invariant culture keeps formatting fixed while the test runs, and the finally
            // block restores the caller's culture.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                GameObject root = Host.Create("Clock", typeof(ClockDisplay));
                ClockDisplay clock = root.GetComponent<ClockDisplay>();
                // Makes a text child named after the field, stores it in that field on the clock
                // and reads it back, so each variable is the exact text the clock writes.
                Func<string, TextMeshProUGUI> text = f => Host.Get<TextMeshProUGUI>(
                    Host.Set(clock, f, Child<TextMeshProUGUI>(root, f)), f);
                TextMeshProUGUI hour = text("hourText"), minute = text("minuteText"), sym = text("symText");
                GameObject indicator = Host.Create("Indicator", root);
                Host.Set(clock, "indicatorGO", indicator);
                Host.Set(clock, "flickerTime", 0.5f);
                Func<string> shown = () => hour.text + ":" + minute.text + " " + sym.text;

                // Moves the start to early in a second, so the before and after readings, and the
                // minute timing worked out from after.Second, stay within the margins the asserts
                // allow.
                if (DateTime.Now.Millisecond > 500)
                    Thread.Sleep(1010 - DateTime.Now.Millisecond);
                DateTime before = DateTime.Now;
                Host.Activate(root);
                // Unity sends a resume once at start-up.
                Host.ApplicationPause(false);
                DateTime after = DateTime.Now;
                // The display must match a reading taken either before or after activation, in
                // case the minute turns between them.
                Assert.Contains(shown(), new[] { Clock(before), Clock(after) });

                minute.SetText("--");
                // Runs simulated time to 0.25 s before the next whole minute; for example,
                // after.Second = 20 runs 39.75 s. The placeholder surviving shows the clock does
                // not rewrite every frame, and the following 0.25 s frame crosses the minute and
                // refreshes it.
                Host.RunFor(60 - after.Second - 0.25f, 0.25f);
                Assert.Equal("--", minute.text);
                before = DateTime.Now;
                Host.Frame(0.25f);
                Assert.Contains(shown(), new[] { Clock(before), Clock(DateTime.Now) });

                // With flickerTime 0.5, each 0.5 s of frames flips the indicator once, whatever
                // state it started in.
                bool lit = indicator.activeSelf;
                Host.RunFor(0.5f, 0.25f);
                Assert.Equal(!lit, indicator.activeSelf);
                Host.RunFor(0.5f, 0.25f);
                Assert.Equal(lit, indicator.activeSelf);

                // While disabled, neither the blink nor the minute refresh runs, even over a full
                // minute; re-enabling writes the time at once.
                clock.enabled = false;
                minute.SetText("--");
                Host.RunFor(60.5f, 0.25f);
                Assert.Equal(lit, indicator.activeSelf);
                Assert.Equal("--", minute.text);
                clock.enabled = true;
                Assert.NotEqual("--", minute.text);

                // Paused, the display stops; a resume shows the time at once.
                Host.ApplicationPause(true);
                minute.SetText("--");
                Host.RunFor(60.5f, 0.25f);
                Assert.Equal("--", minute.text);
                before = DateTime.Now;
                Host.ApplicationPause(false);
                Assert.Contains(shown(), new[] { Clock(before), Clock(DateTime.Now) });
                Assert.Empty(Host.Exceptions);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ConnectivityReportsReachabilityOnStartWhenAutoAndOnCheck()
        {
            // Reachability is set before activation; only the auto manager reports, and only after
            // the first frame, not at activation.
            Host.SetReachability(NetworkReachability.NotReachable);
            GameObject root = Host.Create("Net");
            ConnectivityManager auto = Child<ConnectivityManager>(root, "Auto");
            ConnectivityManager manual = Host.Set(Child<ConnectivityManager>(root, "Manual"), "autoCheckOnStart", false);
            foreach (ConnectivityManager m in new[] { auto, manual })
            {
                // Each loop pass has its own m, so every listener logs the name of its own
                // manager.
                m.onConnectivityAvailable.AddListener(() => log.Add(m.name + " on"));
                m.onConnectivityUnavailable.AddListener(() => log.Add(m.name + " off"));
            }
            Host.Activate(root);
            Assert.Empty(log);
            Host.Frame();
            Assert.Equal(new[] { "Auto off" }, log);

            // Carrier data counts as reachable, and CheckConnectivity reports at once, without
            // waiting for a frame.
            Host.SetReachability(NetworkReachability.ReachableViaCarrierDataNetwork);
            manual.CheckConnectivity();
            Assert.Equal(new[] { "Auto off", "Manual on" }, log);
        }

        [Fact]
        public void AppsFlyerGetsKeyAppIdListenersAndInitOnStart()
        {
            // The identifier set here is expected back as the app id.
            Host.SetIdentifier("com.cybevo.cryptoking");
            GameObject go = Host.Create("AppsFlyer", typeof(AppsFlyerInit));
            Host.Set(go.GetComponent<AppsFlyerInit>(), "appsFlyerID", new StringReference { ConstantValue = "dev-key" });
            Host.Activate(go);
            // Activation alone initialises nothing; set-up happens in the first frame.
            Assert.Equal(0, AppsFlyer.InitCount);
            Host.Frame();

            const string callbacks = "AppsFlyerTrackerCallbacks";
            Assert.Equal("dev-key", AppsFlyer.DevKey);
            Assert.Equal("com.cybevo.cryptoking", AppsFlyer.AppId);
            Assert.Equal(new AppsFlyer.Listener(callbacks, "onInAppBillingSuccess", "onInAppBillingFailure"), AppsFlyer.ValidateInAppListener);
            Assert.Equal(new AppsFlyer.Listener(callbacks, "didReceiveConversionData", "didReceiveConversionDataWithError"), AppsFlyer.ConversionDataListener);
            Assert.Equal("dev-key", AppsFlyer.InitDevKey);
            Assert.Equal(callbacks, AppsFlyer.InitCallbackObject);
            // An InitCount of 1 shows that initialisation ran exactly once.
            Assert.Equal(1, AppsFlyer.InitCount);
        }

        [Fact]
        public void RelaysRaiseLifecycleTabAndToggleEvents()
        {
            // All three relays share one GameObject, so toggling it drives the listener's enable
            // and disable events.
            GameObject root = Host.Create("Ui", typeof(MonoBehaviorListener), typeof(UITabHandler), typeof(UIToggleHandler));
            MonoBehaviorListener listener = root.GetComponent<MonoBehaviorListener>();
            UITabHandler tab = root.GetComponent<UITabHandler>();
            UIToggleHandler toggle = root.GetComponent<UIToggleHandler>();
            foreach (string field in new[] { "OnStartEvent", "OnEnableEvent", "OnDisableEvent" })
                Wire(listener, field);
            Wire(tab, "OnTabFocused");
            Wire(tab, "OnTabUnfocused");
            Wire(toggle, "OnStateEnabled");
            Wire(toggle, "OnStateDisabled");

            Host.Activate(root);
            Host.Frame();
            root.SetActive(false);
            root.SetActive(true);
            Host.Frame();
            tab.FocusTab();
            tab.UnfocusTab();
            toggle.UpdateState(true);
            toggle.UpdateState(false);
            // On first activation the enable event comes before start; the later frame adds no
            // second start, because Start runs once per component.
            Assert.Equal(new[] { "OnEnableEvent", "OnStartEvent", "OnDisableEvent", "OnEnableEvent", "OnTabFocused",
                "OnTabUnfocused", "OnStateEnabled", "OnStateDisabled" }, log);
        }
    }
}
