/*
 * Declares the callback delegates for three asynchronous web service calls, each receiving the
 * sender and a call-specific completion arguments object.
 */
namespace MovieFinder.ExternalFinderService {
    /// <summary>
    /// The HQ and YouTube variants below differ only in their arguments type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4918")]
    public delegate void GetServerMovieCompletedEventHandler(object sender, GetServerMovieCompletedEventArgs e);

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4918")]
    public delegate void GetServerMovieHQCompletedEventHandler(object sender, GetServerMovieHQCompletedEventArgs e);

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4918")]
    public delegate void GetServerYoutubeMovieCompletedEventHandler(object sender, GetServerYoutubeMovieCompletedEventArgs e);
}
