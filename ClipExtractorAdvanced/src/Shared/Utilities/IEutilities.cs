using System;

namespace ClipExtractor.Shared.Utilities
{
    public static class IEutilities
    {
        /// <summary>
        /// The web address open in Internet Explorer, or String.Empty when there is none.
        /// </summary>
        public static string GetActiveIEUrl()
        {
            foreach (SHDocVw.InternetExplorer ie in new SHDocVw.ShellWindows())
            {
                // Shell windows of folders have file addresses.
                if (ie.LocationURL != null && ie.LocationURL.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                {
                    return ie.LocationURL;
                }
            }
            return String.Empty;
        }
    }
}
