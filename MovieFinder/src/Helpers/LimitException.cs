using System;
using MovieFinder.Localization;

namespace ClipExtractor.Shared.Helpers
{
    /// <summary>
    /// The limited version does not download from the site; its name stands in
    /// Data["solutionName"].
    /// </summary>
    public class LimitException : Exception
    {
        public override string Message
        {
            get { return String.Format(Messages.Limit, Data["solutionName"]); }
        }
    }
}
