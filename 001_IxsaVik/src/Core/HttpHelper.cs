/*
 * Sends HTTP requests for the app through one HttpClient that uses the app-wide cookie container
 * and a per-platform User-Agent. Each request method folds its outcome into an HttpResult instead
 * of throwing. A success stores the body text, a non-success status stores the reason phrase, and
 * an exception stores its message and the exception. GetObject and PostObject call the given
 * absolute URL directly. The proxy methods call relay endpoints under NiServers.BaseURL, built
 * with UriRoute, and pass the unit number, the user token and the target url. For POST,
 * GetPostDataObject wraps these in a JSON envelope.
 */
using IxsaVik.Entity;
using IxsaVik.Entity.HttpEntity;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Splat;
using System.Web;

namespace IxsaVik.Core
{
    public class HttpHelper
    {
        private HttpClient client;
        private IPlatformCookieStore _cookieStore = null;
        public HttpHelper()
        {
            var httpClientHandler = new HttpClientHandler();
            // Every HttpHelper instance gets its own client but the same
            // NiAppBase.CookieContainer, so cookies set by one response are sent by later requests
            // from any instance.
            httpClientHandler.CookieContainer = NiAppBase.CookieContainer;
            client = new HttpClient(httpClientHandler);

            // Android sends "Android", iOS sends "iPhone", and any other platform sends an empty
            // User-Agent value.
            string strUserAgent = "";
            switch (Xamarin.Forms.Device.RuntimePlatform)
            {
                case "Android":
                    strUserAgent = "Android";
                    break;
                case "iOS":
                    strUserAgent = "iPhone";
                    break;
                default:
                    break;
            }
            client.DefaultRequestHeaders.Add("User-Agent", strUserAgent);

            _cookieStore = (IPlatformCookieStore)Locator.Current.GetService(typeof(IPlatformCookieStore));
        }
        /// <summary>
        /// The caller's JSON goes in as a string field (jsonStr), so the body is JSON holding JSON
        /// text next to usertoken, enumber (taken from NiAppBase.UnitNumber) and the target url.
        /// </summary>
        public static string GetPostDataObject(string usertoken, string jsonData, string url)
        {
            var _httpPostData = new HttpPostData
            {
                usertoken = usertoken,
                jsonStr = jsonData,
                enumber = NiAppBase.UnitNumber,
                url = url
            };
            return JsonConvert.SerializeObject(_httpPostData);
        }
        public static string UriRoute(string pathAndQuery)
        {
            // Trims slashes on both sides so exactly one slash joins base and path; e.g. a base of
            // "base/" and a path of "/w8/x" give "base/w8/x".
            return string.Format("{0}/{1}", NiServers.BaseURL.TrimEnd('/'), pathAndQuery.TrimStart('/'));
        }


