/*
 * These tests drive the tutorial components: the dialoguer, text revealer, data feeder,
 * instruction and hand-indicator listeners, sprite masker, transaction events and scene loaders.
 * Each test instance builds its objects under one "Tutorial" root and fills their private fields
 * through Host. It activates the root only after that wiring is done. UnityEvents are hooked to a
 * shared log, so most assertions compare the exact order in which events were raised.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CryptoKing;
using CybeVo;
using CybeVo.Events;
using DoozyUI;
using NodeCanvas.Framework;
using StandIns;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class TutorialTests : HostTest
    {
        /// <summary>
        /// Parent of every object made through Make; tests activate it once, after all fields are
        /// set, so components start fully wired.
        /// </summary>
        readonly GameObject root;
        /// <summary>
        /// Ordered record of raised events shared by all helpers in one test; assertions compare
        /// whole sequences, so an extra or reordered event fails them.
        /// </summary>
        readonly List<string> log = new List<string>();

        public TutorialTests() { root = Host.Create("Tutorial"); }

        /// <summary>
        /// T is appended after the extra types, so those are added first. For example,
        /// Make&lt;Image&gt;("Avatar", typeof(RectTransform)) creates the RectTransform before the
        /// Image. Returns the T component of the new child of root.
        /// </summary>
        T Make<T>(string name, params Type[] more) where T : Component
        {
            var types = new List<Type>(more) { typeof(T) };
            return Host.Create(name, root, types.ToArray()).GetComponent<T>();
        }

        /// <summary>
        /// Adds a listener that appends the entry to log each time the named UnityEvent field
        /// raises.
        /// </summary>
        void Log(object c, string field, string entry) { Host.Get<UnityEvent>(c, field).AddListener(() => log.Add(entry)); }

        /// <summary>
        /// Builds text, avatar, a revealer on the text's object and a dialoguer wired to all three.
        /// The revealer pauses 0.5 s on '.', '!' or '?' and 0.25 s on ','. Its begin/end and the
        /// dialoguer's show/hide are logged. It activates root and runs one frame, so callers get
        /// live components.
        /// </summary>
        TutorialDialoguer Dialogue(out TextRevealer rev, out TextMeshProUGUI text, out Image avatar)
        {
            text = Make<TextMeshProUGUI>("Text", typeof(RectTransform));
            avatar = Make<Image>("Avatar", typeof(RectTransform));
            rev = text.gameObject.AddComponent<TextRevealer>();
            Host.Set(rev, "sentenceCharacters", new[] { '.', '!', '?' });
            Host.Set(rev, "commaCharacter", ',');
            Host.Set(rev, "text", text);
            Host.Set(rev, "sentenceDelay", 0.5f);
            Host.Set(rev, "commaDelay", 0.25f);
            var d = Make<TutorialDialoguer>("Dialoguer");
            Host.Set(d, "tutorialAvatar", avatar);
            Host.Set(d, "tutorialText", text);
            Host.Set(d, "textRevealer", rev);
            Log(rev, "onRevealBegin", "begin");
            Log(rev, "onTextRevealed", "end");
            Log(d, "OnTutorialShow", "show");
            Log(d, "OnTutorialHide", "hide");
            Host.Activate(root);
            Host.Frame();
            return d;
        }

        [Fact]
        public void DemoFeederPublishesBaseRandomAndRaisedRates()
        {
            var rate = Host.Asset<FloatVariable>();
            var coll = Host.Asset<GraphDataCollection>();
            coll.collection.Add(new GraphData("ETH", 5));
            int updates = 0;
            coll.OnCollectionUpdated += () => updates++;
            var rates = new List<float>();
            rate.OnValueChanged += rates.Add;
            var f = Make<TutorialDataFeeder>("Feeder");
            Host.Set(f, "collection", coll);
            Host.Set(f, "cryptoRate", rate);
            Host.Get<UnityEvent>(f, "OnDemoFinished").AddListener(() => log.Add("done " + rate.Value));
            Host.Activate(root);
            f.Initialize();
            // Initialize leaves the collection empty, so the seeded ETH entry is gone.
            Assert.Equal(0, coll.Count);

            f.StartGeneratingRandomData();
            Host.RunFor(3 * f.interval + 0.5f);
            Assert.Equal(4, rates.Count);
            Assert.All(rates, r => Assert.InRange(r, f.minRange, f.maxRange));
            Assert.Equal(rates[3], coll["BTC"].Rate);
            f.StopGeneratingRandomData();
            Host.RunFor(2 * f.interval);
            Assert.Equal(4, rates.Count);

            // The demo prices stop a running random feed, so it cannot overwrite them.
            f.StartGeneratingRandomData();
            f.SetToDemoBasePrice();
            Host.RunFor(2 * f.interval);
            Assert.Equal(800f, coll["BTC"].Rate);
            // Skips the first five rates: four from the first run and one published at once on
            // restart; after that only the 800 base price appears.
            Assert.Equal(new[] { 800f }, rates.GetRange(5, rates.Count - 5));
            f.BeginDemo();
            // BeginDemo leaves a single entry, BTC at 1200, and raises OnDemoFinished once the
            // rate variable already holds 1200.
            Assert.Equal(1, coll.Count);
            Assert.Equal(1200f, coll["BTC"].Rate);
            Assert.Equal(new[] { "done 1200" }, log);
            // Seven collection updates, one for each of the seven rates traced above: four, one,
            // 800 and 1200.
            Assert.Equal(7, updates);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void HigherRatesNeverFallBelowTheLastRate()
        {
            var f = Make<TutorialDataFeeder>("Feeder");
            Host.Set(f, "collection", Host.Asset<GraphDataCollection>());
            Host.Set(f, "cryptoRate", Host.Asset<FloatVariable>());
            Host.Activate(root);
            f.lastRate = 500;
            for (int i = 0; i < 30; i++)
            {
                float last = f.lastRate;
                f.AddHigherRate();
                Assert.InRange(f.lastRate, last, f.maxRange + 2);
            }
        }

        [Fact]
        public void DialogueRevealsTextChunkByChunkPausingAtMarks()
        {
            var d = Dialogue(out var rev, out var text, out var avatar);
            const string msg = "Hi, you. Go!";
            Sprite guide = Host.CreateSprite("guide");
            d.SetAndShowTutorial(guide, Host.Asset<StringVariable>("value", msg));
            Assert.Same(guide, avatar.sprite);
            Assert.Equal(new[] { "begin", "show" }, log);

            var frames = new Dictionary<string, int>();
            int opaque = 0;
            Host.RunUntil(() =>
            {
                string t = text.text;
                frames[t] = frames.TryGetValue(t, out int n) ? n + 1 : 1;
                // With tags stripped, the text always equals the full message, so the hidden rest
                // is still laid out.
                Assert.Equal(msg, Regex.Replace(t, "<[^>]+>", ""));
                // The unrevealed rest always sits in one trailing fully transparent colour tag.
                Assert.Matches("<color=#00000000>[^<]*</color>$", t);
                // The tag's start never moves back and never passes the message length, so the
                // reveal only advances.
                Assert.InRange(t.IndexOf('<'), opaque, msg.Length);
                opaque = t.IndexOf('<');
                return log.Contains("end");
            }, 10f);
            Assert.True(frames.Count > 20);
            // Each mark holds the text for its delay (0.25 s, 0.5 s: 15, 30 frames) plus its approach.
            Assert.InRange(frames["Hi,<color=#00000000> you. Go!</color>"], 15, 22);
            Assert.InRange(frames["Hi, you.<color=#00000000> Go!</color>"], 30, 37);
            // When done, an empty transparent tag is left at the end.
            Assert.Equal(msg, text.text.Replace("<color=#00000000></color>", ""));
            Assert.Equal(new[] { "begin", "show", "end" }, log);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void DialogueSkipsIgnoresSetsDirectlyAndContinues()
        {
            var d = Dialogue(out var rev, out var text, out var avatar);
            d.SetTutorialText("First one.");
            Host.Frame();
            d.SetTutorialText("Second.");
            rev.SkipReveal();
            Assert.Equal("First one.", text.text);
            rev.SkipReveal();
            Host.RunFor(3);
            Assert.Equal(new[] { "begin", "end" }, log);

            // An empty text raises no begin. Passing false sets the text directly with no reveal
            // events. SetAndShowTutorial with false still logs show but no begin.
            d.SetTutorialText("");
            d.SetTutorialText("Plain", false);
            Assert.Equal("Plain", text.text);
            Sprite other = Host.CreateSprite("other");
            d.SetAndShowTutorial(other, "Direct", false);
            Assert.Same(other, avatar.sprite);
            Assert.Equal("Direct", text.text);
            d.HideTutorial();
            var c = Make<DialogueContinueManager>("Continue");
            Log(c, "OnDialogueSkipped", "skip");
            Log(c, "OnDialogueContinued", "continue");
            // The first continue, before SetSkip(true), logs continue; after it, the same call
            // logs skip.
            c.ContinueTutorial();
            c.SetSkip(true);
            c.ContinueTutorial();
            Assert.Equal(new[] { "begin", "end", "show", "hide", "continue", "skip" }, log);

            // Texts ending in a run of marks, or of one character, reveal to the end.
            foreach (var msg in new[] { "Wait...", "A" })
            {
                log.Clear();
                d.SetTutorialText(msg);
                Assert.True(Host.RunUntil(() => log.Contains("end"), 10f));
                Assert.Equal(msg, text.text.Replace("<color=#00000000></color>", ""));
            }
        }

        [Fact]
        public void InstructionsAndHandIndicatorsFollowGlobalMessages()
        {
            var d = Make<TutorialDialoguer>("Dialoguer");
            var ins = Make<TutorialInstructionController>("Instruction");
            Host.Get<UnityEventWithStringParams>(ins, "OnInstructionShown").AddListener(s => log.Add("shown " + s));
            Log(ins, "OnInstructionHidden", "hidden");
            var hands = new List<GameObject>();
            for (int i = 0; i < 3; i++) hands.Add(Host.Create("Hand" + i, root));
            var h = Make<UIHandIndicatorEnabler>("Hands");
            Host.Set(h, "handIndicators", hands);
            Host.Activate(root);
            hands.ForEach(x => x.SetActive(false));

            d.ShowInstruction("Tap");
            d.HideInstruction();
            Assert.Equal(new[] { "shown Tap", "hidden" }, log);
            // It listens only while enabled, once.
            ins.gameObject.SetActive(false);
            d.ShowInstruction("x");
            ins.gameObject.SetActive(true);
            d.ShowInstruction("again");
            Assert.Equal(new[] { "shown Tap", "hidden", "shown again" }, log);

            // Encodes each hand's activeSelf as 1 or 0 in list order; enabling indices 2 then 0
            // gives "101".
            Func<string> on = () => string.Concat(hands.ConvertAll(x => x.activeSelf ? 1 : 0));
            // The broadcast index selects the hand: IndicatorDisabled with 2 turns off only the
            // third hand, and AllIndicatorsDisabled turns off every hand regardless of earlier
            // enables.
            XMessaging.BroadcastGlobalEvent(GameMessages.IndicatorEnabled, 2);
            XMessaging.BroadcastGlobalEvent(GameMessages.IndicatorEnabled, 0);
            Assert.Equal("101", on());
            XMessaging.BroadcastGlobalEvent(GameMessages.IndicatorDisabled, 2);
            Assert.Equal("100", on());
            XMessaging.BroadcastGlobalEvent(GameMessages.IndicatorEnabled, 1);
            XMessaging.BroadcastGlobalEvent(GameMessages.AllIndicatorsDisabled);
            Assert.Equal("000", on());
        }

        [Fact]
        public void MiningSuccessIsBroadcastOnlyDuringTheTutorial()
        {
            var ongoing = Host.Asset<BoolVariable>();
            var m = Make<TutorialMiningController>("Mining");
            Host.Set(m, "tutorialOngoing", ongoing);
            Host.Activate(root);
            Action mined = () => log.Add("mined"), upgraded = () => log.Add("upgraded");
            XMessaging.AddGlobalEventListener(GameMessages.MiningSuccessful, mined);
            XMessaging.AddGlobalEventListener(GameMessages.UpdateSuccessful, upgraded);
            m.DetectMiningSuccess();
            m.DetectUpgradeSuccess();
            ongoing.SetValue(true);
            m.DetectMiningSuccess();
            m.DetectUpgradeSuccess();
            // Listeners are removed so later broadcasts of these global messages don't append to
            // this test's closures.
            XMessaging.RemoveGlobalEventListener(GameMessages.MiningSuccessful, mined);
            XMessaging.RemoveGlobalEventListener(GameMessages.UpdateSuccessful, upgraded);
            Assert.Equal(new[] { "mined", "upgraded" }, log);
        }

        [Fact]
        public void MaskerMovesObjectsUnderItselfAndBack()
        {
            var a = Host.Create("A", root, typeof(RectTransform));
            var b = Host.Create("B", root, typeof(RectTransform));
            var x = Host.Create("X", a, typeof(RectTransform)).GetComponent<RectTransform>();
            var y = Host.Create("Y", b, typeof(RectTransform)).GetComponent<RectTransform>();
            var mask = Make<UISpriteMasker>("Mask", typeof(RectTransform), typeof(UIElement));
            mask.element = mask.GetComponent<UIElement>();
            Host.Activate(root);
            mask.gameObject.SetActive(false);
            mask.element.Hide(true);
            mask.AddObjectToMask(y);
            // A clearing add before any mask call.
            mask.AddObjectToMask(x, true);
            mask.AddObjectsToMask(new[] { y });

            mask.MaskObjects();
            // MaskObjects shows and activates the mask and reparents both objects under it.
            Assert.True(mask.element.isVisible && mask.gameObject.activeSelf);
            Assert.Equal(new[] { mask.transform, mask.transform }, new[] { x.parent, y.parent });
            mask.UnmaskObjects();
            // UnmaskObjects returns each object to its old parent, hides and deactivates the mask,
            // and leaves both objects active.
            Assert.False(mask.element.isVisible || mask.gameObject.activeSelf);
            Assert.Equal(new[] { a.transform, b.transform }, new[] { x.parent, y.parent });
            Assert.True(x.gameObject.activeInHierarchy && y.gameObject.activeInHierarchy);
        }

        [Fact]
        public void TransactionsUnderTheDefaultNamesReachTheBlackboardAndTheFirstSaleMessage()
        {
            var earnings = Host.Asset<FloatVariable>("value", 75f);
            var bb = Make<Blackboard>("Graph");
            var send = Make<TutorialTransactionEventSender>("Sender");
            var sell = Make<TutorialTransactionEventReceiver>("Sell");
            var buy = Make<TutorialTransactionEventReceiver>("Buy");
            // Points the buy receiver's sellSuccess name at the sender's buyEvent, so it reacts to
            // buy events instead of sales.
            Host.Set(buy, "sellSuccess", Host.Get<string>(send, "buyEvent"));
            foreach (var r in new[] { sell, buy })
            {
                Host.Set(r, "bb", bb);
                Host.Set(r, "totalEarnings", new FloatReference { UseConstant = false, Variable = earnings });
            }
            Host.Get<UnityEventWithFloatParams>(sell, "OnSellSuccess").AddListener(v => log.Add(v + " " + bb.GetValue<float>("transactionCost")));
            Host.Activate(root);

            // A sale of 120 stores transactionCost 120 on the blackboard before OnSellSuccess
            // fires, so the listener logs "120 120".
            send.SendSellSuccessEvent(120f);
            Assert.Equal(new[] { "120 120" }, log);
            var task = new SellSuccessTask
            {
                priceSold = new BBParameter<float> { name = "transactionCost" },
                msgContainer = new BBParameter<string> { name = "message" }
            };
            // The task reads transactionCost from the blackboard and writes the first-sale message
            // with that amount into "message".
            Assert.True(Host.RunActionTask(task, bb));
            Assert.Equal("Awesome! You just made your first selling and you have earned 120 of King Coin.", bb.GetValue<string>("message"));

            send.SendBuySuccessEvent(40f);
            // A buy of 40 is stored as a negative cost and raises no OnSellSuccess, so log keeps
            // its single entry.
            Assert.Equal(-40f, bb.GetValue<float>("transactionCost"));
            sell.UpdateTransactionCost();
            // UpdateTransactionCost overwrites the cost with totalEarnings, 75.
            Assert.Equal(75f, bb.GetValue<float>("transactionCost"));
            Assert.Single(log);
        }

        [Fact]
        public void SceneLoadersRaiseTheEventForTheFlag()
        {
            var done = Host.Asset<BoolVariable>();
            var t = Make<TutorialSceneLoader>("Loader");
            var main = Make<MainSceneLoader>("Main");
            Host.Set(t, "isTutorialFinished", done);
            Log(t, "OnTutorialFinished", "finished");
            Log(t, "OnTutorialUnfinished", "unfinished");
            Log(main, "OnSceneLoaded", "main");
            Host.Activate(root);
            t.LoadScene();
            done.SetValue(true);
            t.LoadScene();
            main.LoadMainScene();
            Assert.Equal(new[] { "unfinished", "finished", "main" }, log);
        }
    }
}
