/*
 * Tests buying and selling coins: TradeManager moves currency between the coins variable and a
 * TradeWallet at rates from a GraphDataCollection. Input validators, slider helpers, SellManager
 * and the wallet display turn typed costs and counts into trades and shown values. The constructor
 * builds fresh fixtures for every test: rates from Feed with a 60 argument that the stale-rate
 * test shows acts as the maximum age in seconds, an empty wallet, 1024 coins, ETH selected, and a
 * TradeManager whose four events append to log. Load activates the root and runs one frame before
 * a test calls methods and checks variables, wallet entries and the log.
 */
using System;
using System.Collections.Generic;
using CryptoKing;
using CybeVo;
using StandIns;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Tests;

public class TradingTests : HostTest
{
    // Live feed answers (coins per USD): rates BTC 512, ETH 16; then 1024, 32.
    const string Feed = "{\"USD\":{\"BTC\":0.001953125,\"ETH\":0.0625}}", Feed2 = "{\"USD\":{\"BTC\":0.0009765625,\"ETH\":0.03125}}";
    GraphDataCollection rates;
    TradeWallet wallet;
    FloatVariable coins, cost, count, held, price;
    StringVariable coin;
    GameObject root;
    TradeManager trade;
    List<string> log = new List<string>();

    public TradingTests()
    {
        rates = Host.Asset<GraphDataCollection>();
        rates.UpdateGraphDataCollection(Feed, 60f);
        wallet = Host.Asset<TradeWallet>();
        (cost, count, held, price) = (V(), V(), V(), V());
        coin = Host.Asset<StringVariable>("value", "ETH");
        coins = Host.Asset<FloatVariable>("value", 1024f);
        root = Host.Create("Trade");
        trade = C<TradeManager>("dataCollection", rates, "currency", coins, "wallet", wallet);
        trade.onBuySuccess.AddListener(v => log.Add("buy " + v));
        trade.onSellSuccess.AddListener(v => log.Add("sell " + v));
        trade.onTransactionFailed.AddListener(log.Add);
        trade.onTransactionComplete.AddListener(() => log.Add("done"));
    }

    static FloatVariable V() => Host.Asset<FloatVariable>();
    /// <summary>
    /// A constant reference here, or a variable one in the overload below, lets limits follow a
    /// live value such as coins.
    /// </summary>
    static FloatReference R(float v) => new FloatReference { ConstantValue = v };
    static FloatReference R(FloatVariable v) => new FloatReference { UseConstant = false, Variable = v };
    static UnityEvent U(object c, string f) => Host.Get<UnityEvent>(c, f);
    static UnityEventWithFloatParams F(object c, string f) => Host.Get<UnityEventWithFloatParams>(c, f);
    /// <summary>
    /// Reads the coin variable, so changing coin switches every component given Id.
    /// </summary>
    StringReference Id => new StringReference { UseConstant = false, Variable = coin };

    T C<T>(params object[] f) where T : Component
    {
        // Adds a RectTransform and a T under the shared root, then sets fields from the name and
        // value pairs.
        return Host.Set(Host.Create(typeof(T).Name, root, typeof(RectTransform), typeof(T)).GetComponent<T>(), f);
    }

    /// <summary>
    /// With the default event name, SellCurrency buys; with "OnCurrencySold" it sells, as the tests
    /// show.
    /// </summary>
    SellManager Seller(string soldEvent = "OnCurrencyPurchased") => C<SellManager>("currentCost", cost, "currentCount", count, "cryptoWalletCount", held,
        "cryptoWalletPrice", price, "wallet", wallet, "cryptoID", Id, "dataCollection", rates, "OnSoldEventName", soldEvent);

    SellInputCountValidation CountInput() =>
        C<SellInputCountValidation>("wallet", wallet, "cryptoID", Id, "TotalWalletPrice", R(price), "dataCollection", rates);

    void Load() { Host.Activate(root); Host.Frame(); }

