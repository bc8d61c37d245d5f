using System;
using System.Configuration;
using System.Diagnostics;

namespace ClipExtractor.Business.Tools
{
    /// <summary>
    /// Opens the program's web pages, whose addresses stand in appSettings.
    /// </summary>
    public static class LinksMaster
    {
        public enum LinkTypes
        {
            UPGRADE,
            SUPPORTED_SITES
        }

        public static void OpenLink(LinkTypes linkType)
        {
            string key = (linkType == LinkTypes.UPGRADE) ? "upragePage" : "supportedSitesPage";
            Process.Start(ConfigurationManager.AppSettings[key]);
        }
    }
}
