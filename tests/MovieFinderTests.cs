/*
 * Tests the site recipes offline: Find picks a recipe by address with ChooseSolution and hands
 * FindMovie a page given as text, so nothing is fetched. Cases cover the address and name each
 * recipe reads, the null result when a page has no address, the order in which recipes are chosen,
 * the clean-ups some recipes apply to addresses and titles, and YouTube's choice from its format
 * map.
 */
using System;
using ClipExtractor.Business.SitesParsing;
using MovieFinder;
using MovieFinder.ExtendedSolutions;
using NUnit.Framework;

namespace Tests
{
    public class MovieFinderTests
    {
        private static Movie Find(string url, string page, bool hdIfPossible)
        {
            ExtendedFinder finder = new ExtendedFinder(false, hdIfPossible);
            // The limit is off here; hdIfPossible is the only switch a case sets.
            return finder.FindMovie(url, page, finder.ChooseSolution(url));
        }

        [TestCase("http://www.yuvutu.com/video/1", "<title>Clip one</title><embed flashvars=\"file=http://media.yuvutu.com/1.flv&autostart=1\">", "http://media.yuvutu.com/1.flv", "Clip one")]
        [TestCase("http://video.google.com/videoplay?docid=-123", "", "http://video.google.com/videodownload?docid=-123", "Unknown")]
        [TestCase("http://www.youporn.com/watch/2/", "<title>Two</title><a href=\"http://download.youporn.com/v/2.flv?x=1\">Download</a>", "http://download.youporn.com/v/2.flv?x=1", "Two")]
        [TestCase("http://www.xvideos.com/video3/", "<title>Three</title>flv_url=http%3A%2F%2Fvid.xvideos.com%2F3.flv&amp;url_bigthumb=x", "http://vid.xvideos.com/3.flv", "Three")]
        [TestCase("http://www.comedycentral.com/videos/4", "<title>Four</title>videoPath: 'http://media.comedycentral.com/4.flv',", "http://media.comedycentral.com/4.flv", "Four")]
        [TestCase("http://crackle.com/c/Show/Title/2345678", "", "http://media.crackle.com/2345678.flv", "Unknown")]
        [TestCase("http://crackle.com/c/Show/Title", "<title>Five</title><embed flashvars=\"id=2345678\">", "http://media.crackle.com/2345678.flv", "Five")]
        [TestCase("http://vids.myspace.com/video/6", "<title>Six</title>{\"videoUrl\": \"http://vids.myspace.com/6.flv\"}", "http://vids.myspace.com/6.flv", "Six")]
        [TestCase("http://www.collegehumor.com/video/7", "<title>Seven</title><file>http://media.collegehumor.com/7.flv</file>", "http://media.collegehumor.com/7.flv", "Seven")]
        [TestCase("http://www.megavideo.com/?v=8", "<title>Eight</title>flashvars.file = \"http://www.megavideo.com/files/8.flv\";", "http://www.megavideo.com/files/8.flv", "Eight")]
        [TestCase("http://www.slideshare.net/v/9", "<title>Nine</title>{\"videoFile\": \"http://cdn.slideshare.net/9.flv\"}", "http://cdn.slideshare.net/9.flv", "Nine")]
        [TestCase("http://www.xtube.com/watch.php?v=10", "<title>Ten</title>video_url = \"http://video.xtube.com/10.flv\";", "http://video.xtube.com/10.flv", "Ten")]
        [TestCase("http://www.streetfire.net/video/11.htm", "<title>Eleven</title><embed src=\"/p.swf?video=http%3A%2F%2Fvideos.streetfire.net%2F11.flv&amp;a=1\">", "http://videos.streetfire.net/11.flv", "Eleven")]
        [TestCase("http://vimeo.com/12", "<title>Twelve</title>{\"sd\":\"http://vimeo.example/sd.mp4\",\"hd\":\"http://vimeo.example/hd.mp4\"}", "http://vimeo.example/hd.mp4", "Twelve")]
        [TestCase("http://www.redtube.com/13", "<title>Thirteen</title><video><source src=\"http://img.redtube.com/13.mp4\" type=\"video/mp4\">", "http://img.redtube.com/13.mp4", "Thirteen")]
        public void SiteParserReadsTheAddressAndName(string url, string page, string movieUrl, string name)
        {
            Movie movie = Find(url, page, true);

            Assert.AreEqual(movieUrl, movie.MovieUrl);
            Assert.AreEqual(name, movie.Name);
            // None of these recipes finds a description in these pages, so every case gets the
            // "Unknown" fallback.
            Assert.AreEqual("Unknown", movie.Description);
        }

