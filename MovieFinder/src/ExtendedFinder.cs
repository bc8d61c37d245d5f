/*
 * Turns a page URL into a Movie. FindByUrl adds a scheme if there is none and picks the first
 * SiteSolution whose URL regex matches. It downloads the page with GetPageContent, then extracts
 * the clip with a per-site class (GetWithExtendedSolution) or with the solution's own regexes
 * (GetWithinSolution). If no usable movie URL results, it asks External.WebFinder, stores the
 * movie in result and raises MovieFound. GetWithinSolution can follow a redirect by calling
 * FindByUrl again on the same instance, so both calls share result and alreadyFound. Separately,
 * SearchClipsUrls, SearchInContent and ChooseMovie collect .flv links from page text and let the
 * user pick one.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.IO;
using System.Collections.Generic;
using System.Web.Services;
using ClipExtractor.Business.SitesParsing;
using ClipExtractor.Shared.Helpers;
using ClipExtractor.Shared.Data;
using System.Windows.Forms;
using System.Globalization;

namespace MovieFinder
{
    /// <summary>
    /// Class for search Url by solution
    /// </summary>
    public class ExtendedFinder
    {
        /// <summary>
        /// Called when found some
        /// </summary>
        public event FinderEventHandler MovieFound;

        /// <summary>
        /// Set to true only after MovieFound has been raised with at least one handler attached,
        /// and never reset. From then on, every FindByUrl on this instance returns right after
        /// FindMovie without touching result.
        /// </summary>
        private bool alreadyFound = false;
        /// <summary>
        /// Holds the movie of the last successful FindByUrl. It stays null until then and is set
        /// before MovieFound fires.
        /// </summary>
        private Movie result;

        /// <summary>
        /// Found movie
        /// </summary>
        public Movie Result
        {
            get
            {
                return result;
            }
        }

        /// <summary>
        ///  Load HD Quality from service
        /// </summary>
        private bool downloadHDIfPossible = true;

        /// <summary>
        /// Allow only YouTube when enabled
        /// </summary>
        private bool limitEnabled = false;


        /// <summary>
        /// Create new instance of ExtendedFinder
        /// </summary>
        public ExtendedFinder(bool limitEnabled, bool  hdIfPossible)
        {
            this.downloadHDIfPossible = hdIfPossible;
            this.limitEnabled = limitEnabled;
        }

        /// <summary>
        /// Find movie by Url
        /// </summary>
        public void FindByUrl(string url)
        {
            if (!url.ToLower().StartsWith("http://") && !url.ToLower().StartsWith("https://"))
            {
                url = "http://" + url;
            }

            try
            {
                // Returns the first solution in list order whose regex matches, so an earlier,
                // broader pattern wins over a later, more specific one.
                SiteSolution solution = ChooseSolution(url);
                //Обработка исключения, если заданный сайт не поддерживается
                if (solution == null)
                    throw new SiteIsNotSupportedException();
                //Обработка исключения, если режим лимита включен, а сайт не поддерживан
                if (limitEnabled)
                {
                    // In limit mode every solution except YouTube is rejected. The thrown
                    // LimitException carries the solution name under the "solutionName" key of its
                    // Data dictionary.
                    if (solution != null)
                        if (solution.Id != (int)SolutionsManager.SourceSites.YouTube)
                        {
                            LimitException limitException = new LimitException();
                            limitException.Data.Add("solutionName", solution.SolutionName);
                            throw limitException;
                        }
                }

                // For some solutions this returns an empty string without any request (see
                // GetPageContent), and the per-site code then works from the URL alone.
                string pageContent = GetPageContent(url, solution);

                Movie movie = FindMovie(url, pageContent, solution);

                // Redirects call FindByUrl again from inside GetWithinSolution. The inner call
                // raises the event and sets the flag, so the outer call stops here, before the
                // online lookup, and does not replace the result.
                if (alreadyFound) return;

                // A movie without a MovieUrl counts as not found. The online service is then asked
                // with the normalized URL, using its HQ lookup when HD was requested, and a second
                // empty result throws MovieNotFoundException.
                if (movie == null || string.IsNullOrEmpty(movie.MovieUrl))
                {
                    movie = (this.downloadHDIfPossible) ? External.WebFinder.Current.FindHQ(url) : External.WebFinder.Current.Find(url);

                    if (movie == null || string.IsNullOrEmpty(movie.MovieUrl))
                        throw new MovieNotFoundException();
                }

                // Result is assigned before the event so handlers can read it. The flag is set
                // only when a handler exists, so without subscribers a redirect's outer call goes
                // on to the online lookup and overwrites the result.
                result = movie;
                if (MovieFound != null)
                {
                    MovieFound(this, EventArgs.Empty);
                    alreadyFound = true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Choose solution for url
        /// </summary>
        public SiteSolution ChooseSolution(string url)
        {
            // A Regex is built for every solution on each call, with IgnoreCase. The method
            // returns null when no pattern matches, which FindByUrl turns into
            // SiteIsNotSupportedException.
            List<SiteSolution> solutionsList = SolutionsManager.GetAllSolutions();
            foreach (SiteSolution solution in solutionsList)
            {
                Regex siteRegex = new Regex(solution.SiteUrlRegEx, RegexOptions.IgnoreCase);
                if (siteRegex.IsMatch(url))
                    return solution;
            }
            return null;
        }

        /// <summary>
        /// Find movie within solution
        /// </summary>
        public Movie FindMovie(string url, string pageContent, SiteSolution currentSolution)
        {
            // A null solution yields null. Otherwise ExtendedSolutionRequired chooses between
            // per-site code and regex-driven extraction.
            if (currentSolution != null)
            {
                if (currentSolution.ExtendedSolutionRequired)
                {
                    return GetWithExtendedSolution(currentSolution, url, pageContent);
                }
                else
                {
                    return GetWithinSolution(currentSolution, url, pageContent);
                }
            }
            return null;         
        }

        private Movie GetWithExtendedSolution(SiteSolution currentSolution, string url, string pageContent)
        {
            // Dispatches on the solution Id. Only the Ivideon, YouTube and Vimeo classes receive
            // the HD flag, and an Id without a case throws.
            switch (currentSolution.Id)
            {
                case (int)SolutionsManager.SourceSites.YuVuTu:
                    return new ExtendedSolutions.YuVuTuSolution().GetMovie(url,pageContent);
                case (int)SolutionsManager.SourceSites.Ivideon:
                    return new ExtendedSolutions.IanandSolution().GetMovie(url, pageContent, this.downloadHDIfPossible);
                case (int)SolutionsManager.SourceSites.YouTube:
                    return new ExtendedSolutions.YouTubeSolution().GetMovie(url, pageContent, downloadHDIfPossible);
                case (int)SolutionsManager.SourceSites.GoogleVideo:
                    return new ExtendedSolutions.GoogleVideoSolution().GetMovie(url, pageContent);
                case (int)SolutionsManager.SourceSites.YouPorn:
                    return new ExtendedSolutions.YouPornSolution().GetMovie(url, pageContent);
                case (int)SolutionsManager.SourceSites.XVideos:
                    return new ExtendedSolutions.XVideosSolution().GetMovie(url, pageContent);
                case (int)SolutionsManager.SourceSites.ComedyCentral:
                    return new ExtendedSolutions.BreakSolution().GetMovie(url, pageContent);
                case (int)SolutionsManager.SourceSites.Spike:
                    return new ExtendedSolutions.SpikeSolution().GetMovie(url, pageContent);
                case (int)SolutionsManager.SourceSites.Metacafe:
                    return new ExtendedSolutions.MetacafeSolution().GetMovie(url, pageContent);
                case (int)SolutionsManager.SourceSites.Crackle:
                    return new ExtendedSolutions.CrackleSolution().GetMovie(url, pageContent);
                case (int)SolutionsManager.SourceSites.MySpace:
                    return new ExtendedSolutions.MySpaceSolution().GetMovie(url, pageContent);
                case (int)SolutionsManager.SourceSites.CollegeHumor:
                    return new ExtendedSolutions.CollegeHumorSolution().GetMovie(url, pageContent);
                case (int)SolutionsManager.SourceSites.MegaVideo:
                    return new ExtendedSolutions.MegaVideoSolution().GetMovie(url, pageContent);
                case (int)SolutionsManager.SourceSites.SlideShare:
                    return new ExtendedSolutions.TangleSolution().GetMovie(url, pageContent);
                case (int)SolutionsManager.SourceSites.XTube:
                    return new ExtendedSolutions.XTubeSolution().GetMovie(url, pageContent);
                case (int)SolutionsManager.SourceSites.StreetFire:
                    return new ExtendedSolutions.StreetFireSolution().GetMovie(url, pageContent);
                case (int)SolutionsManager.SourceSites.Vimeo:
                    return new ExtendedSolutions.VimeoSolution().GetMovie(url, pageContent, this.downloadHDIfPossible);
                case (int)SolutionsManager.SourceSites.RedTube:
                    return new ExtendedSolutions.RedTubeSolution().GetMovie(url, pageContent);
                case (int)SolutionsManager.SourceSites.YoutubeFromMetacafe:
                    // Page content is empty for this Id, so only the URL is used. The resolved
                    // YouTube URL is downloaded and parsed with the regex-based YouTube solution
                    // through GetWithinSolution, not with YouTubeSolution. A null or empty URL
                    // gives null, which sends FindByUrl to the online service.
                    String youTubeUrl = new ExtendedSolutions.YoutubeFromMetacafeSolution().GetYouTubeUrl(url);
                        if (youTubeUrl != null && youTubeUrl != "")
                        {
                            SiteSolution youtubeSolution = SolutionsManager.GetSolution(SolutionsManager.SourceSites.YouTube);
                            return GetWithinSolution(youtubeSolution, youTubeUrl, GetPageContent(youTubeUrl, youtubeSolution));
                        }
                        else
                            return null;
                case (int)SolutionsManager.SourceSites.Dalymotion:
                    return new ExtendedSolutions.DailyMotionSolution().GetMovie(url, pageContent);
                default:
                    throw new Exception(String.Format("Solution {0} doesn't support extended solution", currentSolution.SolutionName));
            }
        }

        public List<Movie> SearchInContent(string pageContent)
        {
            List<Movie> moviesList = new List<Movie>();
            foreach (string url in SearchClipsUrls(pageContent))
            {
                Movie movie = new Movie();
                movie.MovieUrl = url;
                movie.Name = url.Substring(url.LastIndexOf('/'));
                moviesList.Add(movie);
            }
            return moviesList;
        }

        public List<string> SearchClipsUrls(string pageContent)
        {
            List<string> urlsList = new List<string>();
            //Ищем FLV
            Regex flvRegex = new Regex("http://[^\"'\\s<>]+?\\.flv", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            for (Match flvMatch = flvRegex.Match(pageContent); flvMatch.Success; flvMatch = flvMatch.NextMatch())
            {
                bool alreadyAdded = false;
                foreach (string alreadyURL in urlsList)
                {

                    if (alreadyURL == flvMatch.Groups[0].Value)
                    {
                        alreadyAdded = true;
                        break;
                    }
                }
                if (!alreadyAdded)
                    urlsList.Add(flvMatch.Groups[0].Value);
            }
            return urlsList;
        }

        public Movie ChooseMovie(List<Movie> moviesList)
        {
            // Builds a modal form whose Tag carries the choice out of the click handler. Closing
            // the window without clicking Download, or clicking with nothing selected, leaves Tag
            // null, and the method returns null. The combo box shows each Movie through its
            // ToString.
            Form chooseForm = new Form();
            ComboBox comboBoxMovie = new ComboBox();
            foreach (Movie movie in moviesList)
            {
                comboBoxMovie.Items.Add(movie);
            }
            chooseForm.Controls.Add(comboBoxMovie);
            Button okButton = new Button();
            okButton.Text = "Download";
            okButton.Click += delegate
            {
                chooseForm.Tag = comboBoxMovie.SelectedItem;
                chooseForm.Close();
            };
            okButton.Top = comboBoxMovie.Bottom;
            chooseForm.Controls.Add(okButton);
            
            chooseForm.ShowDialog();
            Movie chosen = chooseForm.Tag as Movie;
            chooseForm.Dispose();

            return chosen;
        }

        private Movie GetWithinSolution(SiteSolution solution, string url, string pageContent)
        {
            Movie movie = new Movie();
            movie.ImageUrl = "";
            // allowNull is true, so a page without a match gives a null MovieUrl and takes the
            // redirect branch below.
            movie.MovieUrl = GetRegExResult(solution.MovieUrlRegEx, pageContent, true);

            if (movie.MovieUrl != null)
            {
                if (solution.DynamicVarsList != null && solution.DynamicVarsList.Count > 0)
                {
                    movie.MovieUrl = movie.MovieUrl.Replace("\"", "");
                    movie.MovieUrl = movie.MovieUrl.Replace("'", "");
                    movie.MovieUrl = movie.MovieUrl.Replace(" ", "");
                    movie.MovieUrl = movie.MovieUrl.Replace("+", "");

                    foreach (SolutionDynamicVar dynamicVar in solution.DynamicVarsList)
                    {
                        movie.MovieUrl = movie.MovieUrl.Replace(dynamicVar.Name, GetRegExResult(dynamicVar.RegEx, pageContent));
                    }
                }
                // Runs after variable substitution, so the per-site customization sees the
                // finished URL.
                if (solution.MovieUrlExtCustomization)
                {
                    movie.MovieUrl = ApplyExtendedCustomization(movie.MovieUrl, solution);
                }
            }
            else
            {
                if (solution.RedirectUrls != null && solution.RedirectUrls.Count > 0)
                {
                    // Only the first redirect pattern that matches is used. Its capture,
                    // customized if required, goes to a nested FindByUrl that stores the result
                    // and raises the event. The movie returned here still has no MovieUrl. If no
                    // pattern matches, that empty movie is returned too.
                    foreach (RedirectUrl redirectStructure in solution.RedirectUrls)
                    {
                        string regExResult = GetRegExResult(redirectStructure.UrlString, pageContent, true);
                        if (regExResult != null)
                        {
                            if (redirectStructure.RequiredExtCustomization)
                            {
                                regExResult = ApplyExtRedirectUrlCustomization(redirectStructure.Id, regExResult, solution);
                            }
                            // Any exception from the nested lookup, such as
                            // MovieNotFoundException, propagates through this call and out of the
                            // outer FindByUrl.
                            this.FindByUrl(regExResult);
                            return movie;
                        }
                    }
                }

                return movie;
            }

            if (solution.MovieNameRegEx != null && solution.MovieNameRegEx != "")
            {
                // Uses the solution's own RegexOptions and yields "Unknown" on no match. The name
                // is then put on one line and stripped of characters a file name cannot hold.
                movie.Name = GetRegExResult(solution.MovieNameRegEx, pageContent, false, solution.MovieNameRegExOptions);

                movie.Name = CleanDoubleSpaces(movie.Name);
                movie.Name = RemoveRNTSymbols(movie.Name);
                movie.Name = RemoveWrongFilenameSymbols(movie.Name);
            }
            else
            {
                movie.Name = "Unknown";
            }

            if (solution.MovieDescriptionRegEx != null && solution.MovieDescriptionRegEx != "")
            {
                // Uses default regex options and "Unknown" on no match. Tags and line breaks are
                // removed, but file-name characters are kept.
                movie.Description = GetRegExResult(solution.MovieDescriptionRegEx, pageContent);

                movie.Description = CleanTags(movie.Description);
                movie.Description = RemoveRNTSymbols(movie.Description);
            }
            else
            {
                movie.Description = "Unknown";
            }

            return movie;
        }

        /// <summary>
        /// Removes slashes, backslashes, '*', '?', '&lt;' and '&gt;' entirely. For example, "Part
        /// 1: Intro?" becomes "Part 1 - Intro".
        /// </summary>
        private string RemoveWrongFilenameSymbols(string sourceString)
        {
            // Colons become " -", dots commas, quotes apostrophes and pipes "-", so the name can
            // be used as a file name without adding a dot.
            sourceString = sourceString.Replace(":", " -");
            sourceString = sourceString.Replace("/", "");
            sourceString = sourceString.Replace("\\", "");
            sourceString = sourceString.Replace(".", ",");
            sourceString = sourceString.Replace("*", "");
            sourceString = sourceString.Replace("?", "");
            sourceString = sourceString.Replace("\"", "'");
            sourceString = sourceString.Replace("|", "-");
            sourceString = sourceString.Replace("<", "");
            sourceString = sourceString.Replace(">", "");

            return sourceString;
        }

        /// <summary>
        /// Apply extended customization of urls returned with redirect
        /// </summary>
        private string ApplyExtRedirectUrlCustomization(int urlId, string newUrl, SiteSolution solution)
        {
            // Handles only redirect id 1 of the Spike and GoogleVideo solutions. Any other id,
            // even for those two sites, reaches the throw after the switch. For Spike the capture
            // is used as a YouTube video id, and for GoogleVideo as a crackle id.
            switch (solution.Id)
            {
                case (int)SolutionsManager.SourceSites.Spike:
                    if (urlId == 1)
                    {
                        return "http://www.youtube.com/watch?v=" + newUrl;
                    }
                    break;
                case (int)SolutionsManager.SourceSites.GoogleVideo:
                    if (urlId == 1)
                    {
                        return "http://crackle.com/#id=" + newUrl;
                    }
                    break;
            }
            throw new Exception(String.Format("Solution {0} doesn't support extended redirect Url customization.", solution.SolutionName));
        }

        /// <summary>
        /// Apply extended customization of Url
        /// Example: replace one url char to another or add a part to url.
        /// </summary>
        private string ApplyExtendedCustomization(string movieUrl, SiteSolution solution)
        {
            // The YouTube capture is appended directly to the get_video path with no separator.
            // Spike swaps every '$' for '&', and Metacafe prefixes a file host. Any other solution
            // throws.
            switch (solution.Id)
            {
                case (int)SolutionsManager.SourceSites.YouTube:
                    return "http://youtube.com/get_video" + movieUrl;
                case (int)SolutionsManager.SourceSites.Spike:
                    return movieUrl.Replace('$', '&');
                case (int)SolutionsManager.SourceSites.Metacafe:
                    return "http://rtl.mccont.com/ItemFiles/"+ movieUrl;
                default:
                    throw new Exception(String.Format("Solution {0} doesn't support extended customization.",solution.SolutionName));
            }
        }

        /// <summary>
        /// Just search matching and get value of RegularExpression
        /// </summary>
        /// <param name="allowNull">true - return null, allow null result, false, return Unknown if regEx is empty</param>
        public static string GetRegExResult(string regEx, string pageContent, bool allowNull)
        {
            // The overloads chain together: the two-argument form uses allowNull false, and this
            // one uses RegexOptions.None.
            return GetRegExResult(regEx, pageContent, allowNull, RegexOptions.None);
        }

        public static string GetRegExResult(string regEx, string pageContent, bool allowNull, RegexOptions options)
        {
            // A new Regex is built on every call, and an invalid pattern throws ArgumentException.
            // Only capture group 1 is returned, so a pattern with no group gives an empty string
            // when it matches. A failed match gives null or "Unknown", depending on allowNull.
            Regex regex = new Regex(regEx, options);
            Match regexMatch = regex.Match(pageContent);
            if (regexMatch.Success)
            {
                return regexMatch.Groups[1].Value;
            }
            else
            {
                return (allowNull) ? null : "Unknown";
            }
        }

        public static string GetRegExResult(string regEx, string pageContent)
        {
            return GetRegExResult(regEx, pageContent, false);
        }

        public static string DecodeString(string encodedString)
        {
            // Decodes only these upper-case escapes. "%2f" stays as it is, and "%26" is not
            // decoded, so "a%3Db%26c" becomes "a=b%26c".
            return encodedString.Replace("%2F", "/").Replace("%3F", "?").Replace("%3D", "=").Replace("%40", "@").Replace("%7C", "|").Replace("%3A", ":").Replace("%2C", ",").Replace("%27", "'").Replace("%0D", "\r").Replace("%0A", "\n");
        }

        /// <summary>
        /// Clean string from not-printable symbols, html tags and decode it
        /// </summary>
        public static string CleanString(string sourceString)
        {
            // Decoding comes first so that encoded "%0D" and "%0A" turn into real line breaks,
            // which the next step changes to spaces.
            sourceString = DecodeString(sourceString);

            sourceString = RemoveRNTSymbols(sourceString);
            sourceString = CleanDoubleSpaces(sourceString);
            sourceString = CleanTags(sourceString);

            return sourceString;
        }

        public static string CleanTags(string sourceString)
        {
            // [^<]+ is greedy and can cross a '>', so a match runs from '<' to the last '>' before
            // the next '<'. For example, "1 < 2 > 0" loses "< 2 >". Matches are found in the
            // original text, and each one is removed everywhere before spaces are collapsed.
            Regex regexHTMLTags = new Regex("<[^<]+>");
            for (Match matchHTMLTags = regexHTMLTags.Match(sourceString); matchHTMLTags.Success; matchHTMLTags = matchHTMLTags.NextMatch())
            {
                sourceString = sourceString.Replace(matchHTMLTags.Groups[0].Value, "");
            }
            return CleanDoubleSpaces(sourceString);
        }

        public static string RemoveRNTSymbols(string sourceString)
        {
            // Each character becomes its own space, so "\r\n" leaves two spaces, which
            // CleanDoubleSpaces can collapse.
            sourceString = sourceString.Replace("\r", " ");
            sourceString = sourceString.Replace("\n", " ");
            sourceString = sourceString.Replace("\t", " ");

            return sourceString;
        }

        public static string CleanDoubleSpaces(string sourceString)
        {
            // Repeats until no pair remains, because one pass only halves runs. For example, four
            // spaces become two and then one.
            while (true)
            {
                if (sourceString.Contains("  "))
                {
                    sourceString = sourceString.Replace("  ", " ");
                }
                else
                    break;
            }
            return sourceString;
        }

        /// <summary>
        /// Download Page content using Cookies, etc.
        /// </summary>
        public string GetPageContent(string url, SiteSolution currentSolution)
        {
            // No request is made for Crackle URLs containing seven consecutive digits, for
            // YoutubeFromMetacafe, or for GoogleVideo. They get an empty page and their extraction
            // works from the URL.
            if (
                (currentSolution.Id == (int)SolutionsManager.SourceSites.Crackle && new Regex(@"\d{7}").IsMatch(url))
                || (currentSolution.Id == (int)SolutionsManager.SourceSites.YoutubeFromMetacafe)
                || (currentSolution.Id == (int)SolutionsManager.SourceSites.GoogleVideo)
                )
                return String.Empty;

            if (currentSolution.Id == (int)SolutionsManager.SourceSites.YouTube)
            {
                // The part after '#' is a fragment and is not sent in an HTTP request, so the
                // hash-bang form is rewritten to a real query.
                if (url.ToLower().Contains("/watch#!v="))
                {
                    url = url.Replace("/watch#!v=", "/watch?v=");
                }
            }

            try
            {
                if (currentSolution.RequiredHtmlParameters != null && currentSolution.RequiredHtmlParameters.Count > 0)
                {
                    foreach (string parameter in currentSolution.RequiredHtmlParameters)
                    {
                        if (!url.Contains("&" + parameter) && !url.Contains("?" + parameter))
                        {
                            if (url.Contains("?")) url += "&"; else url += "?";
                            url += parameter;
                        }
                    }
                }

                HttpWebRequest clipWebRequest = (HttpWebRequest)WebRequest.Create(url);
                //---- camouflaging as ordinary web-site visitor (Internet Explorer) :) ----//
                clipWebRequest.UserAgent = @"Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 6.0; SLCC1; .NET CLR 2.0.50727; Media Center PC 5.0; .NET CLR 3.0.04506; InfoPath.2; .NET CLR 3.5.21022)";
                clipWebRequest.Accept = @"image/gif, image/x-xbitmap, image/jpeg, image/pjpeg, application/x-ms-application, application/vnd.ms-xpsdocument, application/xaml+xml, application/x-ms-xbap, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, application/x-shockwave-flash, */*";
                // Sends the current culture's IETF tag, such as "en-US", so the site language
                // follows the user's settings.
                clipWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, CultureInfo.CurrentCulture.IetfLanguageTag);
                //---- as in case of a lot of web sites :) ----//
                clipWebRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                //---- site Cookies ----//
                if (currentSolution.SiteCookies != null && currentSolution.SiteCookies.Count > 0)
                {
                    // A container is created only when the solution has cookies.
                    // CookieContainer.Add throws if a cookie has no Domain.
                    clipWebRequest.CookieContainer = new CookieContainer();
                    foreach (Cookie cookie in currentSolution.SiteCookies)
                    {
                        clipWebRequest.CookieContainer.Add(cookie);
                    }
                }

                // StreamReader decodes the body as UTF-8 unless it begins with a byte-order mark,
                // whatever charset the response declares.
                Stream clipWebStream = clipWebRequest.GetResponse().GetResponseStream();
                // Closing the reader hands the connection back for the next request.
                using (StreamReader clipWebStreamReader = new StreamReader(clipWebStream))
                {
                    return clipWebStreamReader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                 throw ex;
            }
        }

    }
}