    [Fact]
    public void BuyFromTypedCostViaSliderAndSellManager()
    {
        var slider = C<Slider>();
        var input = C<InputCostValidation>("currentCost", cost, "MaxCost", R(coins), "MinCost", R(1));
        var modifier = C<UISliderModifier>("mySlider", slider, "currentValue", V());
        var converter = C<SellSliderConverter>("walletValue", R(coins), "currentCost", cost);
        var sliderEvents = C<UISliderEvents>("mySlider", slider);
        var seller = Seller();
        // The cost sets the slider; its onValueChanged feeds the converter and the events.
        F(input, "OnCostUpdated").AddListener(v =>
        {
            modifier.SetCurrentValue(v);
            converter.SetCurrentCost(slider.value);
            sliderEvents.OnValueChanged(slider.value);
        });
        U(sliderEvents, "OnMidValueReached").AddListener(() => log.Add("mid"));
        Load();

        // OnCostUpdated sends cost over MaxCost, here 256 / 1024 = 0.25; the slider takes that
        // value and the converter turns it back into a cost of 0.25 × 1024 = 256.
        input.ValidateInputCost("256");
        seller.SellCurrency();

        // 256 coins at 16 per ETH buy 16 ETH at an average cost of 16, leaving 1024 - 256 = 768;
        // onBuySuccess reports the change to coins as -256.
        Assert.Equal(768f, coins.Value);
        Assert.Equal(16f, wallet["ETH"].TotalAmount);
        Assert.Equal(16f, wallet["ETH"].AverageCost);
        Assert.Equal(new[] { "mid", "buy " + -256f, "done" }, log);
    }

    [Fact]
    public void BuyRejectsZeroAmountTooHighCostAndStaleRates()
    {
        var seller = Seller();
        U(seller, "OnSellFailed").AddListener(() => log.Add("no amount"));
        Load();

        // With no cost set, SellCurrency fails through OnSellFailed before any trade is attempted.
        seller.SellCurrency();
        trade.Buy("BTC", 0);
        // 2.5 BTC at 512 costs 1280, which is more than the 1024 coins held.
        trade.Buy("BTC", 2.5f);
        // Rates stamped 120 s ago with a 60 s limit are expired.
        rates.UpdateGraphDataCollection(Feed, DateTime.Now.AddSeconds(-120), 60f);
        trade.Buy("BTC", 1);

        Assert.Equal(new[] { "no amount", "Indicate an amount to purchase", "Insufficient Funds.",
            "Cannot Process Transaction, Data Expired.." }, log);
        Assert.Equal(1024f, coins.Value);
        Assert.Equal(0, wallet.Count);
        // Fresh rates: costing exactly the coins is allowed.
        rates.UpdateGraphDataCollection(Feed, DateTime.Now.AddSeconds(-30), 60f);
        // 2 BTC at 512 costs 1024, exactly the coins held.
        trade.Buy("BTC", 2);
        Assert.Equal(0f, coins.Value);
    }

    [Fact]
    public void CostClampedRoundedAndRecountedOnNewRates()
    {
        var fractions = new List<float>();
        var input = C<InputCostValidation>("currentCost", cost, "MaxCost", R(512), "MinCost", R(64));
        F(input, "OnCostUpdated").AddListener(fractions.Add);
        var converter = C<SellSliderConverter>("walletValue", R(1000), "currentCost", cost);
        Seller();
        Load();

        // Cost is clamped to 64..512 and reported as cost / 512: 1000 becomes 512 and gives 1, 8
        // becomes 64 and gives 0.125, and 256 gives 0.5.
        input.ValidateInputCost("1000");
        input.ValidateInputCost("8");
        input.ValidateInputCost(256);
        Assert.Equal(new[] { 1f, 0.125f, 0.5f }, fractions);
        // 0.456 of a 1000 wallet is 456, which comes out as 460.
        converter.SetCurrentCost(0.456f);
        Assert.Equal(460f, cost.Value, 3);
        // Count is cost over the coin's rate: 460 / 16 = 28.75, and after Feed2 it is 460 / 32 =
        // 14.375, recounted by the rate update alone.
        Assert.Equal(28.75f, count.Value, 3);
        rates.UpdateGraphDataCollection(Feed2, 60f);
        Assert.Equal(14.375f, count.Value, 3);
        // A coin without a rate leaves the count as it was.
        coin.SetValue("XRP");
        cost.SetValueWithNotification(64);
        Assert.Equal(14.375f, count.Value, 3);
    }

    [Fact]
    public void SliderBoundsAndMinMiddleMaxEvents()
    {
        var slider = C<Slider>();
        var published = V();
        var modifier = C<UISliderModifier>("mySlider", slider, "currentValue", published, "maxValue", R(2), "minValue", R(0.5f));
        var sliderEvents = C<UISliderEvents>("mySlider", slider);
        string[] names = { "OnMinValueReached", "OnMidValueReached", "OnMaxValueReached" };
        foreach (string e in names)
            U(sliderEvents, e).AddListener(() => log.Add(e));
        Load();

        modifier.SetMaxValue();
        modifier.SetMinValue();
        modifier.ClearSliderValues();
        modifier.SetCurrentValueVariable();
        Assert.Equal(0.5f, published.Value);
        // With bounds 0.5 to 2, the values 0.5, 1 and 5 fire the min, mid and max events once
        // each, in that order.
        foreach (float v in new[] { 0.5f, 1f, 5f })
        {
            modifier.SetCurrentValue(v);
            sliderEvents.OnValueChanged(slider.value);
        }
        Assert.Equal(names, log);
    }