        [Test]
        public void SiteParserGivesNullWithoutAnAddress()
        {
            // A title without a movie address gives null rather than a movie with an empty
            // address.
            Assert.IsNull(Find("http://www.xtube.com/watch.php?v=10", "<title>Ten</title>", true));
            Assert.IsNull(Find("http://crackle.com/c/Show/Title", "<title>Five</title>", true));
        }

        [Test]
        public void VimeoGivesTheSdAddressWithoutHd()
        {
            Assert.AreEqual("http://vimeo.example/sd.mp4", Find("http://vimeo.com/12", "{\"sd\":\"http://vimeo.example/sd.mp4\",\"hd\":\"http://vimeo.example/hd.mp4\"}", false).MovieUrl);
        }

        [Test]
        public void SpikeAndMetacafeParsersReadTheirPlayerVariables()
        {
            Movie spike = new SpikeSolution().GetMovie("http://www.spike.com/video/1", "<title>S</title>flvUrl=http://media.spike.com/1.flv?a=1$b=2\"");
            Movie metacafe = new MetacafeSolution().GetMovie("http://www.metacafe.com/watch/2/", "<title>M</title>mediaURL=http%3A%2F%2Fv.mccont.com%2F2.flv&amp;x=1");

            // Spike's "$" separators become "&"; Metacafe's mediaURL is percent-decoded and cut at
            // "&amp;".
            Assert.AreEqual("http://media.spike.com/1.flv?a=1&b=2", spike.MovieUrl);
            Assert.AreEqual("http://v.mccont.com/2.flv", metacafe.MovieUrl);
        }

        [Test]
        public void RecipeIsChosenByAddressFirstMatchWinning()
        {
            ExtendedFinder finder = new ExtendedFinder(false, true);

            // A metacafe address with the yt- prefix matches the YouTube recipe before the plain
            // Metacafe one; an address no recipe matches gives null.
            Assert.AreEqual((int)SolutionsManager.SourceSites.YoutubeFromMetacafe, finder.ChooseSolution("http://www.metacafe.com/watch/yt-abc/clip/").Id);
            Assert.AreEqual((int)SolutionsManager.SourceSites.Metacafe, finder.ChooseSolution("http://www.metacafe.com/watch/123/clip/").Id);
            Assert.IsNull(finder.ChooseSolution("http://www.example.com/video/1"));
        }

        [Test]
        public void PlainRecipesApplyTheirCustomization()
        {
            Movie metacafe = Find("http://www.metacafe.com/watch/123/clip/", "<title>Meta clip</title><embed src=\"http://v.mccont.com/ItemFiles/123.flv\">", true);
            Movie spike = Find("http://www.spike.com/video/12", "<title>\n  Spike: clip\n</title><embed flashvars=\"flvUrl=http://media.spike.com/12.flv?a=1$b=2\">", true);

            // Metacafe's v. host prefix is swapped for rtl.; Spike's title is trimmed of line
            // breaks and spaces and its ": " becomes " - ".
            Assert.AreEqual("http://rtl.mccont.com/ItemFiles/123.flv", metacafe.MovieUrl);
            Assert.AreEqual("Meta clip", metacafe.Name);
            Assert.AreEqual("http://media.spike.com/12.flv?a=1&b=2", spike.MovieUrl);
            Assert.AreEqual("Spike - clip", spike.Name);
            // Double quotes in a title become single quotes and "|" becomes "-".
            Assert.AreEqual("A 'quoted' clip - site", Find("http://www.metacafe.com/watch/124/clip/", "<title>A \"quoted\" clip | site</title><embed src=\"http://v.mccont.com/ItemFiles/124.flv\">", true).Name);
        }

        [TestCase(true, "http://v.example/18.mp4")]
        [TestCase(false, "http://v.example/34.flv")]
        public void YouTubeChoosesTheFormatFromTheMap(bool hdIfPossible, string movieUrl)
        {
            // The map lists entries 5, 34 and 18 in that order; with HD wanted the 18 entry is
            // picked, otherwise the 34 entry.
            string page = "<meta name=\"title\" content=\"Clip\"><embed flashvars=\"fmt_url_map=5%7Chttp%3A%2F%2Fv.example%2F5.flv%2C34%7Chttp%3A%2F%2Fv.example%2F34.flv%2C18%7Chttp%3A%2F%2Fv.example%2F18.mp4&video_id=abc&t=tok\">";

            Movie movie = Find("http://www.youtube.com/watch?v=abc", page, hdIfPossible);

            Assert.AreEqual(movieUrl, movie.MovieUrl);
            Assert.AreEqual("Clip", movie.Name);
        }
    }
}
