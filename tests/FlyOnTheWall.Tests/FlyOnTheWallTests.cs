/*
 * Tests FlyOnTheWall through its public fields and its three events. The constructor stores each
 * event's PropertyName in a list. xUnit builds a new instance for each test, so every test starts
 * with a new feed and empty lists. The ticker handler locks its list because in the async test the
 * events come from a thread-pool thread while the test thread reads the list.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading;
using Xunit;

namespace FlyOnTheWall.Tests
{
    public class FlyOnTheWallTests
    {
        /// <summary>
        /// Holds three headlines whose tickers are written as "(AAPL)", "(MSFT+)" and "( TSLA )";
        /// the assertions expect only the letters, one per line, each followed by CRLF.
        /// </summary>
        private const string Page = "<div><a class='anchors_link'>(AAPL)</a> Apple</div><div><a class='anchors_link'>(MSFT+)</a> Microsoft</div><div><a class='anchors_link'>( TSLA )</a> Tesla</div>";

        private readonly FlyOnTheWall feed = new FlyOnTheWall();
        private readonly List<string> tickers = new List<string>(), counts = new List<string>(), progress = new List<string>();

        public FlyOnTheWallTests()
        {
            feed.TickersPropertyChanged += (sender, e) => { lock (tickers) tickers.Add(e.PropertyName); };
            feed.CountsPropertyChanged += (sender, e) => counts.Add(e.PropertyName);
            feed.ProgressPropertyChanged += (sender, e) => progress.Add(e.PropertyName);
        }

        [Fact]
        public void StartSyncRequest_ReportsTheTickersCountAndProgressOfTheServedPage()
        {
            using (var server = new FeedServer { Page = Page })
            {
                feed.StartSyncRequest(server.Url);
            }
            Assert.Equal(new[] { "AAPL\r\nMSFT\r\nTSLA\r\n" }, tickers);
            Assert.Equal(new[] { "3" }, counts);
            // Progress reports each index from 0 to count - 1, so three tickers give "0", "1",
            // "2".
            Assert.Equal(new[] { "0", "1", "2" }, progress);
        }

        [Fact]
        public void Parser_KeepsTickersOfListedTypesAndClearsThemOnAPageWithoutHeadlines()
        {
            feed._fullPage = Page;
            feed.Parser();
            Assert.Equal("AAPL\r\nMSFT\r\nTSLA\r\n", feed.tickers);

            // With a type outside the feed's list, parsing a new page leaves tickers and counts as
            // they were.
            feed._typeNews = "Unknown";
            feed._fullPage = "<a class='anchors_link'>(IBM)</a>";
            feed.Parser();
            Assert.Equal("AAPL\r\nMSFT\r\nTSLA\r\n", feed.tickers);
            Assert.Equal(3, feed.counts);

            // A page with no ticker anchors sets tickers to null and raises the ticker event once
            // more, with null.
            feed._fullPage = "<p>No news</p>";
            feed.Parser();
            Assert.Null(feed.tickers);
            Assert.Equal(new[] { "AAPL\r\nMSFT\r\nTSLA\r\n", null }, tickers);
        }

        [Fact]
        public void AsyncResponses_ParseTheFirstPageAndAChangedOneButNotTheSameOneAgain()
        {
            using (var server = new FeedServer { Page = Page })
            {
                feed.StartAsyncRequest(server.Url);
                // Polls for up to 100 × 100 ms, about 10 seconds, for the first response.
                for (int wait = 0; wait < 100 && tickers.Count == 0; wait++)
                    Thread.Sleep(100);
                Assert.Equal(new[] { "AAPL\r\nMSFT\r\nTSLA\r\n" }, tickers);

                // The same page again raises no ticker event. Only the changed page below is
                // parsed again.
                FinishRequest(server.Url);
                Assert.Single(tickers);

                server.Page = "<a class='anchors_link'>(IBM)</a>";
                FinishRequest(server.Url);
                Assert.Equal(new[] { "AAPL\r\nMSFT\r\nTSLA\r\n", "IBM\r\n" }, tickers);
            }
        }

        /// <summary>
        /// Hands FinishWebRequest a response as StartAsyncRequest does, on this thread, so that
        /// the test knows when it is done.
        /// </summary>
        private void FinishRequest(string url)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            // No callback is given to BeginGetResponse, so only this call runs FinishWebRequest;
            // the request itself goes in as the async state.
            feed.FinishWebRequest(request.BeginGetResponse(null, request));
        }
    }
}
