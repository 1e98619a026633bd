/*
 * Drives the market screen end to end against a local HTTP rate feed. Each test builds the
 * fetcher, graphs, marker and rate display through Build, and points the fetcher's URLs at a Feed
 * server. It scripts Feed.Answer per request, then advances host time with RunFor or RunUntil and
 * checks the recorded request URLs, stored collections, chart points and display text. Feed
 * records each request's path before answering, so tests can count requests and key answers to how
 * many have arrived. Each test instance starts its own Feed, which is closed on dispose. The last
 * test drives GraphTest alone, without the feed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using ChartAndGraph;
using CryptoKing;
using CybeVo;
using StandIns;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MarketDataTests : HostTest, IDisposable
    {
        // The rate feed, a real HTTP server: Answer gives the body for a URL, null for status 500.
        private sealed class Feed
        {
            private readonly HttpListener listener = new HttpListener();
            /// <summary>
            /// Fixed at construction from a port probed just before. Build appends paths such as
            /// "now" and "hist?ts=" to it, and it ends in a slash as HttpListener prefixes require.
            /// </summary>
            public readonly string Url = "http://127.0.0.1:" + FreePort() + "/";
            /// <summary>
            /// Every request's path and query in arrival order. Guarded by locking the list itself,
            /// both in Serve and in Count.
            /// </summary>
            public readonly List<string> Urls = new List<string>();
            /// <summary>
            /// Called under that lock after the URL is added, so inside Answer Urls.Count already
            /// includes the current request: it is 1 for the first.
            /// </summary>
            public Func<string, string> Answer;

            public Feed()
            {
                listener.Prefixes.Add(Url);
                listener.Start();
                // Serve is async void and returns at its first await, so the constructor does not
                // wait on it. The listener is started before the loop begins.
                Serve();
            }

            public int Count { get { lock (Urls) return Urls.Count; } }

            /// <summary>
            /// Binds port 0 on loopback so the OS assigns an unused port, reads it back, and
            /// releases it. The last test also uses it to get an address with nothing listening.
            /// </summary>
            public static int FreePort()
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                return port;
            }

            /// <summary>
            /// Loops until GetContextAsync throws, which happens once Close stops the listener.
            /// Each request is answered fully before the next is accepted.
            /// </summary>
            private async void Serve()
            {
                while (true)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); } catch { return; }
                    string body, url = context.Request.Url.PathAndQuery;
                    lock (Urls)
                    {
                        Urls.Add(url);
                        body = Answer(url);
                    }
                    // A null answer becomes status 500 with a placeholder body. The error tests
                    // expect the fetcher to report that through onRequestFailed.
                    byte[] bytes = Encoding.UTF8.GetBytes(body ?? "down");
                    context.Response.StatusCode = body == null ? 500 : 200;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }

            public void Close() { listener.Close(); }
        }

        private readonly Feed feed = new Feed();
        private GraphDataCollections history;
        private GraphDataCollection live;
        private GraphDetail detail;
        private DataFetchingProcessor fetch;
        private GraphChart histChart, liveChart;
        private DataCollectionController rateSource;
        private DataCollectionsController blank;
        private MarkerController markers;
        private RectTransform marker;
        private StringVariable selected;
        private TextMeshProUGUI rateText;
        private int histDone, liveDone;
        private readonly List<string> errors = new List<string>();
        private readonly List<float> rates = new List<float>();

        /// <summary>
        /// Stops the feed first, then runs the base test's own Dispose.
        /// </summary>
        void IDisposable.Dispose()
        {
            feed.Close();
            Dispose();
        }

        /// <summary>
        /// Builds the feed's JSON of USD prices per coin; for example, Usd(0.5) gives {"USD":
        /// {"BTC": 0.5, "ETH": 0.125}}. Invariant culture keeps the decimal point. The tests expect
        /// the app to store the inverse, so 0.5 reads as a rate of 2 and the default ETH price as
        /// 8.
        /// </summary>
        private static string Usd(double btc, double eth = 0.125)
        {
            return string.Format(CultureInfo.InvariantCulture, "{{\"USD\": {{\"BTC\": {0}, \"ETH\": {1}}}}}", btc, eth);
        }

        /// <summary>
        /// Creates a child of root named after T that carries T, then sets the named fields from
        /// alternating name/value pairs.
        /// </summary>
        private static T Add<T>(GameObject root, params object[] fields) where T : Component
        {
            return Host.Set(Host.Create(typeof(T).Name, root, typeof(T)).GetComponent<T>(), fields);
        }

        // The market screen: fetcher, history graph, live graph with its marker, rate display.
        private void Build(int intervalCount, int intervalInDays)
        {
            history = Host.Asset<GraphDataCollections>();
            live = Host.Asset<GraphDataCollection>();
            detail = Host.Asset<GraphDetail>("intervalInDays", intervalInDays, "intervalCount", intervalCount);
            selected = Host.Asset<StringVariable>("value", "BTC");
            FloatVariable rate = Host.Asset<FloatVariable>();
            StringReference selection = new StringReference { UseConstant = false, Variable = selected };
            GameObject root = Host.Create("Market");

            // The fetcher polls live data every 10 s. History requests append a Unix timestamp to
            // the hist URL, and the current rate comes from /now.
            fetch = Add<DataFetchingProcessor>(root, "liveUpdateInterval", 10f, "historicalDataCollections", history,
                "liveDataCollection", live, "historicalDataStreamUrl", feed.Url + "hist?ts=", "currentDataStreamUrl", feed.Url + "now");
            // The fetcher issues requests through this runner; the first test reads it back to
            // check that it is idle.
            Host.Set(fetch, "requestRunner", Host.Add<WebRequestRunner>(fetch.gameObject));
            fetch.onHistoricalDataInitialized.AddListener(() => histDone++);
            fetch.onLiveDataInitialized.AddListener(() => liveDone++);
            fetch.onRequestFailed.AddListener(errors.Add);

            histChart = Add<GraphChart>(root);
            histChart.DataSource.AddCategory("Default");
            // History path: collections go to a DataCollectionsController, whose
            // OnGraphDataUpdated feeds GraphController.UpdateGraph, which draws the Default
            // category.
            GraphController graph = Add<GraphController>(root, "graph", histChart);
            DataCollectionsController points = Add<DataCollectionsController>(root, "dataCollections", history);
            Host.Get<UnityEventHistGraphData>(points, "OnGraphDataUpdated").AddListener(graph.UpdateGraph);
            // A blank code only passes the updates on.
            blank = Add<DataCollectionsController>(root, "dataCollections", history, "code", "");

            liveChart = Add<GraphChart>(root);
            liveChart.DataSource.AddCategory("Bitcoin");
            LiveGraphController liveGraph = Add<LiveGraphController>(root, "graph", liveChart);
            // Live path: rateSource reads the selected code's rate from live through the
            // StringReference bound to selected. It raises OnRateUpdated, which feeds both the
            // rates log and the live chart.
            rateSource = Add<DataCollectionController>(root, "dataCollection", live, "cryptoID", selection, "cryptoRate", rate);
            UnityEventWithFloatParams onRate = Host.Get<UnityEventWithFloatParams>(rateSource, "OnRateUpdated");
            onRate.AddListener(rates.Add);
            onRate.AddListener(liveGraph.AddToGraph);

            marker = (RectTransform)Host.Create("Marker", root, typeof(RectTransform)).transform;
            marker.gameObject.SetActive(false);
            markers = Add<MarkerController>(root, "graph", liveChart, "marker", marker);

            // The displayed text comes from the rate variable. RateDisplayController writes it
            // when live data arrives, and each change is formatted invariantly and passed through
            // UICurrentRateDisplay into rateText.
            RateDisplayController display = Add<RateDisplayController>(root, "cryptoRate", rate, "dataCollection", live, "cryptoID", selection);
            fetch.onLiveDataInitialized.AddListener(display.UpdateRate);
            UICurrentRateDisplay line = Add<UICurrentRateDisplay>(root, "activeRateID", selection);
            rateText = Host.Add<TextMeshProUGUI>(line.gameObject);
            Host.Get<UnityEventWithStringParams>(line, "OnDisplayUpdated").AddListener(rateText.SetText);
            rate.OnValueChanged += value => line.UpdateDisplay(value.ToString(CultureInfo.InvariantCulture));

            // Activating the root and running one frame lets components start up before a test
            // issues requests.
            Host.Activate(root);
            Host.Frame();
        }

        [Fact]
        public void HistoryRequestsEachIntervalAndChartsOnePointPerCollectionReplacedOnUpdate()
        {
            Build(3, 7);
            feed.Answer = url => Usd(1.0 / (1 << feed.Urls.Count));  // request k answers a BTC rate of 2^k

            fetch.RequestHistoricalData(detail);
            Assert.True(Host.RunUntil(() => histDone == 1, 5f));
            Assert.False(Host.Get<WebRequestRunner>(fetch, "requestRunner").IsRequestRunning);
            Assert.Empty(blank.historicalData);

            // intervalCount 3 gives three requests: /now first, then history at 7 and at 14 days
            // back.
            Assert.Equal(3, feed.Count);
            Assert.Equal("/now", feed.Urls[0]);
            int[] stamps = new int[3];
            // stamps[0] is read after the requests, and each hist stamp must lie within 5 s before
            // the time recomputed here, because the URL was built earlier.
            stamps[0] = DateTime.Now.ToUnixTimestamp();
            for (int n = 1; n < 3; n++)
            {
                Assert.StartsWith("/hist?ts=", feed.Urls[n]);
                stamps[n] = int.Parse(feed.Urls[n].Substring(9));
                int expected = DateTime.Now.AddDays(-7 * n).ToUnixTimestamp();
                Assert.InRange(stamps[n], expected - 5, expected);
            }
            // Oldest first, each dated from its request's timestamp, holding every code's inverted rate.
            Assert.Equal(3, history.collections.Length);
            IReadOnlyList<DoubleVector3> points = histChart.DataSource.GetPoints("Default");
            Assert.Equal(3, points.Count);
            for (int i = 0; i < 3; i++)
            {
                GraphDataCollection collection = history.collections[i];
                int stamp = collection.date.ToUnixTimestamp();
                // Collection 0 is the 14-day request, answered third with 1/8, so BTC reads 8.
                // Collection 2 is /now, answered with 1/2, so it reads 2. ETH is always 1/0.125 =
                // 8.
                Assert.Equal(1 << (3 - i), collection["BTC"].Rate);
                Assert.Equal(8f, collection["ETH"].Rate);
                Assert.Equal(1 << (3 - i), points[i].y);
                Assert.Equal(stamp, points[i].x);
                Assert.InRange(stamp, stamps[2 - i] - (i == 2 ? 5 : 0), stamps[2 - i]);
            }

            feed.Answer = url => Usd(0.5);
            fetch.RequestHistoricalData(detail);
            Assert.True(Host.RunUntil(() => histDone == 2, 5f));
            // A second history run replaces the three points instead of appending; all now read
            // 1/0.5 = 2.
            Assert.Equal(new double[] { 2, 2, 2 }, histChart.DataSource.GetPoints("Default").Select(p => p.y));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void LiveRatesPollEveryIntervalAndFeedRateDisplayLiveGraphAndMarker()
        {
            // Build(1, 1) makes the history run a single /now request; live polling follows on the
            // 10 s interval.
            Build(1, 1);
            feed.Answer = url => Usd(0.5);
            fetch.RequestHistoricalData(detail);
            Assert.True(Host.RunUntil(() => histDone == 1, 5f));

            // At 9.5 s only the history request has arrived; the first poll must come before 10.5
            // s.
            Host.RunFor(9.5f);
            Assert.Equal(1, feed.Count);
            Assert.True(Host.RunUntil(() => liveDone == 1, 1f));
            Assert.Equal("/now", feed.Urls[1]);
            Assert.Equal(2f, live["BTC"].Rate);
            // The stored validity matches the 10 s poll interval.
            Assert.Equal(10f, Host.Get<float>(live, "dataValidityInSeconds"));
            Assert.Equal(new[] { 2f }, rates);
            Assert.Equal("2 = 1 BTC", rateText.text);
            IReadOnlyList<DoubleVector3> points = liveChart.DataSource.GetPoints("Bitcoin");
            Assert.Equal(2, points.Count);
            Assert.InRange(points[1].x - points[0].x, 79.0, 81.0);
            Assert.True(points[0].y == 2 && points[1].y == 2);

            markers.ToggleMarker();
            Assert.True(marker.gameObject.activeSelf);
            // With the chart at the origin, the marker takes the point's y of 2.
            Assert.Equal(2f, marker.position.y);

            // The chart scrolls; the next poll's changed answer redraws it, and the marker follows its point.
            liveChart.transform.position = new Vector3(0f, 100f, 0f);
            feed.Answer = url => Usd(0.25);
            Host.RunFor(9.5f);
            Assert.Equal(1, liveDone);
            Assert.True(Host.RunUntil(() => liveDone == 2, 1f));
            Assert.Equal(new[] { 2f, 4f }, rates);
            Assert.Equal("4 = 1 BTC", rateText.text);
            Assert.Equal(3, points.Count);
            Assert.Equal(4, points[2].y);
            // The marker stays on the point it marked: y 2 plus the chart's offset of 100 gives
            // 102.
            Assert.Equal(102f, marker.position.y);

            markers.ToggleMarker();
            Assert.False(marker.gameObject.activeSelf);
            markers.ToggleMarker();
            Assert.True(marker.gameObject.activeSelf);
            // Toggled off and on, the marker moves to the newest point: 4 + 100.
            Assert.Equal(104f, marker.position.y);

            selected.SetValue("ETH");
            // Switching the code and asking for the rate at once shows ETH's 1/0.125 = 8. The next
            // poll keeps that text, while OnRateUpdated logs 4 again.
            rateSource.UpdateCurrentRate();
            Assert.Equal("8 = 1 ETH", rateText.text);
            Assert.True(Host.RunUntil(() => liveDone == 3, 11f));
            Assert.Equal("8 = 1 ETH", rateText.text);
            Assert.Equal(new[] { 2f, 4f, 4f }, rates);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void HistoryErrorStatusReportsTheErrorDropsTheAnswersAndStartsNoPolling()
        {
            Build(3, 7);
            // The second request, the 7-day history, gets status 500.
            feed.Answer = url => feed.Urls.Count == 2 ? null : Usd(0.5);

            fetch.RequestHistoricalData(detail);
            Assert.True(Host.RunUntil(() => errors.Count == 1, 5f));
            Assert.Contains("500", errors[0]);
            Host.RunFor(30f);
            // After the failure there is no third request, nothing is stored or charted and
            // neither init event fires, even after 30 s.
            Assert.Equal(2, feed.Count);
            Assert.Empty(history.collections);
            Assert.Empty(histChart.DataSource.GetPoints("Default"));
            Assert.Equal(0, histDone + liveDone);
            Assert.Single(errors);

            // A direct live request still works after a failed history run: it fires at once, and
            // again with the next 10 s poll.
            fetch.RequestLiveData();
            Assert.True(Host.RunUntil(() => liveDone == 1, 1f));
            Assert.True(Host.RunUntil(() => liveDone == 2, 11f));
        }

        [Fact]
        public void LivePollFailureOrUnreachableFeedStopsPollingUntilRequestedAgain()
        {
            Build(1, 1);
            // Answers by arrival: the history /now gets 1/0.25 (rate 4), the first poll 1/0.5
            // (rate 2), the second poll a 500, and any later request 1/0.25.
            feed.Answer = url => feed.Urls.Count == 2 ? Usd(0.5) : feed.Urls.Count == 3 ? null : Usd(0.25);
            fetch.RequestHistoricalData(detail);
            Assert.True(Host.RunUntil(() => liveDone == 1, 12f));
            Assert.True(Host.RunUntil(() => errors.Count == 1, 11f));
            Assert.Contains("500", errors[0]);
            // After the failed poll, nothing is polled for 30 s and the last good rate of 2 is
            // kept.
            Host.RunFor(30f);
            Assert.Equal(3, feed.Count);
            Assert.Single(errors);
            Assert.Equal(2f, live["BTC"].Rate);
            Assert.Equal(new[] { 2f }, rates);

            // A freshly probed port with nothing listening makes the request fail without an HTTP
            // status; this failure also stops polling.
            Host.Set(fetch, "currentDataStreamUrl", "http://127.0.0.1:" + Feed.FreePort() + "/now");
            fetch.RequestLiveData();
            Assert.True(Host.RunUntil(() => errors.Count == 2, 5f));
            Assert.False(string.IsNullOrEmpty(errors[1]));
            Host.RunFor(30f);
            Assert.Equal(2, errors.Count);
            Assert.Equal(1, liveDone);

            // Restoring the URL and requesting again resumes: the fourth request reads rate 4 and
            // polls continue.
            Host.Set(fetch, "currentDataStreamUrl", feed.Url + "now");
            fetch.RequestLiveData();
            Assert.True(Host.RunUntil(() => liveDone == 2, 1f));
            Assert.Equal(4f, live["BTC"].Rate);
            Assert.True(Host.RunUntil(() => liveDone == 3, 11f));
        }

        [Fact]
        public void GraphTestAddsRandomRealtimePointsEveryDelayUntilEnded()
        {
            // GraphTest runs on its own chart and "Bitcoin" category, with no feed.
            GameObject root = Host.Create("Test", typeof(GraphChart), typeof(GraphTest));
            GraphChart chart = root.GetComponent<GraphChart>();
            chart.DataSource.AddCategory("Bitcoin");
            GraphTest test = Host.Set(root.GetComponent<GraphTest>(), "graph", chart);
            Host.Activate(root);
            Host.Frame();
            IReadOnlyList<DoubleVector3> points = chart.DataSource.GetPoints("Bitcoin");

            // BeginUpdate adds a point at once, then one every 3 s. Nothing new appears at 2.9 s
            // and one more by 3.1 s. By 303.1 s, points at 0, 3, …, 303 make 102.
            test.BeginUpdate();
            Assert.Single(points);
            Host.RunFor(2.9f);
            Assert.Single(points);
            Host.RunFor(0.2f);
            Assert.Equal(2, points.Count);
            Host.RunFor(300f);
            Assert.Equal(102, points.Count);
            // Values are whole numbers from -300 to 299, and more than nine distinct values show
            // that they vary.
            Assert.All(points, p => Assert.True(p.y >= -300 && p.y <= 299 && p.y == Math.Floor(p.y)));
            Assert.True(points.Select(p => p.y).Distinct().Count() > 9);

            // EndUpdate stops further additions.
            test.EndUpdate();
            Host.RunFor(30f);
            Assert.Equal(102, points.Count);
            Assert.Empty(Host.Exceptions);
        }
    }
}
