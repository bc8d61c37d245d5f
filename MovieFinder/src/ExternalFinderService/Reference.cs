/*
 * SOAP client for the online finder: each call sends one page address and gets back a Movie, in
 * document/literal wrapped messages. The completed-event argument classes hold the results of
 * asynchronous calls and give the first result typed as Movie or YoutubeMovie.
 */
namespace MovieFinder.ExternalFinderService {
    using System;
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using MovieFinder.Tools;


    /// <summary>
    /// Client of the online finder service.
    /// </summary>
    [System.Web.Services.WebServiceBindingAttribute(Name="YtceServiceSoap", Namespace="http://tempuri.org/")]
    public partial class YtceService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        public YtceService() {
            // The endpoint is read from the MovieFinder settings at construction; setting Url
            // afterwards redirects only this client.
            this.Url = global::MovieFinder.Properties.Settings.Default.MovieFinder_ExternalFinderService_YtceService;
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetServerMovie", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Movie GetServerMovie(string url) {
            // Invoke sends the request and waits for the answer, throwing a SoapException when the
            // service returns a fault; the return value is the first element of the result array.
            object[] results = this.Invoke("GetServerMovie", new object[] {
                        url});
            return ((Movie)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetServerMovieHQ", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Movie GetServerMovieHQ(string url) {
            // Same exchange under the HQ operation name; only the operation differs from
            // GetServerMovie.
            object[] results = this.Invoke("GetServerMovieHQ", new object[] {
                        url});
            return ((Movie)(results[0]));
        }
    }

    public partial class GetServerMovieCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        /// <summary>
        /// The results array is kept as given; its first element is the service's return value.
        /// </summary>
        internal GetServerMovieCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Movie Result {
            get {
                // Throws instead of returning when the call failed or was cancelled, so Result can
                // only be read after a successful call.
                this.RaiseExceptionIfNecessary();
                return ((Movie)(this.results[0]));
            }
        }
    }

    public partial class GetServerMovieHQCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal GetServerMovieHQCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Movie Result {
            get {
                // Same check as the other completed-event classes, done before casting the first
                // result.
                this.RaiseExceptionIfNecessary();
                return ((Movie)(this.results[0]));
            }
        }
    }

    public partial class GetServerYoutubeMovieCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal GetServerYoutubeMovieCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public YoutubeMovie Result {
            get {
                // Casts to YoutubeMovie rather than Movie; the first result must be of that type
                // or the cast throws.
                this.RaiseExceptionIfNecessary();
                return ((YoutubeMovie)(this.results[0]));
            }
        }
    }
}
