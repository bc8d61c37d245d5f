/*
 * Extracts a movie from a page by looking first for a direct .flv file parameter. Failing that, it
 * looks for an embedded YouTube player, whose address is rebuilt as a watch page and handed to
 * YouTubeSolution. GetMovie wraps GenerateMovie: it rejects results without a MovieUrl and fills
 * an empty Name or Description with "Unknown", including for YouTube results.
 */
using System;
using System.Resources;
using System.Text.RegularExpressions;
using System.Web;
using MovieFinder.Localization;

namespace MovieFinder.ExtendedSolutions
{
    public class IanandSolution
    {
        public Movie GetMovie(string url, string pageContent, bool hdIfPossible)
        {
            Movie ret = GenerateMovie(pageContent, hdIfPossible);

            if (ret == null || string.IsNullOrEmpty(ret.MovieUrl))
                return null;

            if (string.IsNullOrEmpty(ret.Name))
                ret.Name = "Unknown";
                
            if (string.IsNullOrEmpty(ret.Description))
                ret.Description = "Unknown";
            
            return ret;
        }

        public Movie GenerateMovie(string pageContent, bool hdIfPossible)
        {
            Movie ret = new Movie();

            Regex r = new Regex(@"file=(.*?\.flv)", RegexOptions.IgnoreCase);
            Match match = r.Match(pageContent);
            ret.MovieUrl = match.Groups[1].Value;

            if (string.IsNullOrEmpty(ret.MovieUrl))
            {
                r = new Regex(@"<param\s+name=""movie""\s+value=""(.+?)""",RegexOptions.Singleline);
                match = r.Match(pageContent);
                string flashVars = match.Groups[1].Value;
                if (!string.IsNullOrEmpty(flashVars))
                {
                    // A value ending in youtube.com/v/abc becomes youtube.com/watch?v=abc, and
                    // anything after the id is carried along.
                    r = new Regex(@"^(http://.+?youtube.com/)v/(.+)");
                    match = r.Match(flashVars);
                    if (match.Success)
                    {
                        string url = match.Groups[1].Value + "watch?v=" + match.Groups[2].Value;
                        return new YouTubeSolution().GetMovie(url, pageContent, hdIfPossible);
                    }
                }
            }

            // Reached without a YouTube handoff, so MovieUrl may still be empty here; GetMovie
            // turns that into null.
            r = new Regex(@"<title>\s*(.+?)\s*?</title>", RegexOptions.Singleline);
            match = r.Match(pageContent);
            ret.Name = match.Groups[1].Value;

            r = new Regex(@"<span id=""lblmessage"">\s*?(.+?)\s*?</span>", RegexOptions.Singleline);
            match = r.Match(pageContent);
            ret.Description = match.Groups[1].Value;

            return ret;
        }

        public string GetFlashVar(string flashVars, string varName, bool allowNull, bool unescape)
        {
            // Matches varName only at the start or after "&" and takes the value up to the next
            // "&"; e.g. "a=1&b=x%20y" with varName b and unescape gives "x y". A missing variable
            // gives null or empty according to allowNull.
            Regex r = new Regex("(?:&|^)" + varName + "=(.+?)(?:&|$)");
            Match match = r.Match(flashVars);

            if (match.Success)
            {
                string varValue = match.Groups[1].Value;
                if (varValue == null)
                    return allowNull ? null : string.Empty;

                return unescape ? Uri.UnescapeDataString(varValue) : varValue;
            }

            return allowNull ? null : string.Empty;
        }
    }
}
