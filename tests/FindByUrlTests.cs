/*
 * Exercises ExtendedFinder.FindByUrl and a few of its helpers end to end, with site pages and the
 * online finder answering from SiteStub. Found wires MovieFound the same way Download does and
 * relies on FindByUrl having raised it before returning; failures come out of FindByUrl as
 * exceptions, which the tests catch with Assert.Throws. Each test serves the pages it needs under
 * their exact addresses, so an address the finder builds differently is simply not found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ClipExtractor.Shared.Helpers;
using MovieFinder;
using MovieFinder.ExtendedSolutions;
using MovieFinder.Tools;
using NUnit.Framework;

namespace Tests
{
    /// <summary>
    /// FindByUrl end to end, with the sites and the online finder service served by the stand-in.
    /// </summary>
    public class FindByUrlTests
    {
        /// <summary>
        /// Title "Clip" and a map whose 34 entry decodes to a flv address; video_id abc and token
        /// tok are what the mp4 check below builds its request from.
        /// </summary>
        private const string YouTubePage = "<meta name=\"title\" content=\"Clip\"><embed flashvars=\"fmt_url_map=34%7Chttp%3A%2F%2Fv.example%2F34.flv&video_id=abc&t=tok\">";
        private SiteStub sites;

        [OneTimeSetUp]
        public void StartSites()
        {
            sites = new SiteStub();
        }

        [OneTimeTearDown]
        public void StopSites()
        {
            sites.Dispose();
        }

        /// <summary>
        /// The movie that FindByUrl hands to MovieFound.
        /// </summary>
        private static Movie Found(string url, bool limitEnabled = false, bool hdIfPossible = false)
        {
            ExtendedFinder finder = new ExtendedFinder(limitEnabled, hdIfPossible);
            Movie found = null;
            finder.MovieFound += delegate { found = finder.Result; };
            finder.FindByUrl(url);
            return found;
        }

        [Test]
        public void YouTubePageWithAFormatMap()
        {
            sites.Put("http://www.youtube.com/watch?v=abc", YouTubePage);

            // No scheme in the address and the limit on: YouTube is still found, so the limit does
            // not refuse it.
            Movie movie = Found("www.youtube.com/watch?v=abc", true);

            Assert.AreEqual("http://v.example/34.flv", movie.MovieUrl);
            Assert.AreEqual("Clip", movie.Name);
        }

        [Test]
        public void SecureAddressIsFetchedAsItIs()
        {
            sites.Put("https://www.youtube.com/watch?v=abc", YouTubePage);
            // The stand-in's certificate is made at its start.
            System.Net.ServicePointManager.ServerCertificateValidationCallback = delegate { return true; };
            try
            {
                Assert.AreEqual("http://v.example/34.flv", Found("https://www.youtube.com/watch?v=abc").MovieUrl);
            }
            finally
            {
                // Restores default certificate checking so later tests in the run are not
                // affected.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = null;
            }
        }

        [Test]
        public void YouTubePageWithoutAMapAsksForTheVideoInfo()
        {
            sites.Put("http://www.youtube.com/watch?v=info1", "<html></html>");
            // With no map in the page, the finder asks get_video_info with the video id; the
            // reply's title "Info+clip" is form-decoded to "Info clip".
            sites.Put("http://www.youtube.com/get_video_info?&video_id=info1", "fmt_url_map=34%7Chttp%3A%2F%2Fv.example%2Finfo1.flv&token=tok&title=Info+clip");

            Movie movie = Found("http://www.youtube.com/watch?v=info1");

            Assert.AreEqual("http://v.example/info1.flv", movie.MovieUrl);
            Assert.AreEqual("Info clip", movie.Name);
        }

        [Test]
        public void MetacafeAddressOfAYouTubeClipUsesTheYouTubePlainPatterns()
        {
            sites.Put("http://www.youtube.com/watch?v=mc1", "<meta name=\"title\" content=\"From metacafe\"><script>var fullscreenUrl = '/watch_fullscreen?fs=1&video_id=mc1&t=tok';</script>");

            // A yt- metacafe address is read as the YouTube clip mc1; the fullscreen path's query
            // is kept and put on get_video.
            Movie movie = Found("http://www.metacafe.com/watch/yt-mc1/from_metacafe/");

            Assert.AreEqual("http://youtube.com/get_video?fs=1&video_id=mc1&t=tok", movie.MovieUrl);
            Assert.AreEqual("From metacafe", movie.Name);
        }

        [Test]
        public void SpikePageEmbeddingAYouTubeClipEndsWithTheClip()
        {
            sites.Put("http://www.youtube.com/watch?v=abc", YouTubePage);
            sites.Put("http://www.spike.com/video/embeds", "<title>Spike</title><embed src=\"http://www.youtube.com/v/abc&hl=en\">");

            // The Spike page only embeds the player for abc, so the finder follows it to that
            // YouTube page and returns its movie.
            Movie movie = Found("http://www.spike.com/video/embeds");

            Assert.AreEqual("http://v.example/34.flv", movie.MovieUrl);
        }

        [Test]
        public void DailyMotionPageTakesTheWidestEntry()
        {
            // Two entries split by "||", each percent-decoded and ending in "@@spark"; the 512x384
            // one wins over 320x240, and the title loses its "Dailymotion - " prefix and " - a
            // video" suffix.
            sites.Put("http://www.dailymotion.com/video/x1", "<title>Dailymotion - Funny cat - a video</title><script>so.addVariable(\"video\", \"%2Fcdn%2FH264-320x240%2Fx1.mp4%40%40spark||%2Fcdn%2FH264-512x384%2Fx1.mp4%40%40spark\");</script>");

            Movie movie = Found("http://www.dailymotion.com/video/x1");

            Assert.AreEqual("http://www.dailymotion.com/cdn/H264-512x384/x1.mp4", movie.MovieUrl);
            Assert.AreEqual("Funny cat", movie.Name);
        }

        [Test]
        public void DailyMotionPageWithATvigleEmbedAsksForItsXml()
        {
            sites.Put("http://www.dailymotion.com/video/tv1", "<title>Dailymotion - Tvigle clip</title><param name=\"flashvars\" value=\"srv=pub.tvigle.ru&id=123&prt=abc\"/>\n<p>more</p>");
            // The srv, id and prt flashvars build the XML request, with mode=1 added; the video's
            // videoLink attribute becomes the movie address.
            sites.Put("http://pub.tvigle.ru/xml/index.php?prt=abc&id=123&mode=1", "<videos><video videoLink=\"http://pub.tvigle.ru/v/123.flv\"/></videos>");

            Assert.AreEqual("http://pub.tvigle.ru/v/123.flv", Found("http://www.dailymotion.com/video/tv1").MovieUrl);
        }

        [Test]
        public void OnlineLookupWhenTheRecipeFindsNothing()
        {
            sites.Put("http://www.yuvutu.com/video/online", "<title>Online</title><a href=\"http://media.example/a.mp4\">mp4</a> <a href=\"http://media.example/a.flv\">flv</a>");
            sites.Put("http://www.yuvutu.com/video/none", "<title>None</title>");

            // The recipe finds nothing on these pages, so the online lookup is used: with HD on
            // the mp4 link is taken, with HD off the flv link, and the page title is the name; a
            // page with no link ends in MovieNotFoundException.
            Assert.AreEqual("http://media.example/a.mp4", Found("http://www.yuvutu.com/video/online", false, true).MovieUrl);
            Assert.AreEqual("http://media.example/a.flv", Found("http://www.yuvutu.com/video/online", false, false).MovieUrl);
            Assert.AreEqual("Online", Found("http://www.yuvutu.com/video/online").Name);
            Assert.Throws<MovieNotFoundException>(() => Found("http://www.yuvutu.com/video/none"));
        }

        [Test]
        public void UnsupportedSiteAndLimitAreRefused()
        {
            // A site with no recipe raises SiteIsNotSupportedException; with the limit on, Vimeo
            // raises a LimitException whose message names it.
            Assert.Throws<SiteIsNotSupportedException>(() => Found("http://www.example.com/video/1"));

            LimitException limit = Assert.Throws<LimitException>(() => Found("http://vimeo.com/12", true));
            StringAssert.Contains("Vimeo", limit.Message);
        }

        [Test]
        public void GetYoutubeMovieAsksWhetherTheMp4IsPresent()
        {
            // A 1 << 20 = 1048576-byte body at the fmt=18 address for abc and token tok; the
            // Mp4Present check asks for this address.
            sites.Put("http://www.youtube.com/get_video?video_id=abc&t=tok&fmt=18", new byte[1 << 20]);

            // Each check hands its connection back, or the third waits for one until it times out.
            for (int i = 0; i < 2; i++)
                new YouTubeSolution().GetYoutubeMovie("http://www.youtube.com/watch?v=abc", YouTubePage);
            YoutubeMovie present = new YouTubeSolution().GetYoutubeMovie("http://www.youtube.com/watch?v=abc", YouTubePage);
            // Same page with token other: nothing is served for that address, so Mp4Present is
            // false.
            YoutubeMovie absent = new YouTubeSolution().GetYoutubeMovie("http://www.youtube.com/watch?v=abc", YouTubePage.Replace("t=tok", "t=other"));

            Assert.AreEqual("abc", present.VideoId);
            // FmtUrlMap holds the map decoded but not split: entry number, "|", address.
            Assert.AreEqual("34|http://v.example/34.flv", present.FmtUrlMap);
            Assert.AreEqual("Clip", present.Title);
            Assert.IsTrue(present.Mp4Present);
            Assert.IsFalse(absent.Mp4Present);
        }

        [Test]
        public void SearchInContentFindsEachFlvAlone()
        {
            // Two links plus a repeat of the first on a new line: the repeat is dropped, order
            // follows first appearance, and each name is the address path after the host.
            List<Movie> movies = new ExtendedFinder(false, false).SearchInContent("<a href=\"http://a.example/1.flv\">1</a> <a href=\"http://a.example/2.flv\">2</a>\nhttp://a.example/1.flv");

            Assert.AreEqual(new[] { "http://a.example/1.flv", "http://a.example/2.flv" }, movies.ConvertAll(m => m.MovieUrl));
            Assert.AreEqual("/2.flv", movies[1].Name);
        }

        [Test, Apartment(System.Threading.ApartmentState.STA)]
        public void ChooseMovieGivesThePickedItem()
        {
            List<Movie> movies = new List<Movie> { new Movie { Name = "one" }, new Movie { Name = "two" } };
            // A Windows Forms timer ticks only while messages are pumped, so it runs inside
            // ChooseMovie's form; it picks the second entry and clicks the form's first button.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    ComboBox list = form.Controls.OfType<ComboBox>().FirstOrDefault();
                    if (list == null) continue;
                    timer.Stop();
                    list.SelectedIndex = 1;
                    form.Controls.OfType<Button>().First().PerformClick();
                    return;
                }
            };
            timer.Start();

            // AreSame: ChooseMovie must return the listed instance itself.
            Assert.AreSame(movies[1], new ExtendedFinder(false, false).ChooseMovie(movies));
        }
    }
}