    [Fact]
    public void SellFromTypedCountViaSellManager()
    {
        coin.SetValue("BTC");
        var seller = Seller("OnCurrencySold");
        var countInput = CountInput();
        var converter = C<SellSliderConverter>("walletValue", R(price), "currentCost", cost);
        F(countInput, "OnCountUpdated").AddListener(converter.SetCurrentCost);
        Load();
        trade.Buy("BTC", 2);
        rates.UpdateGraphDataCollection(Feed2, 60f);
        Assert.Equal(2f, held.Value);
        // Buying 2 BTC at 512 spends all 1024 coins; under Feed2 the holding of 2 is priced at 2 ×
        // 1024 = 2048.
        Assert.Equal(2048f, price.Value);

        // 0.5 of the 2 BTC held is a share of 0.25, which the converter turns into 0.25 × 2048 =
        // 512 of cost, selling 0.5 BTC at 1024 each.
        countInput.ValidateInputCount("0.5");
        seller.SellCurrency();

        Assert.Equal(512f, coins.Value);
        Assert.Equal(1.5f, wallet["BTC"].TotalAmount);
        // Average cost: plain mean of stored cost and sell rate.
        Assert.Equal(768f, wallet["BTC"].AverageCost);
        Assert.Equal(new[] { "buy " + -1024f, "done", "sell 512", "done" }, log);
        // Switching to a coin not held shows a count of 0 as well.
        coin.SetValue("ETH");
        seller.UpdateCost();
        Assert.Equal(0f, held.Value);
    }

    [Fact]
    public void SellBeyondHoldingFailsAndCountIsCapped()
    {
        coin.SetValue("BTC");
        var fractions = new List<float>();
        var seller = Seller();
        var countInput = CountInput();
        F(countInput, "OnCountUpdated").AddListener(fractions.Add);
        Load();
        // 1 BTC at 512 leaves 512 coins.
        trade.Buy("BTC", 1);
        seller.UpdateCost();

        // A count of 5 against the 1 BTC held is capped, so the share sent is 1.
        countInput.ValidateInputCount(5);
        // Selling more than is held, or a negative amount, fails with the same message and leaves
        // coins at 512.
        trade.Sell("BTC", 1.5f);
        trade.Sell("BTC", -1);
        Assert.Equal(new[] { 1f }, fractions);
        Assert.Equal(512f, coins.Value);
        trade.Sell("BTC", 1);
        Assert.Equal(0f, wallet["BTC"].TotalAmount);
        Assert.Equal(1024f, coins.Value);
        Assert.Equal(new[] { "buy " + -512f, "done", "Insufficient Funds.", "Insufficient Funds.", "sell 512", "done" }, log);
        // A coin not held: no share, wallet price 0.
        coin.SetValue("ETH");
        // For a coin not held, ValidateInputCount sends no share.
        countInput.ValidateInputCount(1);
        seller.UpdateCost();
        Assert.Single(fractions);
        Assert.Equal(0f, price.Value);
        // Selling a coin never bought fails the same way, trading nothing.
        trade.Sell("ETH", 0.01f);
        Assert.Equal("Insufficient Funds.", log[^1]);
        Assert.False(wallet.ContainsItem("ETH"));
        Assert.Equal(1024f, coins.Value);
    }

    [Fact]
    public void WalletDisplayShowsHoldingDefaultsAndNewRates()
    {
        coin.SetValue("BTC");
        TextMeshProUGUI amount = C<TextMeshProUGUI>(), value = C<TextMeshProUGUI>();
        var display = C<TradeWalletDisplay>("defaultAmount", "0", "defaultCost", "-", "amountText", amount, "valueText", value,
            "wallet", wallet, "dataCollection", rates, "cryptoID", coin);
        Load();
        // 1.5 BTC at 512 is worth 768; Feed2's rate of 1024 makes it 1536, and the display updates
        // on the rate change without another call.
        trade.Buy("BTC", 1.5f);

        display.ShowTradeWallet();
        Assert.Equal("BTC " + 1.5f, amount.text);
        // ToString("C") uses the current culture's currency format, so the expectation matches the
        // display on any machine.
        Assert.Equal(768f.ToString("C"), value.text);
        rates.UpdateGraphDataCollection(Feed2, 60f);
        Assert.Equal(1536f.ToString("C"), value.text);
        display.ShowTradeWallet("ETH");
        Assert.Equal("ETH 0", amount.text);
        Assert.Equal("-", value.text);
        // The next refresh values the coin shown, not the BTC amount shown before.
        rates.UpdateGraphDataCollection(Feed, 60f);
        Assert.Equal(0f.ToString("C"), value.text);
    }
}
