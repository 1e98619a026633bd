/*
 * Tests the portfolio screen and the coin switcher on assets built in the constructor: fixed live
 * rates, a wallet, three coins with sprites and colours, a portfolio event and the current-coin
 * variable. Portfolio builds a scroll view whose content controller makes one row per held coin
 * from a row prefab. Load fills the wallet and lets two frames lay the rows out. Switcher logs
 * activation, deactivation and name events into log. Layout flattens each row into its top inset
 * and height, so spacing and growth can be compared as plain numbers.
 */
using System.Collections.Generic;
using System.Linq;
using CryptoKing;
using CybeVo;
using StandIns;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using Row = CryptoKing.PortfolioContentViewItemController;

namespace Tests;

public class PortfolioTests : HostTest
{
    /// <summary>
    /// Ids sets the switcher's cycle and the graph list order; Texts names the row's text fields,
    /// read back in this order.
    /// </summary>
    static string[] Ids = { "BTC", "ETH", "LTC" }, Texts = { "labelText", "amountText", "averageCostText", "currentValueText", "gainText" };
    GraphDataCollection rates;
    TradeWallet wallet;
    CurrencyCollection coins;
    PortfolioEvent portfolio;
    StringVariable current;
    GameObject root;
    List<string> log = new List<string>(), graphs = new List<string>();

    public PortfolioTests()
    {
        rates = Host.Asset<GraphDataCollection>();
        // Live rates: BTC 512, ETH 16, LTC 64.
        rates.UpdateGraphDataCollection("{\"USD\":{\"BTC\":0.001953125,\"ETH\":0.0625,\"LTC\":0.015625}}", 60f);
        wallet = Host.Asset<TradeWallet>();
        coins = Host.Asset<CurrencyCollection>("currencies", Ids.Select((id, i) => Host.Asset<CurrencyDetail>("cryptoID", id,
            "name", new[] { "Bitcoin", "Ethereum", "Litecoin" }[i], "icon", Host.CreateSprite(id), "header", Host.CreateSprite(id),
            "portSprite", Host.CreateSprite(id), "textColor", new[] { Color.red, Color.green, Color.white }[i])).ToArray());
        portfolio = Host.Asset<PortfolioEvent>();
        current = Host.Asset<StringVariable>();
        root = Host.Create("Screen");
    }

    /// <summary>
    /// Creates a child carrying a RectTransform and T, then sets named fields from name/value
    /// pairs.
    /// </summary>
    static T C<T>(GameObject parent, params object[] f) where T : Component =>
        Host.Set(Host.Create(typeof(T).Name, parent, typeof(RectTransform), typeof(T)).GetComponent<T>(), f);

    static UnityEventWithStringParams On(object c, string f) => Host.Get<UnityEventWithStringParams>(c, f);
    static RectTransform Rt(Component c) => (RectTransform)c.transform;

    static float[] Layout(IEnumerable<Row> rows) =>
        rows.SelectMany(r => new[] { r.RectTransform.GetInset(RectTransform.Edge.Top), r.RectTransform.rect.height }).ToArray();

    PortfolioContentViewController Portfolio()
    {
        GameObject prefab = Host.Prefab("Row", typeof(RectTransform), typeof(Row));
        Rt(prefab.transform).sizeDelta = new Vector2(300, 100);
        // Amount shows the code and then the amount, and current value shows the number alone;
        // rows read rates from the shared live collection.
        var row = Host.Set(prefab.GetComponent<Row>(), "amountDisplayFormat", "{0} {1}",
            "currentValueDisplayFormat", "{0}", "liveDataCollection", rates);
        foreach (string f in Texts)
            Host.Set(row, f, C<TextMeshProUGUI>(prefab));
        Host.Set(row, "urlButtonImage", C<Image>(prefab), "portImage", C<Image>(prefab));
        // Choosing a row's coin goes through the portfolio event that the switcher is given.
        row.onSwitchToItem.AddListener(portfolio.SwitchGraph);

        GameObject view = Host.Create("Scroll", root, typeof(RectTransform), typeof(ScrollRect), typeof(PortfolioScrollViewController));
        Rt(view.transform).sizeDelta = new Vector2(300, 150);
        // A 0.5 s focus animation, spacing of 10, 50 extra height for a selected row, and a 1 s
        // wait before reporting an empty wallet.
        var content = C<PortfolioContentViewController>(view, "itemFocusDuration", 0.5f, "itemSpacing", 10f, "itemGrowSize", 50f,
            "showPortfolioEmptyDelay", 1f, "portfolioContentItemPrefab", row, "currencyCollection", coins, "wallet", wallet);
        Host.Set(view.GetComponent<PortfolioScrollViewController>(), "contentController", content);
        return content;
    }

