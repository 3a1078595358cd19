/*
 * Reads the parameters of a scanned QR code URL and tells which kind of code it is. The
 * constructor parses the query string once into a dictionary, and each read-only property looks up
 * one parameter by name. IsDeviceCode, IsEventCode and IsBillCode test which parameters are
 * present. These tests are independent, so one URL can satisfy more than one, and the caller's
 * order of checks decides. CheckITCompIsTerminal asks the server about the itcomp value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using IxsaVik.Core;
using Xamarin.Forms;

namespace IxsaVik.ViewModel
{
    public class QRCodeParamViewModel : ViewModeBase
    {
        private Dictionary<string, string> _dictForQuery = new Dictionary<string, string>();
        public string wuid
        {
            get
            {
                return getValue("wuid");
            }
        }
        public string woid
        {
            get
            {
                return getValue("woid");
            }
        }
        public string nuid
        {
            get
            {
                return getValue("nuid");
            }
        }
        public string nnum
        {
            get
            {
                return getValue("nnum");
            }
        }

        public string time
        {
            get
            {
                return getValue("time");
            }
        }
        public string eventid
        {
            get
            {
                return getValue("eventid");
            }
        }
        public string billtype
        {
            get
            {
                return getValue("billtype");
            }
        }
        public string billid
        {
            get
            {
                return getValue("billid");
            }
        }
        public string itcomp
        {
            get
            {
                return getValue("itcomp");
            }
        }

        /// <summary>
        /// Not taken from the URL; only the caller sets it.
        /// </summary>
        public string utype { get; set; }

        /// <summary>
        /// Needs both nnum and itcomp to be non-blank; if either is blank or missing, it is false.
        /// </summary>
        public bool IsDeviceCode
        {
            get
            {
                return !string.IsNullOrWhiteSpace(nnum) && !string.IsNullOrWhiteSpace(itcomp);
            }
        }

        public bool IsEventCode
        {
            get
            {
                return !string.IsNullOrWhiteSpace(eventid);
            }
        }

        public bool IsBillCode
        {
            get
            {
                return !string.IsNullOrWhiteSpace(billtype) && !string.IsNullOrWhiteSpace(billid);
            }
        }
        public QRCodeParamViewModel(string _qrcodeUrl, Page page)
            : base(page)
        {
            // A null or blank URL leaves the dictionary empty, so every parameter property returns
            // null and all three tests are false.
            if (!string.IsNullOrWhiteSpace(_qrcodeUrl))
            {
                // The text must be an absolute URI; otherwise the Uri constructor throws and the
                // view model is not created.
                Uri _uri = new Uri(_qrcodeUrl);
                var _nvc = HttpUtility.ParseQueryString(_uri.Query);
                // ParseQueryString groups repeated keys, so the indexer joins their values with
                // commas, for example "a=1&a=2" gives "1,2". A parameter with no name has a null
                // key and is left out.
                _dictForQuery = _nvc.AllKeys.Where(k => k != null).ToDictionary(k => k, k => _nvc[k]);
            }
        }

        /// <summary>
        /// Returns null for a missing key. Lookups are case-sensitive because the dictionary uses
        /// the default comparer, so WUID=5 in the URL does not match wuid.
        /// </summary>
        private string getValue(string key)
        {
            string _TagValue = string.Empty;
            if (_dictForQuery.TryGetValue(key, out _TagValue))
            {
                return _TagValue;
            }
            return null;
        }

        /// <summary>
        /// Returns the IsTerminal flag of the response. A null itcomp is sent as an empty id,
        /// because interpolating null gives an empty string.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> CheckITCompIsTerminal()
        {
            try
            {
                var httpHelper = new Core.HttpHelper();
                string url = $"AutoCMDB/CheckITCompIsTerminal?id={itcomp}";
                var _rst = await httpHelper.GetObjectWithProxy(url, Entity.NiAppBase.CurrentUser);
                if (_rst.IsSuccessStatusCode)
                {
                    _rst.Result = _rst.Result ?? Entity.NiAppBase.Default_Http_NoResult_Message;
                    var _jobjArry = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(_rst.Result);
                    if (!(_jobjArry["ErrorMessage"] ?? string.Empty).CheckStringIsNone())
                    {
                        throw new Exception(_jobjArry["ErrorMessage"].ToString());
                    }
                    if (!(_jobjArry["AlarmMessage"] ?? string.Empty).CheckStringIsNone())
                    {
                        throw new Exception(_jobjArry["AlarmMessage"].ToString());
                    }
                    return _jobjArry.Value<bool>("IsTerminal");
                }
                else
                {
                    if (_rst.Exception != null)
                        throw _rst.Exception;
                    else if (_rst.ErrorMsg.Length > 0)
                        throw new Exception("连接服务器出错;(" + _rst.ErrorMsg + ")");
                    else
                        throw new Exception("连接服务器出错");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
