/*
 * Fetches config values for several keys in one proxied POST to SConfig/GetBatch and returns them
 * as a key-to-string map. Missing keys map to "". Errors are thrown rather than returned,
 * including server messages and transport failures. It relies on NiAppBase.CurrentUser being set,
 * because PostObjectWithProxy reads its token.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxsaVik.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace IxsaVik.Core
{
  public  class SysConfigHelper
    {
        public static async Task<Dictionary<string,string>> Get(List<string> keys)
        {
            try
            {
                // An empty key list throws before any request.
                if (keys.Count == 0)
                {
                    throw new Exception("未指定key");
                }
                var _configDict = new Dictionary<string, string>();
                var _client = new HttpHelper();

                var url = "SConfig/GetBatch";
                // Builds a JSON array with single quotes, which Json.NET accepts; e.g. keys a and
                // b give ['a','b'].
                var postData =$"['{string.Join("','", keys)}']";
                var _HttpResult = await _client.PostObjectWithProxy(url, postData, NiAppBase.CurrentUser);
                if (_HttpResult.IsSuccessStatusCode)
                {
                    _HttpResult.Result = _HttpResult.Result ?? NiAppBase.Default_Http_NoResult_Message;
                    var _jobj = JsonConvert.DeserializeObject<JContainer>(_HttpResult.Result);
                    // A reply that is not a JSON object, such as an array, falls through and
                    // returns an empty map.
                    if (_jobj.Type == JTokenType.Object)
                    {
                        // A non-blank ErrorMessage is thrown with its text, and AlarmMessage is
                        // checked the same way next.
                        if (!(((JToken)_jobj["ErrorMessage"] ?? string.Empty).CheckStringIsNone()))
                            throw new Exception(_jobj["ErrorMessage"].ToString());

                        if (!(((JToken)_jobj["AlarmMessage"] ?? string.Empty).CheckStringIsNone()))
                            throw new Exception(_jobj["AlarmMessage"].ToString());
                        foreach (var key in keys)
                        {
                            // Keys absent from the reply map to ""; a key listed twice makes
                            // Dictionary.Add throw.
                            _configDict.Add(key, Convert.ToString(((JToken)_jobj[key] ?? string.Empty)));
                        }
                    }
                }
                else
                {
                    // The caught transport exception is rethrown as is; otherwise a message is
                    // built from the reason phrase, when there is one.
                    if (_HttpResult.Exception != null)
                        throw _HttpResult.Exception;
                    else if (_HttpResult.ErrorMsg.Length > 0)
                        throw new Exception("连接服务器出错;(" + _HttpResult.ErrorMsg + ")");
                    else
                        throw new Exception("连接服务器出错");
                }
                return _configDict;

            }
            catch (Exception e)
            {
                throw e;
            }


        }
    }
}
