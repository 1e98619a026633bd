/*
 * Builds the mining screen in code: shared variable assets for clicks, rig level and coins, rig
 * data over three upgrade levels, and components on child objects of a "Main" root, with their
 * serialized fields set by name and their events joined with AddListener. A detected tap adds one
 * to ClickCount. The rig is handed ClickCount, Coins and RigData. Its success event feeds
 * CurrencyModifier.AddCoins, its progress event appends to Progress, and its upgrade event adds
 * one to RigLevel, which RigData and RigUpgradeDisplay both read. The constructor only builds the
 * objects, so Load has to run before Tap.
 */
using System.Collections.Generic;
using CryptoKing;
using CybeVo;
using StandIns;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The mining screen as the main scene holds it, loaded through the stand-in host; the UnityEvents that the scene
    /// wires in the inspector are wired here with AddListener.
    /// </summary>
    public sealed class MiningScene
    {
        public const string UpgradeKey = "RigUpgrades";
        /// <summary>
        /// Keyed by level index "0" to "2", with one entry for each of the three upgrade assets;
        /// "price" and "earnings" match the amountKey and earningsPerMineKey given to RigData
        /// below.
        /// </summary>
        public const string DefaultRigData =
            "{\"0\": {\"price\": 0, \"earnings\": 5}, \"1\": {\"price\": 20, \"earnings\": 12}, \"2\": {\"price\": 150, \"earnings\": 30}}";

        public readonly GameObject Root;
        public readonly InputDetectionEvents InputEvents;
        public readonly IntVariable ClickCount;
        public readonly IntVariable RigLevel;
        public readonly FloatVariable Coins;
        public readonly MiningRigData RigData;
        public readonly MiningRig Rig;
        public readonly RigUpgradeDisplay UpgradeDisplay;
        public readonly RigUpgradeButtonController UpgradeButton;
        public readonly TextMeshProUGUI EarningsText;
        public readonly TextMeshProUGUI PriceText;
        /// <summary>
        /// Holds every value onMiningProgressUpdate reports, in the order it reports them.
        /// </summary>
        public readonly List<float> Progress = new List<float>();

        public MiningScene()
        {
            InputEvents = Host.Asset<InputDetectionEvents>();
            ClickCount = Host.Asset<IntVariable>();
            RigLevel = Host.Asset<IntVariable>();
            Coins = Host.Asset<FloatVariable>();
            List<MiningRigUpgrade> levels = new List<MiningRigUpgrade>
            {
                Host.Asset<MiningRigUpgrade>(), Host.Asset<MiningRigUpgrade>(), Host.Asset<MiningRigUpgrade>()
            };
            // currentLevel has UseConstant false, so its Value reads RigLevel.Value on each
            // access; the increments made on upgrade success therefore move RigData's level with
            // no copy to refresh.
            RigData = Host.Asset<MiningRigData>("currentLevel", new IntReference { UseConstant = false, Variable = RigLevel },
                "upgradeDatas", levels, "amountKey", "price", "earningsPerMineKey", "earnings");

            Root = Host.Create("Main");
            Host.Create("EventSystem", Root, typeof(EventSystem));

            InputDetectionProcessor input = Host.Create("Input", Root, typeof(InputDetectionProcessor)).GetComponent<InputDetectionProcessor>();
            Host.Set(input, "inputDetectionEvents", InputEvents);
            // The click counter: every detected tap adds one click (the scene's call with a fixed argument of 1).
            Host.Get<UnityEventWithVector3Params>(input, "onInputDetected").AddListener(position => ClickCount.AddValueWithNotification(1));

            // The syncer, the currency modifier and the rig share one GameObject, so each can
            // reach the others with GetComponent.
            GameObject rigObject = Host.Create("MiningRig", Root, typeof(MiningRigDataSyncer), typeof(CurrencyModifier), typeof(MiningRig));
            Host.Set(rigObject.GetComponent<MiningRigDataSyncer>(), "rigData", RigData);
            Host.Set(rigObject.GetComponent<MiningRigDataSyncer>(), "upgradeKey", UpgradeKey);
            Host.Set(rigObject.GetComponent<MiningRigDataSyncer>(), "defaultData", DefaultRigData);
            // The result of Set is kept as the modifier whose AddCoins receives each mining
            // success below.
            CurrencyModifier modifier = Host.Set(rigObject.GetComponent<CurrencyModifier>(), "currency", Coins);
            Rig = rigObject.GetComponent<MiningRig>();
            Host.Set(Rig, "clickCountToEarn", 10);
            Host.Set(Rig, "clickCount", ClickCount);
            Host.Set(Rig, "currency", Coins);
            Host.Set(Rig, "data", RigData);
            // The amount that onMiningSuccess passes goes straight to AddCoins, which changes
            // Coins.
            Rig.onMiningSuccess.AddListener(modifier.AddCoins);
            Rig.onMiningProgressUpdate.AddListener(Progress.Add);
            // Each upgrade success raises RigLevel by one and notifies its listeners; through the
            // reference at 46 this also changes RigData's current level.
            Rig.onUpgradeSuccess.AddListener(() => RigLevel.AddValueWithNotification(1));

            // The controller's upgradeButton and displayText, set just below, are the Button and
            // text on this same object.
            GameObject button = Host.Create("UpgradeButton", Root, typeof(Button), typeof(TextMeshProUGUI), typeof(RigUpgradeButtonController));
            UpgradeButton = button.GetComponent<RigUpgradeButtonController>();
            Host.Set(UpgradeButton, "upgradeButton", button.GetComponent<Button>());
            Host.Set(UpgradeButton, "displayText", button.GetComponent<TextMeshProUGUI>());
            Host.Set(UpgradeButton, "upgradeAvailableTrigger", "Available");
            Host.Set(UpgradeButton, "upgradeUnavailableTrigger", "Unavailable");
            Host.Set(UpgradeButton, "enabledTextColor", Color.white);
            Host.Set(UpgradeButton, "disabledTextColor", Color.red);

            EarningsText = Host.Create("EarningsText", Root, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            PriceText = Host.Create("PriceText", Root, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            UpgradeDisplay = Host.Create("UpgradeDisplay", Root, typeof(RigUpgradeDisplay)).GetComponent<RigUpgradeDisplay>();
            Host.Set(UpgradeDisplay, "rigLevel", RigLevel);
            Host.Set(UpgradeDisplay, "rigData", RigData);
            Host.Set(UpgradeDisplay, "money", Coins);
            Host.Set(UpgradeDisplay, "upgradeButton", UpgradeButton);
            Host.Set(UpgradeDisplay, "rigEarningsPerTapDisplayFormat", "{0} per tap");
            Host.Set(UpgradeDisplay, "rigUpgradePriceDisplayFormat", "Upgrade: {0}");
            // The display's formatted strings end up in these two text components, where Program
            // reads them back through .text.
            UpgradeDisplay.onRigEarningPerTapUpdated.AddListener(EarningsText.SetText);
            UpgradeDisplay.onRigUpgradePriceUpdated.AddListener(PriceText.SetText);
        }

        /// <summary>Wakes the scene and runs its first frame (Start).</summary>
        public MiningScene Load()
        {
            // The root is activated before the frame runs. Load returns this so that construction
            // and loading can be chained.
            Host.Activate(Root);
            Host.Frame();
            return this;
        }

        /// <summary>One tap off the UI, delivered in its own frame.</summary>
        public void Tap()
        {
            // A touch at a fixed screen point; the Frame that follows processes it, so each Tap
            // takes one whole frame.
            Host.Touch(new Vector2(160f, 240f));
            Host.Frame();
        }
    }
}