    UICurrencySwitcher Switcher(bool allCaps)
    {
        var switcher = C<UICurrencySwitcher>(root, "currencyCollection", coins,
            "currentCurrencyID", current, "portfolioEvent", portfolio, "currencies", Ids.ToList(), "isNameAllCaps", allCaps);
        On(switcher, "OnCurrencyActivated").AddListener(id => log.Add("+" + id));
        On(switcher, "OnCurrencyDeactivated").AddListener(id => log.Add("-" + id));
        On(switcher, "OnCurrencySwitched").AddListener(log.Add);
        return switcher;
    }

    Row[] Load(PortfolioContentViewController content)
    {
        // Two holdings, 2 BTC at 256 and 4 ETH at 32; LTC has none and gets no row.
        wallet.AddTransaction(new TradeReceipt("BTC", 2, 256));
        wallet.AddTransaction(new TradeReceipt("ETH", 4, 32));
        Host.Activate(root);
        // Two frames let the content controller create and place the rows.
        Host.RunFrames(2);
        return Host.Get<Row[]>(content, "items");
    }

    [Fact]
    public void RowsLaidOutWithValuesAndGainColoursAndSwitchCoin()
    {
        var content = Portfolio();
        Switcher(true);
        var rows = Load(content);

        // The content reaches the last row's end (2 rows and their spacing).
        Assert.Equal(220f, Rt(content).rect.height);
        // Row tops are 10 and 10 + 100 + 10 = 120, each row 100 high, so the content ends at 220.
        Assert.Equal(new[] { 10f, 100f, 120f, 100f }, Layout(rows));
        string[] T(int i) => Texts.Select(f => Host.Get<TextMeshProUGUI>(rows[i], f).text).ToArray();
        // BTC is worth 2 × 512 = 1024 against a cost of 512, a 100% gain; ETH is worth 4 × 16 = 64
        // against 128, a −50% loss.
        Assert.Equal(new[] { "Bitcoin", "BTC " + 2f.ToString("N2"), 256f.ToString("C0"), 1024f.ToString("N2"), 1f.ToString("P1") }, T(0));
        Assert.Equal(new[] { "Ethereum", "ETH " + 4f.ToString("N2"), 32f.ToString("C0"), 64f.ToString("N2"), (-0.5f).ToString("P1") }, T(1));
        Assert.Same(coins["ETH"].PortSprite, Host.Get<Image>(rows[1], "portImage").sprite);
        // The gain sign colours both the link button and the gain text: green for BTC, red for
        // ETH.
        Assert.Equal(new[] { Color.green, Color.green, Color.red, Color.red },
            rows.SelectMany(r => new[] { Host.Get<Image>(r, "urlButtonImage").color, Host.Get<TextMeshProUGUI>(r, "gainText").color }));

        log.Clear();
        rows[1].OpenUrl();
        Assert.Equal("ETH", current.Value);
        // Opening ETH's link selects ETH and deactivates both other coins before activating it;
        // the all-caps switcher logs ETHEREUM.
        Assert.Equal(new[] { "-BTC", "-LTC", "+ETH", "ETHEREUM" }, log);
    }

    [Fact]
    public void SelectedRowGrowsAndMovesRowsBelowThenLaysBack()
    {
        var content = Portfolio();
        var rows = Load(content);

        rows[0].TriggerItemSelected();
        // Halfway through the 0.5 s animation, row 1 lies between its start at 120 and its end at
        // 170.
        Host.RunFor(0.25f);
        Assert.InRange(rows[1].RectTransform.GetInset(RectTransform.Edge.Top), 121f, 169f);
        // A selection while rows move is dropped.
        rows[1].TriggerItemSelected();
        Host.RunFor(0.3f);
        // Row 0 has grown to 150, pushing row 1 to 170 and the content to 270.
        Assert.Equal(new[] { 10f, 150f, 170f, 100f }, Layout(rows));
        Assert.Equal(270f, Rt(content).rect.height);

        // Selecting the grown row again shrinks it back.
        rows[0].TriggerItemSelected();
        Host.RunFor(0.55f);
        Assert.Equal(new[] { 10f, 100f, 120f, 100f }, Layout(rows));
        Assert.Equal(220f, Rt(content).rect.height);

        // Hidden mid-animation and shown again, the view still takes a selection.
        rows[1].TriggerItemSelected();
        Host.RunFor(0.25f);
        content.gameObject.SetActive(false);
        content.gameObject.SetActive(true);
        rows[0].TriggerItemSelected();
        Host.RunFor(0.55f);
        // Row 0 grows and row 1 keeps its normal height, so the interrupted selection of row 1
        // leaves no lasting effect.
        Assert.Equal(new[] { 10f, 150f, 170f, 100f }, Layout(rows));
    }