        public async Task<HttpResult> PostObject(string url, string jsonPostData)
        {
            var _result = new HttpResult();

            try
            {
                // url must be absolute; a relative or malformed one throws here and ends up in the
                // catch below as a failed result.
                var requestUri = new Uri(url);

                HttpResponseMessage response = null;

                var httpContent = new StringContent(jsonPostData, Encoding.UTF8, "application/json");
                response = await client.PostAsync(requestUri, httpContent);

                // On a non-success status the body is not read; only the reason phrase is kept.
                if (response.IsSuccessStatusCode)
                {
                    _result.IsSuccessStatusCode = true;
                    _result.Result = await response.Content.ReadAsStringAsync();

                }
                else
                {
                    _result.IsSuccessStatusCode = false;
                    _result.ErrorMsg = response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                // Network errors, timeouts and URI errors all land here, so callers only need to
                // check IsSuccessStatusCode.
                _result.IsSuccessStatusCode = false;
                _result.ErrorMsg = e.Message;
                _result.Exception = e;
            }
            return _result;
        }
        /// <summary>
        /// Same result rules as PostObject, for a GET to an absolute URL.
        /// </summary>
        public async Task<HttpResult> GetObject(string url)
        {
            var _result = new HttpResult();
            try
            {
                var requestUri = new Uri(url);
                HttpResponseMessage response = await client.GetAsync(requestUri);
                if (response.IsSuccessStatusCode)
                {
                    _result.IsSuccessStatusCode = true;
                    _result.Result = await response.Content.ReadAsStringAsync();
                }
                else
                {
                    _result.IsSuccessStatusCode = false;
                    _result.ErrorMsg = response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                _result.IsSuccessStatusCode = false;
                _result.ErrorMsg = e.Message;
                _result.Exception = e;

            }
            return _result;
        }

        public async Task<HttpResult> GetObjectWithProxy(string url, CurrentUser _user)
        {
            // The target url is URL-encoded first so its own "?" and "&" stay inside the url
            // parameter of the relay query instead of splitting it.
            url = System.Web.HttpUtility.UrlEncode(url);

            var _result = new HttpResult();
            try
            {
                // The token sent is _user.xUserId, so _user must not be null; a null one throws
                // and is reported through the catch.
                var requestUri = new Uri(UriRoute($"w8/MonoProxy/ProxyGet?enumber={NiAppBase.UnitNumber}&usertoken={_user.xUserId}&url={url}"));
                HttpResponseMessage response = await client.GetAsync(requestUri);
                if (response.IsSuccessStatusCode)
                {
                    _result.IsSuccessStatusCode = true;
                    _result.Result = await response.Content.ReadAsStringAsync();
                }
                else
                {
                    _result.IsSuccessStatusCode = false;
                    _result.ErrorMsg = response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                _result.IsSuccessStatusCode = false;
                _result.ErrorMsg = e.Message;
                _result.Exception = e;

            }
            return _result;
        }


        /// <summary>
        /// Posts the envelope to the ProxyPost relay; url here is the target path the relay
        /// forwards to, such as "SConfig/GetBatch".
        /// </summary>
        public async Task<HttpResult> PostObjectWithProxy(string url, string jsonPostData, CurrentUser _user)
        {
            var _result = new HttpResult();

            try
            {
                var requestUri = new Uri(UriRoute("w8/monoproxy/ProxyPost"));

                HttpResponseMessage response = null;
                // The token comes from NiAppBase.CurrentUser, so that must be set before this
                // call; if it is null, the exception is caught below and returned as a failure.
                var httpContent = new StringContent(GetPostDataObject(NiAppBase.CurrentUser.xUserId, jsonPostData, url), Encoding.UTF8, "application/json");
                response = await client.PostAsync(requestUri, httpContent);

                if (response.IsSuccessStatusCode)
                {
                    _result.IsSuccessStatusCode = true;
                    _result.Result = await response.Content.ReadAsStringAsync();
                }
                else
                {
                    _result.IsSuccessStatusCode = false;
                    _result.ErrorMsg = response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                _result.IsSuccessStatusCode = false;
                _result.ErrorMsg = e.Message;
                _result.Exception = e;
            }
            return _result;
        }
        /// <summary>
        /// Same envelope and result handling as PostObjectWithProxy, posted to the ProxyPostByText
        /// relay endpoint instead.
        /// </summary>
        public async Task<HttpResult> PostObjectWithProxyByText(string url, string jsonPostData, CurrentUser _user)
        {
            var _result = new HttpResult();

            try
            {
                var requestUri = new Uri(HttpHelper.UriRoute("w8/monoproxy/ProxyPostByText"));

                HttpResponseMessage response = null;
                var httpContent = new StringContent(HttpHelper.GetPostDataObject(NiAppBase.CurrentUser.xUserId, jsonPostData, url), Encoding.UTF8, "application/json");
                response = await client.PostAsync(requestUri, httpContent);

                if (response.IsSuccessStatusCode)
                {
                    _result.IsSuccessStatusCode = true;
                    _result.Result = await response.Content.ReadAsStringAsync();
                }
                else
                {
                    _result.IsSuccessStatusCode = false;
                    _result.ErrorMsg = response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                _result.IsSuccessStatusCode = false;
                _result.ErrorMsg = e.Message;
                _result.Exception = e;
            }
            return _result;
        }
    }
}
