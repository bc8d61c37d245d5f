/*
 * Declares FinderEventHandler, a delegate taking a sender and plain EventArgs.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using MovieFinder.Localization;
using MovieFinder.ExtendedSolutions;
using System.Web;

namespace MovieFinder
{
    public delegate void FinderEventHandler(object sender, EventArgs e);
}