    [Fact]
    public void EmptyWalletShowsPortfolioEmptyAfterItsDelay()
    {
        var content = Portfolio();
        content.onShowPortfolioEmpty.AddListener(() => log.Add("empty"));
        Host.Activate(root);
        // With no holdings, the empty event waits its 1 s: absent at 0.9 s, present by 1.1 s.
        Host.RunFor(0.9f);
        Assert.Empty(log);
        Host.RunFor(0.2f);
        Assert.Equal(new[] { "empty" }, log);
    }

    /// <summary>
    /// A plain helper, not a Unity message: it activates the screen and runs one frame.
    /// </summary>
    void Start() { Host.Activate(root); Host.Frame(); }

    /// <summary>
    /// Makes a CurrencyGraph for a code and logs its activation as "id on" and its deactivation as
    /// "id off".
    /// </summary>
    CurrencyGraph Graph(string id)
    {
        var graph = C<CurrencyGraph>(root, "cryptoID", id);
        foreach (string s in new[] { "on", "off" })
            Host.Get<UnityEvent>(graph, s == "on" ? "OnActivated" : "OnDeactivated").AddListener(() => graphs.Add(id + " " + s));
        return graph;
    }

    [Fact]
    public void SwitcherStartsOnFirstCoinAndShowNextSwitchesHeaderIconGraph()
    {
        var switcher = Switcher(true);
        Image img = C<Image>(root), icon = C<Image>(root);
        var txt = C<TextMeshProUGUI>(root);
        var header = C<UIHeaderSwitcher>(root, "cryptoID", current, "currencyCollection", coins, "imgHeader", img, "txtHeader", txt);
        On(switcher, "OnCurrencyActivated").AddListener(header.UpdateHeader);
        C<UIIconSwitcher>(root, "cryptoID", current, "currencyCollection", coins, "iconImage", icon);
        var enabler = C<UICurrencyGraphEnabler>(root, "currencyGraph", Ids.Select(Graph).ToList(), "activeCryptoID", current,
            "isManualSubscription", false);
        Start();
        // On start the switcher activates the first coin, BTC, with no deactivation, and logs its
        // all-caps name.
        Assert.Equal(new[] { "+BTC", "BITCOIN" }, log);
        Assert.Same(coins["BTC"].icon, icon.sprite);
        // Ignored until the enabler is enabled.
        Assert.Empty(graphs);

        enabler.SetEnablerActive(true);
        switcher.ShowNext();
        Assert.Equal("ETH", current.Value);
        // ShowNext activates ETH before deactivating BTC, unlike the link path. The header, its
        // text colour and the icon take ETH's values.
        Assert.Equal(new[] { "+BTC", "BITCOIN", "+ETH", "-BTC", "ETHEREUM" }, log);
        Assert.Same(coins["ETH"].header, img.sprite);
        Assert.Equal(Color.green, txt.color);
        Assert.Same(coins["ETH"].icon, icon.sprite);
        // Once enabled, the enabler turns on only the current coin's graph and turns off the
        // others, in Ids order.
        Assert.Equal(new[] { "BTC off", "ETH on", "LTC off" }, graphs);
    }

    [Fact]
    public void SwitcherWrapsBothWays()
    {
        var switcher = Switcher(false);
        Start();
        log.Clear();

        // From BTC, previous wraps to LTC and next wraps back; names keep their case because
        // allCaps is false.
        switcher.ShowPrevious();
        switcher.ShowNext();
        Assert.Equal("BTC", current.Value);
        Assert.Equal(new[] { "+LTC", "-BTC", "Litecoin", "+BTC", "-LTC", "Bitcoin" }, log);
    }
}
