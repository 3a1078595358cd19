/*
 * Checks a unit code and logs a user in against the server, decoding each JSON reply and folding
 * every outcome into a ResultModel rather than throwing. Both readers follow the same reply rules:
 * a missing IsSuccess counts as true, a non-empty AlarmMessage becomes a Warning with that text,
 * and a failed reply reports ErrorMessage or the raw body. On success, a unit check stores the
 * code in a cookie. A login stores "username|password" in a cookie and sets NiAppBase.CurrentUser
 * from the reply.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxsaVik.Entity;
using IxsaVik.Entity.HttpEntity;
using System;
using System.Threading.Tasks;

namespace IxsaVik.Core
{
    public class LoginHelper
    {
        /// <summary>
        /// 检查企业码是否存在
        /// </summary>
        /// <param name="unitNumber"></param>
        /// <returns></returns>
        public static async Task<ResultModel> ToCheckUnitNumber(string unitNumber)
        {
            // An empty code returns a Warning without any request; this check is outside the try
            // block.
            if (unitNumber.Length == 0)
                return new ResultModel { ResultType = ResultType.Warning, Message = "缺少企业码" };

            var _ResultModel = new ResultModel();
            try
            {
                var client = new HttpHelper();

                // Plain GET to the CheckEntryNumber relay with the code as the num query
                // parameter.
                var _HttpResult = await client.GetObject(HttpHelper.UriRoute("/w8/MonoProxy/CheckEntryNumber") + "?num=" + unitNumber);
                if (_HttpResult.IsSuccessStatusCode)
                {

                    // An empty body deserializes to null, and a non-object body fails the JObject
                    // cast; either way the lookups below throw, and the outer catch reports Error.
                    _HttpResult.Result = _HttpResult.Result ?? string.Empty;
                    var _jobj = (JObject)JsonConvert.DeserializeObject(_HttpResult.Result);
                    var _IsSuccess = true;
                    // A reply without IsSuccess is handled as a success.
                    if (_jobj["IsSuccess"] != null)
                        _IsSuccess = _jobj.Value<bool>("IsSuccess");
                    if (_IsSuccess)
                    {
                        // A missing AlarmMessage becomes an empty string, so only a non-empty
                        // alarm turns the result into a Warning.
                        var _AlarmMessage = _jobj["AlarmMessage"] ?? string.Empty;

                        if (_AlarmMessage.ToString().Length == 0)
                        {
                            // The same body is read a second time as CheckUnitNumberResult; only
                            // xExist decides the outcome, and only a true value saves the cookie.
                            var _CheckResult = JsonConvert.DeserializeObject<CheckUnitNumberResult>(_HttpResult.Result.Trim());
                            if (_CheckResult.xExist)
                            {
                                CookieHelper.SaveCookie(CookieNameSetting.CookieNames["lorvitraApp_unitNumber"], unitNumber);

                                _ResultModel.ResultType = ResultType.Success;

                            }
                            else
                            {
                                _ResultModel.ResultType = ResultType.Warning;
                                _ResultModel.Message = "输入的企业码，不存在，请确认。";
                            }
                        }
                        else
                        {
                            _ResultModel.ResultType = ResultType.Warning;
                            _ResultModel.Message = _AlarmMessage.ToString();
                        }




                    }
                    else
                    {
                        // A failed reply that says xExist is false gives the same "not found"
                        // Warning; any other failure is an Error.
                        if (_jobj["xExist"] != null && _jobj.Value<bool>("xExist") == false)
                        {
                            _ResultModel.ResultType = ResultType.Warning;
                            _ResultModel.Message = "输入的企业码，不存在，请确认。";
                        }
                        else
                        {
                            _ResultModel.ResultType = ResultType.Error;
                            if (_jobj["ErrorMessage"] != null)
                            {
                                _ResultModel.Message = _jobj["ErrorMessage"].ToString();
                            }
                            else
                            {
                                _ResultModel.Message = "出错(" + _HttpResult.Result + ")";
                            }
                        }
                    }
                }
                else

                {
                    // Transport failures give e.g. "检查失败,请重试(Not Found)", preferring the exception
                    // message over the reason phrase; here this is a Warning, while ToLogin
                    // reports the same case as Error.
                    var strMsg = "检查失败,请重试";
                    if (_HttpResult.Exception != null)
                    {
                        strMsg += "(" + _HttpResult.Exception.Message + ")";
                    }
                    else if (_HttpResult.ErrorMsg.Length > 0)
                    {
                        strMsg += "(" + _HttpResult.ErrorMsg + ")";
                    }
                    _ResultModel.ResultType = ResultType.Warning;
                    _ResultModel.Message = strMsg;
                }
            }
            catch (Exception e)
            {
                // Covers deserialization and cookie errors, keeping the exception for the caller.
                _ResultModel.ResultType = ResultType.Error;
                _ResultModel.Message = e.Message;
                _ResultModel.Exception = e;
            }
            return _ResultModel;
        }
        /// <summary>
        /// Builds the proxy envelope itself with an empty token and posts it with plain PostObject,
        /// so NiAppBase.CurrentUser, which PostObjectWithProxy reads, is not needed before login.
        /// </summary>
        public static async Task<ResultModel> ToLogin(string username, string password)
        {
            var _loginData = new UserLoginData
            {
                xUserName = username,
                xPassword = password
            };

            var _ResultModel = new ResultModel();
            try
            {
                var client = new HttpHelper();

                var jsonData = JsonConvert.SerializeObject(_loginData);
                var postData = HttpHelper.GetPostDataObject("", jsonData, "Home/PostCheckLoginNoDES");


                var _HttpResult = await client.PostObject(HttpHelper.UriRoute("w8/monoproxy/ProxyPost"), postData);
                if (_HttpResult.IsSuccessStatusCode)
                {

                    // A null body is replaced by a JSON literal that Json.NET reads despite its
                    // unquoted key and single quotes; it has IsSuccess true and an alarm, so the
                    // result becomes a Warning saying there was no reply.
                    _HttpResult.Result = _HttpResult.Result ?? "{AlarmMessage:'无返回结果',IsSuccess:true}";
                    var _jobj = (JObject)JsonConvert.DeserializeObject(_HttpResult.Result);
                    var _IsSuccess = true;
                    if (_jobj["IsSuccess"] != null)
                        _IsSuccess = _jobj.Value<bool>("IsSuccess");
                    if (_IsSuccess)
                    {
                        var _AlarmMessage = _jobj["AlarmMessage"] ?? string.Empty;

                        if (_AlarmMessage.ToString().Length == 0)
                        {
                            //保存登录状态
                            CookieHelper.SaveCookie(CookieNameSetting.CookieNames["lorvitraApp_userlogin"], $"{username}|{password}");

                            // The whole reply is mapped onto CurrentUser; its xUserId is the token
                            // that later proxied calls send.
                            NiAppBase.CurrentUser = JsonConvert.DeserializeObject<CurrentUser>(_HttpResult.Result);

                            _ResultModel.ResultType = ResultType.Success;

                        }
                        else
                        {
                            _ResultModel.ResultType = ResultType.Warning;
                            _ResultModel.Message = _AlarmMessage.ToString();
                        }
                    }
                    else
                    {
                        _ResultModel.ResultType = ResultType.Error;
                        // Falls back to the raw body wrapped as "出错(...)" when the reply has no
                        // ErrorMessage.
                        _ResultModel.Message = _jobj["ErrorMessage"]?.ToString() ?? "出错(" + _HttpResult.Result + ")";

                    }
                }
                else

                {
                    var strMsg = "检查失败,请重试";
                    if (_HttpResult.Exception != null)
                    {
                        strMsg += "(" + _HttpResult.Exception.Message + ")";
                    }
                    else if (_HttpResult.ErrorMsg.Length > 0)
                    {
                        strMsg += "(" + _HttpResult.ErrorMsg + ")";
                    }
                    // Unlike ToCheckUnitNumber, a transport failure here is an Error, not a
                    // Warning.
                    _ResultModel.ResultType = ResultType.Error;
                    _ResultModel.Message = strMsg;
                }
            }
            catch (Exception e)
            {
                _ResultModel.ResultType = ResultType.Error;
                _ResultModel.Message = e.Message;
                _ResultModel.Exception = e;
            }
            return _ResultModel;
        }
    }
}
