using System;
using System.Text.RegularExpressions;

namespace MovieFinder.ExtendedSolutions
{
    /// <summary>
    /// Builds the Movie that a site parser returns from the address it found and the page's
    /// title and description.
    /// </summary>
    internal static class SolutionMovie
    {
        public const string TitleRegEx = @"<title>\s*(.*?)\s*</title>";
        public const string DescriptionRegEx = @"<meta\s+name=""description""\s+content=""(.*?)""";

        /// <summary>
        /// Null without an address; a missing or empty name or description is "Unknown".
        /// </summary>
        public static Movie Create(string movieUrl, string pageContent)
        {
            if (string.IsNullOrEmpty(movieUrl))
                return null;

            Movie ret = new Movie();
            ret.MovieUrl = movieUrl;
            ret.Name = Read(TitleRegEx, pageContent);
            ret.Description = Read(DescriptionRegEx, pageContent);
            return ret;
        }

        private static string Read(string regEx, string pageContent)
        {
            string value = ExtendedFinder.CleanString(ExtendedFinder.GetRegExResult(regEx, pageContent, false, RegexOptions.Singleline | RegexOptions.IgnoreCase)).Trim();
            return (value == String.Empty) ? "Unknown" : value;
        }
    }
}
