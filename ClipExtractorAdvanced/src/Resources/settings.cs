using System;
using System.Resources;

namespace ClipExtractorAdvanced
{
    /// <summary>
    /// The strings of settings.resx.
    /// </summary>
    internal class settings
    {
        private static readonly ResourceManager resourceManager = new ResourceManager(typeof(settings));

        /// <summary>
        /// "True" in the limited version, which downloads from YouTube only and offers only the
        /// first format.
        /// </summary>
        internal static string limited_version_enabled
        {
            get { return resourceManager.GetString("limited_version_enabled"); }
        }
    }
}
