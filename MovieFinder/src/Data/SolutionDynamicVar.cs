using System;

namespace ClipExtractor.Shared.Data
{
    /// <summary>
    /// A variable of a script-built movie address: Name is replaced with the value that RegEx
    /// captures from the page.
    /// </summary>
    public class SolutionDynamicVar
    {
        public string Name { get; set; }
        public string RegEx { get; set; }
    }
}
