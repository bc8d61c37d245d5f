/*
 * Extracts a video URL, title and description from a YouTube watch page. GetMovie reads player
 * variables from the page through GetSwfVarValue. When none of the format maps is present, it
 * falls back to the get_video_info service keyed by the video id. It then picks an entry from a
 * format map, or builds a get_video URL or an ESPN URL for partner pages, and drops to the
 * obsolete fullscreen parser when nothing results. GetYoutubeMovie gathers the same id, token, map
 * and title into a YoutubeMovie and probes format 18. All matching goes through
 * ExtendedFinder.GetRegExResult.
 */
using System;
using System.Xml.Serialization;
using System.Net;
using System.IO;
using System.Text.RegularExpressions;
using MovieFinder.Tools;

namespace MovieFinder.ExtendedSolutions
{
    /// <summary>
    /// Holds no fields. Each call makes its own web requests, and network errors from the info and
    /// ESPN fetches propagate to the caller.
    /// </summary>
    public class YouTubeSolution
    {
        /// <summary>
        /// Check whether the given format can be requested from Youtube
        /// </summary>
        private bool CheckFormatPresent(YoutubeMovie ytMovie, int format)
        {
            // Any exception counts as absent, including the WebException that GetResponse throws
            // for HTTP error statuses. A response that arrives counts as present, and its body is
            // never read.
            try
            {
                HttpWebRequest initRequest = (HttpWebRequest)WebRequest.Create(YouTubeTools.GetQueryUrl(ytMovie) + "&fmt=" + format);
                initRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                WebResponse res = initRequest.GetResponse();
                res.Close();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public YoutubeMovie GetYoutubeMovie(string url, string pageContent)
        {
            YoutubeMovie ytMovie = new YoutubeMovie();

            // Page variables come first. The video id is read from the URL only when both the map
            // and the id are missing, and the info service is asked only when the map is missing
            // and an id is known.
            string fmtMap = GetSwfVarValue("fmt_url_map", pageContent);
            string videoId = GetSwfVarValue("video_id", pageContent);

            string token = GetSwfVarValue("t", pageContent);
            string infoTitle = null;

            if (String.IsNullOrEmpty(fmtMap) && String.IsNullOrEmpty(videoId))
            {
                // \S+? stops at the first '&' or at the end, so ".../watch?v=abc123&feature=x"
                // yields "abc123".
                videoId = MovieFinder.ExtendedFinder.GetRegExResult(@"/watch\?v=(\S+?)(?:&|$)", url, true, RegexOptions.IgnoreCase);
            }
            if (String.IsNullOrEmpty(fmtMap) && !String.IsNullOrEmpty(videoId))
            {
                string videoInfo = GetVideoInfo(videoId);
                if (!String.IsNullOrEmpty(videoInfo))
                {
                    fmtMap = GetInfoVarValue("fmt_url_map", videoInfo, false);
                    // A token found on the page takes precedence. The info service token only
                    // fills the gap and is unescaped.
                    if (String.IsNullOrEmpty(token))
                    {
                        token = GetInfoVarValue("token", videoInfo, true);
                    }
                    infoTitle = GetInfoVarValue("title", videoInfo, false);
                    if (!String.IsNullOrEmpty(infoTitle))
                    {
                        // Uri.UnescapeDataString leaves '+' alone, so form-encoded spaces are
                        // converted first.
                        infoTitle = infoTitle.Replace("+", " ");
                        infoTitle = Uri.UnescapeDataString(infoTitle);
                    }
                }
            }

            ytMovie.VideoId = videoId;
            ytMovie.Token = token;
            ytMovie.FmtUrlMap = Uri.UnescapeDataString(fmtMap);

            // The title comes from the first source found: the meta tag, then the info service
            // title, then rv.5.title from the player variables, and finally "Unknown".
            ytMovie.Title = ExtendedFinder.GetRegExResult("<meta name=\"title\" content=\"(.*?)\">", pageContent, true);
            if (String.IsNullOrEmpty(ytMovie.Title))
            {
                if (!String.IsNullOrEmpty(infoTitle))
                {
                    ytMovie.Title = infoTitle;
                }
                else
                {
                    ytMovie.Title = GetSwfVarValue("rv\\.5\\.title", pageContent);
                    if (!String.IsNullOrEmpty(ytMovie.Title))
                    {
                        ytMovie.Title = Uri.UnescapeDataString(ytMovie.Title);
                    }
                    else
                    {
                        ytMovie.Title = "Unknown";
                    }
                }
            }
            // Entities arrive double-escaped, so "&amp;quot;" becomes a quote and "&amp;amp;"
            // becomes an ampersand.
            ytMovie.Title = ytMovie.Title.Replace("&amp;quot;", "\"").Replace("&amp;amp;", "&");
            // allowNull is false, so a page without the tag yields "Unknown" and the Replace calls
            // never see null.
            ytMovie.Description = ExtendedFinder.GetRegExResult("<meta name=\"description\" content=\"(.*?)\">", pageContent, false);
            ytMovie.Description = ytMovie.Description.Replace("&amp;quot;", "\"").Replace("&amp;amp;", "&");
            // Costs one extra request on every call. See CheckFormatPresent.
            ytMovie.Mp4Present = CheckFormatPresent(ytMovie, 18);

            return ytMovie;
        }

        /// <summary>
        /// Get flv url from Youtube and return it as Movie object
        /// </summary>
        [Obsolete]
        public Movie GetMovie(string url, string pageContent)
        {
            // Takes the watch_fullscreen query string up to the ';'. Each value below counts only
            // when followed by '&' or an apostrophe. Otherwise it is "Unknown" and goes into the
            // URL as it is.
            Regex youTubeFullscreenRegEx = new Regex(@"watch_fullscreen\?(fs=.+?);");
            Match youTubeFullscreenMatches = youTubeFullscreenRegEx.Match(pageContent);

            if (!(youTubeFullscreenMatches.Success))
                return null;

            string youTubeFullscreenParsed = youTubeFullscreenMatches.Groups[1].Value;

            if (String.IsNullOrEmpty(youTubeFullscreenParsed))
                return null;

            string videoId = ExtendedFinder.GetRegExResult(@"(?:^|&)video_id=(.+?)(?:&|')", youTubeFullscreenParsed);
            string t = ExtendedFinder.GetRegExResult(@"(?:^|&)t=(.+?)(?:&|')", youTubeFullscreenParsed);
            string fs = ExtendedFinder.GetRegExResult(@"(?:^|&)fs=(.+?)(?:&|')", youTubeFullscreenParsed);
            string hl = ExtendedFinder.GetRegExResult(@"(?:^|&)hl=(.+?)(?:&|')", youTubeFullscreenParsed);

            // Builds a get_video URL from the four parsed values. The name comes from a "&title="
            // parameter in the page.
            return new Movie
            {
                MovieUrl = String.Format("http://youtube.com/get_video?fs={0}&video_id={1}&hl={2}&t={3}", fs, videoId, hl, t),
                Name = ExtendedFinder.GetRegExResult(@"&title=(.*?)('|&)", pageContent, false),
                Description = ExtendedFinder.GetRegExResult(@"<meta name=""description"" content=""(.*?)"">", pageContent, false)
            };
        }

        private string GetPlayerUrl(string pageContent)
        {
            // The player markup sits inside a script string, so its quotes appear as \" in the
            // page. The pattern matches those escaped quotes, and the backslashes are then
            // stripped from the captured URL. It returns null when no such tag exists.
            Regex playerRegex = new Regex(@"<param name=\\""movie\\"" value=\\""(.+?)\\"">");
            Match playerMatch = playerRegex.Match(pageContent);
            
            if (playerMatch.Success)
            {
                return playerMatch.Groups[1].Value.Replace("\\", "");
            }
            
            
            return null;
        }

        private string GetSwfVarValue(string varName, string pageContent)
        {
            // The four patterns are tried in order, and the first non-empty capture wins. varName
            // is inserted into the pattern unescaped, which is why callers pass "rv\\.5\\.title".
            // A JSON-style value is re-escaped so that, for example, "a=b" becomes "a%3Db". An
            // existing "%2C" becomes "%252C", so one later unescape leaves "%2C" rather than a
            // comma that GetMovie would split on.
            string result = ExtendedFinder.GetRegExResult("{.*?\"" + varName + "\"\\s*?:\\s*?\"(.*?)\".*?}", pageContent, true);
            if (!String.IsNullOrEmpty(result)) result = result.Replace(":", "%3A").Replace(@"\/", "%2F").Replace("%2C", "%252C").Replace("?", "%3F").Replace("=", "%3D").Replace("&", "%26");
            if (String.IsNullOrEmpty(result))
                result = ExtendedFinder.GetRegExResult(@"var\s+?swfArgs\s*?=\s*?{.*?""" + varName + @"""\s*?:\s*?""(.*?)"".*?}", pageContent, true);
            if (String.IsNullOrEmpty(result))
                result = ExtendedFinder.GetRegExResult(@"var\s+?swfHTML\s+?=.+?(?:&|^|"")" + varName + @"=(.+?)(?:&|$|"")", pageContent, true);
            if (String.IsNullOrEmpty(result))
                result = ExtendedFinder.GetRegExResult(@"(?:&|^|"")" + varName + @"=(.+?)(?:&|$|"")", pageContent, true);
            return result;
        }

        private string GetInfoVarValue(string varName, string pageContent, bool unescape)
        {
            // The info response is form-encoded, like "status=ok&token=abc%3D". Without Multiline,
            // '^' means only the start of the whole text. With unescape, "token" yields "abc=".
            string result = ExtendedFinder.GetRegExResult(@"(?:&|^)" + varName + @"=(.*?)(?:&|$)", pageContent, true);
            if (!String.IsNullOrEmpty(result) && unescape)
                result = Uri.UnescapeDataString(result);
            return result;
        }

        private string GetVideoInfo(string videoId)
        {
            // Returns the raw form-encoded body, or null when it is empty.
            HttpWebRequest movieWebRequest = (HttpWebRequest)WebRequest.Create("http://www.youtube.com/get_video_info?&video_id=" + videoId);
            movieWebRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            
            StreamReader movieReader = new StreamReader(movieWebRequest.GetResponse().GetResponseStream());
            string videoInfo = movieReader.ReadToEnd();
            movieReader.Close();
            
            if (String.IsNullOrEmpty(videoInfo))
                return null;
            return videoInfo;
        }

        private string GetESPNInfo(string mediaId)
        {
            // Fetches the ESPN playlist XML for the given media id. The body is returned as it is,
            // or null when empty.
            HttpWebRequest movieWebRequest = (HttpWebRequest)WebRequest.Create("http://sports.espn.go.com/videohub/mpf/config/player/playlist.xml?player=youtube09&id=" + mediaId);
            movieWebRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            
            StreamReader movieReader = new StreamReader(movieWebRequest.GetResponse().GetResponseStream());
            string content = movieReader.ReadToEnd();
            movieReader.Close();
            if (String.IsNullOrEmpty(content))
                return null;
            return content;
        }

        public Movie GetMovie(string url, string pageContent, bool hdIfPossible)
        {
            string movieUrl = null;

            string playerUrl = GetPlayerUrl(pageContent);
            string fmtMap = GetSwfVarValue("fmt_url_map", pageContent);
            string videoId = GetSwfVarValue("video_id", pageContent);
            string token = GetSwfVarValue("t", pageContent);
            string partnerId = GetSwfVarValue("partnerid", pageContent);
            string mediaId = GetSwfVarValue("mediaid", pageContent);
            string conn = GetSwfVarValue("conn", pageContent);
            string fmtStreamMap = GetSwfVarValue("fmt_stream_map", pageContent);
            string infoTitle = null;

            // The id is read from the URL only when the page gave no id and none of the three
            // maps.
            if (String.IsNullOrEmpty(fmtMap) && String.IsNullOrEmpty(fmtStreamMap) && String.IsNullOrEmpty(conn) && String.IsNullOrEmpty(videoId))
            {
                videoId = MovieFinder.ExtendedFinder.GetRegExResult(@"/watch\?v=(\S+?)(?:&|$)", url, true, RegexOptions.IgnoreCase);
            }
            if (String.IsNullOrEmpty(fmtMap) && String.IsNullOrEmpty(fmtStreamMap) && String.IsNullOrEmpty(conn) && !String.IsNullOrEmpty(videoId))
            {
                string videoInfo = GetVideoInfo(videoId);
                if (!String.IsNullOrEmpty(videoInfo))
                {
                    fmtMap = GetInfoVarValue("fmt_url_map", videoInfo, false);
                    fmtStreamMap = GetInfoVarValue("fmt_stream_map", videoInfo, false);
                    conn = GetInfoVarValue("conn", videoInfo, false);
                    if (String.IsNullOrEmpty(token))
                    {
                        token = GetInfoVarValue("token", videoInfo, true);
                    }
                    infoTitle = GetInfoVarValue("title", videoInfo, false);
                    if (!String.IsNullOrEmpty(infoTitle))
                    {
                        infoTitle = infoTitle.Replace("+", " ");
                        infoTitle = Uri.UnescapeDataString(infoTitle);
                    }
                }
            }

            // With no map at all, there are two exclusive branches: the ESPN playlist when
            // partnerid is "2" and a media id exists, otherwise a get_video URL when both id and
            // token are known. If the ESPN branch finds nothing, no get_video URL is tried.
            if (String.IsNullOrEmpty(fmtMap) && String.IsNullOrEmpty(fmtStreamMap) && String.IsNullOrEmpty(conn))
            {
                //Fallback: ESPN
                if (!String.IsNullOrEmpty(partnerId) && !String.IsNullOrEmpty(mediaId) && partnerId == "2")
                {
                    string espnInfo = GetESPNInfo(mediaId);
                    // The pattern needs a space after the closing asseturl tag. The CDATA text is
                    // appended to the ESPN motion host as the file name.
                    Regex espnRegex = new Regex(@"<asseturl.+?><!\[CDATA\[(.+?)\]\]></asseturl> ");
                    Match espnMatch = espnRegex.Match(espnInfo);
                    if (espnMatch.Success)
                    {
                        string filename = espnMatch.Groups[1].Value;
                        if (!String.IsNullOrEmpty(filename))
                        {
                            movieUrl = "http://seavideo-ak.espn.go.com/motion/" + filename;
                        }
                    }
                }
                else if (!String.IsNullOrEmpty(videoId) && !String.IsNullOrEmpty(token))
                {
                    movieUrl = String.Format("http://www.youtube.com/get_video?video_id={0}&t={1}", videoId, token);
                }
            }
            else
            {
                string first = string.Empty;
                int fmtType;
                if (!String.IsNullOrEmpty(fmtMap) && fmtMap.Contains("http%3A%2F%2F"))
                {
                    first = fmtMap;
                    fmtType = 2;
                }
                else
                {
                    if (!String.IsNullOrEmpty(fmtStreamMap))
                    {
                        first = fmtStreamMap;
                    }
                    else
                    {
                        first = conn;
                    }
                    fmtType = 3;
                }

                // A single unescape, so commas that GetSwfVarValue turned into %252C end up as %2C
                // and stay inside their URLs when splitting on ','.
                first = Uri.UnescapeDataString(first);
                string[] allfmtmaps;
                if (first.Contains(","))
                {
                    allfmtmaps = first.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                }
                else
                {
                    allfmtmaps = new string[] { first };
                }
                if (allfmtmaps.Length > 0)
                {
                    // Only entries with exactly fmtType fields are considered. With HD, the first
                    // entry with itag 35, 22 or 18 in list order wins; without HD, the first with
                    // 34. For "5|u1,34|u2,18|u3", HD picks u3 and non-HD picks u2. If nothing
                    // qualifies, entry 0 is used.
                    int bestFmtMap = 0;
                    int indF = 0;
                    foreach (string fmtmap in allfmtmaps)
                    {
                        string[] fmtMapInfo = fmtmap.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                        //Source:
                        //http://code.google.com/intl/ru-RU/apis/youtube/playback.html#Embedded_Video_Player_Parameters
                        if (fmtMapInfo.Length == fmtType) //To ignore bad results
                        {
                            if (hdIfPossible)
                            {
                                if (fmtMapInfo[0] == "35" || fmtMapInfo[0] == "22" || fmtMapInfo[0] == "18")
                                {
                                    bestFmtMap = indF;
                                    break;
                                }
                            }
                            else
                            {
                                if (fmtMapInfo[0] == "34")
                                {
                                    bestFmtMap = indF;
                                    break;
                                }
                            }
                        }
                        indF++;
                    }
                    // Takes the text after the last '|', or the whole entry if it has none.
                    movieUrl = allfmtmaps[bestFmtMap].Substring(allfmtmaps[bestFmtMap].LastIndexOf('|') + 1);
                }
            }

            if (String.IsNullOrEmpty(movieUrl))
            {
                // Falls back to the obsolete fullscreen parser, which can return null. FindByUrl
                // then asks the online service.
                return GetMovie(url, pageContent);
            }
            else
            {
                Movie movie = new Movie();
                movie.MovieUrl = movieUrl;
                // RTMP stream URLs carry the player URL in an appended "@playerUrl=" suffix when
                // one was found on the page.
                if (movie.MovieUrl.StartsWith("rtmp", StringComparison.OrdinalIgnoreCase) && !String.IsNullOrEmpty(playerUrl))
                {
                    movie.MovieUrl = movie.MovieUrl + "@playerUrl=" + playerUrl;
                }

                // The title comes from the first source found: the meta tag, then the info title,
                // then rv.5.title, then "Unknown". The unescaping below also turns "&amp;#39;"
                // into an apostrophe.
                movie.Name = ExtendedFinder.GetRegExResult("<meta name=\"title\" content=\"(.*?)\">", pageContent, true);
                if (String.IsNullOrEmpty(movie.Name))
                {
                    if (!String.IsNullOrEmpty(infoTitle))
                    {
                        movie.Name = infoTitle;
                    }
                    else
                    {
                        movie.Name = GetSwfVarValue("rv\\.5\\.title", pageContent);
                        if (!String.IsNullOrEmpty(movie.Name))
                        {
                            movie.Name = Uri.UnescapeDataString(movie.Name);
                        }
                        else
                        {
                            movie.Name = "Unknown";
                        }
                    }
                }
                movie.Name = movie.Name.Replace("&amp;quot;", "\"").Replace("&amp;amp;", "&").Replace("&amp;#39;", "'");
                movie.Description = ExtendedFinder.GetRegExResult("<meta name=\"description\" content=\"(.*?)\">", pageContent, false);
                movie.Description = movie.Description.Replace("&amp;quot;", "\"").Replace("&amp;amp;", "&").Replace("&amp;#39;", "'");

                return movie;
            }
        }
    }
}
