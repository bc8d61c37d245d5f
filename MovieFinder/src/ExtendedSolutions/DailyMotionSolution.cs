/*
 * Resolves a playable video address and a title from an already-downloaded page. It first looks
 * for a DailyMotion-style "video" flash variable. When none exists, it falls back to a tvigle
 * embed, whose prt and id parameters drive a second HTTP request for an XML description. Either
 * path fills MovieUrl, and the page title then supplies both Name and Description. A failure on
 * either path returns null rather than a partly filled Movie.
 */
using System;
using System.IO;
using System.Net;
using System.Resources;
using System.Text.RegularExpressions;
using System.Xml;

using MovieFinder.Localization;

namespace MovieFinder.ExtendedSolutions
{
    public class DailyMotionSolution
    {

        public Movie GetMovie(string url, string pageContent)
        {
            Movie ret = new Movie();

            string flashVars = ExtendedFinder.GetRegExResult(@"addVariable\(\""video\"",.+?\""(.+?)\""",pageContent, true);

            //TVigle.ru
            if (string.IsNullOrEmpty(flashVars))
            {
                // The four alternatives accept the srv, prt and id parameters in different orders;
                // in the last one prt runs until a quote, ampersand or whitespace.
                Regex r = new Regex("srv=pub.tvigle.ru&prt=.+?&id=\\d+|prt=.+?&id=\\d+?&srv=pub.tvigle.ru|id=\\d+?&prt=.+?&srv=pub.tvigle.ru|srv=pub.tvigle.ru&id=\\d+?&prt=[^\"'&\\s]+");
                Match match = r.Match(pageContent);
                if (!match.Success)
                    return null;

                // Both lookups read only the matched text, so prt or id values elsewhere on the
                // page are ignored; a missing group yields an empty string and the null return
                // below.
                string prt = new Regex("prt=(.+?)(&|$)").Match(match.Groups[0].Value).Groups[1].Value;
                string id = new Regex("id=(\\d+?)(&|$)").Match(match.Groups[0].Value).Groups[1].Value;

                if (string.IsNullOrEmpty(prt) || string.IsNullOrEmpty(id))
                    return null;


                try
                {
                    HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create("http://pub.tvigle.ru/xml/index.php?prt=" + prt + "&id=" + id + "&mode=1");
                    httpRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                    httpRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 6.0; GTB6.4; SLCC1; .NET CLR 2.0.50727; Media Center PC 5.0; InfoPath.2; .NET CLR 3.5.21022; .NET CLR 3.5.30729; .NET CLR 3.0.30618)";
                    httpRequest.Accept = "*/*";

                    // Network, HTTP and XML errors, and a response without a video element, all
                    // reach the catch below and return null.
                    WebResponse httpResponse = httpRequest.GetResponse();

                    XmlDocument doc = new XmlDocument();
                    using (StreamReader reader = new StreamReader(httpResponse.GetResponseStream()))
                        doc.LoadXml(reader.ReadToEnd());

                    string videoUrl = doc.GetElementsByTagName("video")[0].Attributes["videoLink"].Value;
                    if (string.IsNullOrEmpty(videoUrl))
                        return null;

                    ret.MovieUrl = videoUrl;
                }
                catch (System.Exception) { return null; }
            }
            //DailyMotion.com
            else
            {
                flashVars = ExtendedFinder.DecodeString(flashVars);
                string[] qualities = flashVars.Split(new string[] { @"||" }, System.StringSplitOptions.RemoveEmptyEntries);

                string decodedUrl = null;
                int currentResolutionQuality = 0;
                foreach (string quality in qualities)
                {
                    // The first digit run before an "x" is taken as the width, e.g. 848 from
                    // 848x480; entries without one keep 0 and so are never chosen, and a width too
                    // large for int is skipped.
                    string resolution = ExtendedFinder.GetRegExResult(@"(\d+?)x\d+", quality, true);
                    int resolutionQuality = 0;
                    if(!string.IsNullOrEmpty(resolution))
                        try
                        {
                            resolutionQuality = int.Parse(resolution);
                        }
                        catch (Exception) { continue; }
                    
                    // Keeps the widest entry, so widths 320 then 848 pick the second; on a tie the
                    // earlier entry stays.
                    if (resolutionQuality > currentResolutionQuality)
                    {
                        decodedUrl = quality;
                        currentResolutionQuality = resolutionQuality;
                    }
                }

                if (string.IsNullOrEmpty(decodedUrl))
                    return null;

                //remove cookie-speed-protection
                if (decodedUrl.Contains("@@"))
                    decodedUrl = decodedUrl.Substring(0, decodedUrl.IndexOf("@@"));

                // Relative addresses get the site host prefixed, and ones already starting with it
                // are kept.
                ret.MovieUrl = decodedUrl.StartsWith("http://www.dailymotion.com") ? decodedUrl : "http://www.dailymotion.com" + decodedUrl;
            }

            // Takes the text after the first "- " up to the next " -", so "Site - My clip - Video"
            // gives "My clip".
            ret.Name = ExtendedFinder.GetRegExResult(@"<title>(?:.*?-\s)(.+?)(?:\s-.*?)?</title>", pageContent, false);
            ret.Name = ExtendedFinder.CleanString(ret.Name);

            ret.Description = ret.Name;

            
            return ret;
        }
    }
}
