/*
 * Data-only recipe for one site: its id and name, regular-expression strings and options, flags,
 * and lists of variables, redirects, required page parameters and cookies. It has no behaviour;
 * every property is a settable auto-property, so the lists stay null until a caller assigns them.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using ClipExtractor.Shared.Data;

namespace ClipExtractor.Business.SitesParsing
{
    /// <summary>
    /// Recipe for finding the movie on one site's pages.
    /// </summary>
    public class SiteSolution
    {
        public int Id { get; set; }
        public string SolutionName { get; set; }
        public string SiteUrlRegEx { get; set; }
        public string MovieUrlRegEx { get; set; }
        public string MovieNameRegEx { get; set; }
        public RegexOptions MovieNameRegExOptions { get; set; }
        public string MovieDescriptionRegEx { get; set; }
        public List<SolutionDynamicVar> DynamicVarsList { get; set; }
        public bool MovieUrlExtCustomization { get; set; }
        public List<RedirectUrl> RedirectUrls { get; set; }
        public bool ExtendedSolutionRequired { get; set; }
        public List<string> RequiredHtmlParameters { get; set; }
        public List<Cookie> SiteCookies { get; set; }
    }
}
