using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using ClipExtractor.Shared.Data;

namespace ClipExtractor.Business.SitesParsing
{
    /// <summary>
    /// Holds the recipes of the supported sites.
    /// </summary>
    public static class SolutionsManager
    {
        /// <summary>
        /// Supported sites; each value is the Id of the site's recipe.
        /// </summary>
        public enum SourceSites
        {
            YouTube = 1,
            YoutubeFromMetacafe = 2,
            Metacafe = 3,
            Dalymotion = 4,
            Ivideon = 5,
            YuVuTu = 6,
            GoogleVideo = 7,
            YouPorn = 8,
            XVideos = 9,
            ComedyCentral = 10,
            Spike = 11,
            Crackle = 12,
            MySpace = 13,
            CollegeHumor = 14,
            MegaVideo = 15,
            SlideShare = 16,
            XTube = 17,
            StreetFire = 18,
            Vimeo = 19,
            RedTube = 20
        }

        /// <summary>
        /// All recipes in the order ExtendedFinder tries them: the first whose address pattern
        /// matches wins, so YoutubeFromMetacafe stands before Metacafe.
        /// </summary>
        public static List<SiteSolution> GetAllSolutions()
        {
            List<SiteSolution> solutions = new List<SiteSolution>();

            // The plain patterns serve YouTube clips found through Metacafe: the address pattern
            // captures the query of the watch_fullscreen address, "?" included.
            SiteSolution youTube = Extended(SourceSites.YouTube, @"youtube\.com/");
            youTube.MovieUrlRegEx = @"watch_fullscreen(\?.+?)['""]";
            youTube.MovieUrlExtCustomization = true;
            youTube.MovieNameRegEx = @"<meta name=""title"" content=""(.*?)"">";
            youTube.MovieDescriptionRegEx = @"<meta name=""description"" content=""(.*?)"">";
            solutions.Add(youTube);

            solutions.Add(Extended(SourceSites.YoutubeFromMetacafe, @"metacafe\.com/watch/yt-"));
            solutions.Add(new SiteSolution
            {
                Id = (int)SourceSites.Metacafe,
                SolutionName = SourceSites.Metacafe.ToString(),
                SiteUrlRegEx = @"metacafe\.com/",
                MovieUrlRegEx = @"ItemFiles/([^""'&\s]+)",
                MovieUrlExtCustomization = true,
                MovieNameRegEx = @"<title>(.+?)</title>",
                MovieDescriptionRegEx = @"<meta name=""description"" content=""(.*?)""",
            });
            // The player's address is written with "$" for "&"; a page without it may embed a
            // YouTube clip, whose id redirect 1 captures.
            solutions.Add(new SiteSolution
            {
                Id = (int)SourceSites.Spike,
                SolutionName = SourceSites.Spike.ToString(),
                SiteUrlRegEx = @"spike\.com/",
                MovieUrlRegEx = @"flvUrl=(http://[^""'&\s]+)",
                MovieUrlExtCustomization = true,
                MovieNameRegEx = @"<title>\s*(.+?)\s*</title>",
                MovieNameRegExOptions = RegexOptions.Singleline | RegexOptions.IgnoreCase,
                MovieDescriptionRegEx = @"<meta name=""description"" content=""(.*?)""",
                RedirectUrls = new List<RedirectUrl> { new RedirectUrl { Id = 1, UrlString = @"youtube\.com/v/([\w-]+)", RequiredExtCustomization = true } },
            });
            solutions.Add(Extended(SourceSites.Dalymotion, @"dailymotion\.com/"));
            solutions.Add(Extended(SourceSites.Ivideon, @"ivideon\.com/"));
            solutions.Add(Extended(SourceSites.YuVuTu, @"yuvutu\.com/"));
            solutions.Add(Extended(SourceSites.GoogleVideo, @"video\.google\.com/"));
            // The site shows its videos only to a visitor who has confirmed the age.
            SiteSolution youPorn = Extended(SourceSites.YouPorn, @"youporn\.com/");
            youPorn.SiteCookies = new List<Cookie> { new Cookie("age_verified", "1", "/", ".youporn.com") };
            solutions.Add(youPorn);
            solutions.Add(Extended(SourceSites.XVideos, @"xvideos\.com/"));
            solutions.Add(Extended(SourceSites.ComedyCentral, @"comedycentral\.com/"));
            solutions.Add(Extended(SourceSites.Crackle, @"crackle\.com/"));
            solutions.Add(Extended(SourceSites.MySpace, @"myspace\.com/"));
            solutions.Add(Extended(SourceSites.CollegeHumor, @"collegehumor\.com/"));
            solutions.Add(Extended(SourceSites.MegaVideo, @"megavideo\.com/"));
            solutions.Add(Extended(SourceSites.SlideShare, @"slideshare\.net/"));
            solutions.Add(Extended(SourceSites.XTube, @"xtube\.com/"));
            solutions.Add(Extended(SourceSites.StreetFire, @"streetfire\.net/"));
            solutions.Add(Extended(SourceSites.Vimeo, @"vimeo\.com/"));
            solutions.Add(Extended(SourceSites.RedTube, @"redtube\.com/"));

            return solutions;
        }

        public static SiteSolution GetSolution(SourceSites site)
        {
            return GetAllSolutions().Find(delegate(SiteSolution solution) { return solution.Id == (int)site; });
        }

        /// <summary>
        /// A recipe whose movie a parser of ExtendedSolutions finds.
        /// </summary>
        private static SiteSolution Extended(SourceSites site, string siteUrlRegEx)
        {
            return new SiteSolution { Id = (int)site, SolutionName = site.ToString(), SiteUrlRegEx = siteUrlRegEx, ExtendedSolutionRequired = true };
        }
    }
}
