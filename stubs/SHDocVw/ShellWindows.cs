// Stand-in for SHDocVw, Internet Explorer's shell windows, which this machine lacks:
// ShellWindows holds one window for each address in the environment variable IE_LOCATION_URLS
// (addresses separated by spaces).
using System;
using System.Collections;

namespace SHDocVw
{
    public class ShellWindows : IEnumerable
    {
        public IEnumerator GetEnumerator()
        {
            string urls = Environment.GetEnvironmentVariable("IE_LOCATION_URLS") ?? String.Empty;
            foreach (string url in urls.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                yield return new InternetExplorer(url);
            }
        }
    }

    public class InternetExplorer
    {
        public InternetExplorer(string locationUrl)
        {
            this.LocationURL = locationUrl;
        }

        public string LocationURL { get; private set; }
    }
}
