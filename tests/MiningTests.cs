/*
 * Checks the tap-to-mine loop and rig upgrades through a MiningScene harness. Taps raise a click
 * count, and every clickCountToEarn-th tap pays the current level's earnings and resets a progress
 * fraction. Upgrades spend coins and drive the earnings and price text, the button and its
 * animator triggers. A rig display reacts to the level and to achievement progress, and rig data
 * is read from a remote setting that can change while running.
 */
using System.Collections.Generic;
using System.Linq;
using CryptoKing;
using CybeVo;
using Example;
using StandIns;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MiningTests : HostTest
    {
        [Fact]
        public void TapsCountClicksAndEveryTenthPaysTheLevelsEarnings()
        {
            MiningScene scene = new MiningScene().Load();

            for (int tap = 0; tap < 25; tap++)
                scene.Tap();

            // Level 0 pays 5 on taps 10 and 20, so 25 taps give 10 coins.
            Assert.Equal(25, scene.ClickCount.Value);
            Assert.Equal(10f, scene.Coins.Value);
            Assert.Equal(25, scene.Progress.Count);
            // Progress divides the taps since the last payout by 9, one less than the ten taps per
            // payout. Tap 1 gives 1/9, payout tap 10 resets to 0, and tap 25 is 5 past tap 20,
            // giving 5/9.
            Assert.Equal(1f / 9f, scene.Progress[0], 4);
            Assert.Equal(0f, scene.Progress[9]);
            Assert.Equal(5f / 9f, scene.Progress[24], 4);
        }

        [Fact]
        public void ProgressReachesOneOnTheTapBeforeEachPayoutForAnyClickCountToEarn()
        {
            MiningScene scene = new MiningScene();
            Host.Set(scene.Rig, "clickCountToEarn", 7);
            scene.Load();

            for (int tap = 0; tap < 7; tap++)
                scene.Tap();

            // With seven taps per payout the divisor is 6, so tap 6 reaches 1 and tap 7 pays 5 and
            // returns to 0.
            Assert.Equal(new[] { 1f / 6, 2f / 6, 3f / 6, 4f / 6, 5f / 6, 1f, 0f }, scene.Progress);
            Assert.Equal(5f, scene.Coins.Value);
        }

        [Fact]
        public void TouchesOverUiNotBeganOrWhileDeactivatedAreNotCounted()
        {
            MiningScene s = new MiningScene().Load();
            // A moved touch is not a tap.
            Host.Touch(Vector2.zero, TouchPhase.Moved);
            Host.Frame();
            Host.SetPointerOverUI(true, 0);
            // While pointer 0 is over UI, Tap does not count.
            s.Tap();
            Assert.Equal(0, s.ClickCount.Value);
            // Finger 0 is over UI and skipped; of fingers 1 and 2 only the first counts in a frame.
            for (int finger = 0; finger < 3; finger++)
                Host.Touch(Vector2.zero, TouchPhase.Began, finger);
            Host.Frame();
            Assert.Equal(1, s.ClickCount.Value);
            Host.SetPointerOverUI(false, 0);
            // Deactivated input drops taps until Activate.
            s.InputEvents.Deactivate();
            s.Tap();
            Assert.Equal(1, s.ClickCount.Value);
            s.InputEvents.Activate();
            s.Tap();
            Assert.Equal(2, s.ClickCount.Value);
        }

        [Fact]
        public void UpgradeFailsShortOfThePriceElseTakesItAndDisplayAndButtonFollow()
        {
            MiningScene s = new MiningScene().Load();
            int failed = 0, maxxed = 0;
            s.Rig.onUpgradeFailed.AddListener(() => failed++);
            s.UpgradeDisplay.onRigUpgradeMaxxed.AddListener(() => maxxed++);
            Button button = s.UpgradeButton.GetComponent<Button>();
            var text = s.UpgradeButton.GetComponent<TextMeshProUGUI>();
            var triggers = Host.AnimatorTriggers(s.UpgradeButton.GetComponent<Animator>());
            int on = Animator.StringToHash("Available"), off = Animator.StringToHash("Unavailable");
            // Snapshot of earnings text, price text, button state and text colour as a tuple
            // compared by value.
            object State() => (s.EarningsText.text, s.PriceText.text, button.interactable, text.color);
            // Level 0 starts at 5 per tap with a price of 20 and no coins, so the button is off
            // and red.
            Assert.Equal(("5 per tap", "Upgrade: 20", false, Color.red), State());

            s.Coins.SetValueWithNotification(19);
            // 19 coins is short of 20: onUpgradeFailed fires, nothing is spent and no trigger is
            // set.
            s.Rig.Upgrade();
            Assert.Equal((1, 19f, 0), (failed, s.Coins.Value, s.RigLevel.Value));
            Assert.Empty(triggers);
            s.Coins.SetValueWithNotification(20);
            // Reaching the price turns the button on with one Available trigger; raising coins
            // further to 25 adds none.
            s.Coins.SetValueWithNotification(25);
            Assert.Equal(("5 per tap", "Upgrade: 20", true, Color.white), State());
            Assert.Equal(new[] { on }, triggers);

            s.Rig.Upgrade();
            // The upgrade takes the 20, leaving 5, and moves to level 1 at 12 per tap and a price
            // of 150. 5 cannot pay that, so Unavailable fires.
            Assert.Equal((1, 5f, 1), (failed, s.Coins.Value, s.RigLevel.Value));
            Assert.Equal(("12 per tap", "Upgrade: 150", false, Color.red), State());
            Assert.Equal(new[] { on, off }, triggers);

            s.Coins.SetValueWithNotification(150);
            s.Rig.Upgrade();
            // An upgrade at exactly 150 leaves 0 and reaches level 2, raising onRigUpgradeMaxxed
            // once.
            Assert.Equal((0f, 2, "30 per tap", 1), (s.Coins.Value, s.RigLevel.Value, s.EarningsText.text, maxxed));
            // At the last level money no longer moves the button.
            s.Coins.SetValueWithNotification(1000);
            Assert.False(button.interactable);
            Assert.Equal(new[] { on, off, on, off }, triggers);
        }

        [Fact]
        public void RigDisplayShowsEachLevelsSetWithPositionsAndAchievementSetsOnceComplete()
        {
            var level = Host.Asset<IntVariable>();
            level.SetValue(1);
            AchievementsItem done = new AchievementsItem { id = "a", progress = 100 }, later = new AchievementsItem { id = "b" };
            GameObject root = Host.Create("Rig");
            root.transform.localPosition = new Vector3(10, 0, 0);
            GameObject[] o = new GameObject[6];
            // Children o0 to o5 sit at local x equal to their index under a root at x 10; only o0
            // and o1 start active.
            for (int i = 0; i < 6; i++)
            {
                o[i] = Host.Create("o" + i, root);
                o[i].transform.localPosition = new Vector3(i, 1, 0);
                o[i].SetActive(i < 2);
            }
            var c = Host.Create("Display", root, typeof(RigDisplayController)).GetComponent<RigDisplayController>();
            Host.Set(c, "level", level);
            Host.Set(c, "data", Host.Asset<AchievementsData>("items", new[] { done, later }));
            // Level sets: 0 shows o0; 1 shows o1 and hides o0; 2 shows o2 and o3 and hides o1.
            // Achievement sets show o4 for "a" and o5 for "b".
            Host.Set(c, "displaySets", new[] { Fill<RigDisplaySet>(0, new[] { o[0] }),
                Fill<RigDisplaySet>(1, new[] { o[1] }, o[0]), Fill<RigDisplaySet>(2, new[] { o[2], o[3] }, o[1]) });
            Host.Set(c, "achievementSets", new[] { Fill<RigAchievementsDisplaySet>("a", new[] { o[4] }),
                Fill<RigAchievementsDisplaySet>("b", new[] { o[5] }) });
            List<Vector3> shown = new List<Vector3>();
            c.onItemDisplayShown.AddListener(shown.Add);
            Host.Activate(root);
            Host.Frame();
            string Active() => string.Concat(o.Select(g => g.activeSelf ? 1 : 0));
            // At level 1 with only "a" complete, o1 and o4 are on.
            Assert.Equal("010010", Active());

            level.SetValueWithNotification(2);
            later.SetProgress(50);
            Assert.Equal("001110", Active());
            // onItemDisplayShown reports each newly shown object's world position: root x 10 plus
            // local x 2 and 3. Progress 50 leaves "b" incomplete.
            Assert.Equal(new[] { new Vector3(12, 1, 0), new Vector3(13, 1, 0) }, shown);
            // Hidden and shown again, it still follows the achievements.
            c.gameObject.SetActive(false);
            c.gameObject.SetActive(true);
            later.SetProgress(100);
            Assert.Equal("001111", Active());
        }

        /// <summary>
        /// Builds a display set whose key goes into level for RigDisplaySet and into achievementID
        /// otherwise, plus the objects to show and to hide.
        /// </summary>
        private static T Fill<T>(object key, GameObject[] shown, params GameObject[] hidden) where T : new()
        {
            T set = new T();
            Host.Set(set, set is RigDisplaySet ? "level" : "achievementID", key);
            Host.Set(set, "enabledGOList", shown);
            return Host.Set(set, "disabledGOList", hidden);
        }

        [Fact]
        public void RigDataTakesRemoteValueFallsBackToDefaultWhenEmptyAndReappliesOnUpdate()
        {
            // Remote JSON keyed by level: level 0 supplies the earnings, level 1 the upgrade
            // price.
            string Json(int earnings, int price) => "{\"0\": {\"price\": 0, \"earnings\": " + earnings + "}, \"1\": {\"price\": " + price + "}}";
            Host.SetRemoteSetting(MiningScene.UpgradeKey, Json(7, 40));
            MiningScene s = new MiningScene().Load();
            object Rig() => (s.RigData.CurrentData.earningsPerMine, s.RigData.UpgradeData.price);
            Assert.Equal((7f, 40f), Rig());
            // An empty setting falls back to the defaults of 5 and 20; a new value is applied
            // without reloading.
            Host.SetRemoteSetting(MiningScene.UpgradeKey, "");
            Assert.Equal((5f, 20f), Rig());
            Host.SetRemoteSetting(MiningScene.UpgradeKey, Json(9, 60));
            Assert.Equal((9f, 60f), Rig());
        }
    }
}
