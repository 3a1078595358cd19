/*
 * Talks to the server for event records and exposes the results as properties. LoadEventList and
 * LoadOne fill xListItems and xEventOne from the reply. AcceptAll, AcceptOne and ComplateOne send
 * an action and only check the reply. Each method builds a new HttpHelper, sends its request with
 * NiAppBase.CurrentUser, and passes the HttpResult to CheckResult. CheckResult throws for a failed
 * status, or for an ErrorMessage or AlarmMessage in the reply, so callers must catch. The two
 * properties have plain setters, so a view reads them after awaiting a load.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using IxsaVik.Core;
using Newtonsoft.Json;
using IxsaVik.ViewModel.ModelDefine;
using System.Threading.Tasks;
using Xamarin.Forms;
using IxsaVik.Entity;
using System.Runtime.CompilerServices;
using Acr.UserDialogs;
using IxsaVik.Model;

namespace IxsaVik.ViewModel
{
     public class EventListPageViewModel: INotifyPropertyChanged
    {
        #region 模型
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 发出事件;
        /// </summary>
        /// <param name="propertyName"></param>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the handler to a local first means a subscriber removed between the null
            // check and the call cannot cause a null invocation. CallerMemberName fills in the
            // calling member's name when none is passed.
            var changed = PropertyChanged;
            changed?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Replaced by LoadOne when the reply is a JSON object, and left as it was otherwise.
        /// </summary>
        public EventOne xEventOne { set; get; }

        /// <summary>
        /// Replaced as a whole by LoadEventList when the reply carries xRecordSet. A reply without
        /// it keeps the previous list, which starts out null.
        /// </summary>
        public List<EventOne> xListItems { set; get; }

        #endregion


        #region 异步调用


        /// <summary>
        /// 初始化故障列表/查询;
        /// </summary>
        /// <returns>The list.</returns>
        public async Task LoadEventList()
        {

            try
            {
                HttpHelper http = new HttpHelper();
                string url = @"EventApi/LoadEvents";
                // Asks for page 1 with a page size of 300, no keywords and no sorting, plus a
                // single quick-query condition on xQueryField '**'. Rows past the first page are
                // never requested.
                string _json = @"{
        xKeywords: '', xPageInfo: {
        xPageIndex: 1,
        xPageSize: 300

    }, xSortItems: [], xSortOptions: [], xQueryItems: [{
        xControlParameters: [
        { xPropertyName: 'xTableMapping', xPropertyValue: 'd_custom_query' },
        { xPropertyName: 'xValueColumnMapping', xPropertyValue: 'P_Guid' }],
        xQueryField: '**',
        xQuerySqlKey: null,
        xQueryTitle: '快捷查询',
        xQueryType: '选择框业务条件-码表',
        xQueryTypeForPage: 'select2',
        xQueryValue: '21'
    }]
}";

                HttpResult re = await http.PostObjectWithProxy(url, _json, NiAppBase.CurrentUser);

                if (re.IsSuccessStatusCode)
                {
                    // A success with a null body gets NiAppBase.Default_Http_NoResult_Message, so
                    // CheckResult has text to parse.
                    re.Result = re.Result ?? NiAppBase.Default_Http_NoResult_Message;
                }
                // A failed request, or an ErrorMessage or AlarmMessage in the reply, throws before
                // the list is touched.
                var obj = CheckResult(re);

                // Only an object reply with an xRecordSet member replaces the list. That member is
                // turned back into text and deserialized as a list of EventOne.
                if (obj.Type == Newtonsoft.Json.Linq.JTokenType.Object && obj["xRecordSet"] != null)
                {
                    //转换成实体;
                    xListItems = JsonConvert.DeserializeObject<List<EventOne>>((obj["xRecordSet"]).ToStringWithTry());
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }



        /// <summary>
        /// 初始化事件信息;
        /// </summary>
        /// <returns></returns>
        public async Task LoadOne(string id)
        {

            try
            {
                HttpHelper http = new HttpHelper();
                string url = @"Event/GetOne?eventid="+id;

                HttpResult re = await http.GetObjectWithProxy(url, NiAppBase.CurrentUser);

                if (re.IsSuccessStatusCode)
                {
                    re.Result = re.Result ?? NiAppBase.Default_Http_NoResult_Message;
                }
                var obj = CheckResult(re);

                // Unlike the list, the whole reply text is deserialized as one EventOne, so the
                // record's fields sit at the top level of the reply.
                if (obj.Type == Newtonsoft.Json.Linq.JTokenType.Object)
                {
                    //转换成实体;
                    xEventOne = JsonConvert.DeserializeObject<EventOne>(re.Result);
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }




        /// <summary>
        /// 故障列表 => 全接受;
        /// </summary>
        /// <returns></returns>
        public async Task AcceptAll()
        {
            try
            {
                HttpHelper http = new HttpHelper();
                string url = @"Event/AcceptAll";

                // A failed request or an error in the reply is thrown to the caller.
                HttpResult re = await http.GetObjectWithProxy(url, NiAppBase.CurrentUser);


                if (re.IsSuccessStatusCode)
                {

                    // Here a null body becomes an empty string rather than the default message, so
                    // a success with no content passes CheckResult without an error.
                    re.Result = re.Result ?? string.Empty;
                    

                }
                // Only the thrown errors matter here; the parsed reply is discarded.
                CheckResult(re);
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }





        /// <summary>
        /// 故障信息 => 接受单次故障;
        /// </summary>
        /// <returns></returns>
        public async Task AcceptOne(string id)
        {
            try
            {
                
               
                HttpHelper http = new HttpHelper();
                // The endpoint is Event/AcceptAllOne, with the id passed in the query string.
                string url = @"Event/AcceptAllOne?id="+id;

                HttpResult re = await http.GetObjectWithProxy(url, NiAppBase.CurrentUser);


                if (re.IsSuccessStatusCode)
                {

                    re.Result = re.Result ?? string.Empty;
                   

                }
                CheckResult(re);
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }




        /// <summary>
        /// 故障 => 事件完成;
        /// </summary>
        /// <returns></returns>
        public async Task ComplateOne(string id)
        {
            try
            {
                HttpHelper http = new HttpHelper();
                // For id abc the body is an opening brace, a line xGuid: 'abc' ending in CR LF,
                // then a closing brace. It is posted to Event/UpdateCompleted.
                string _json = @"{
    xGuid: '" + id + "'\r\n" +
"}";

                string url = @"Event/UpdateCompleted";

              



                HttpResult re = await http.PostObjectWithProxy(url, _json, NiAppBase.CurrentUser);

                if (re.IsSuccessStatusCode)
                {
                    re.Result = re.Result ?? string.Empty;
                 

                }
                CheckResult(re);
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// 请求失败或返回 ErrorMessage、AlarmMessage 时抛出异常; 否则返回解析后的回复 (空回复为 null).
        /// A failed status rethrows the transport exception as it is, or else adds ErrorMsg to the
        /// message when it is non-empty. ErrorMessage is checked before AlarmMessage.
        /// </summary>
        private static Newtonsoft.Json.Linq.JContainer CheckResult(HttpResult re)
        {
            #region 请求错误
            // The status is checked before the body is read, so the body of a failed call is never
            // parsed.
            if (!re.IsSuccessStatusCode)
            {
                if (re.Exception != null)
                {
                    throw re.Exception;
                }
                throw new Exception(re.ErrorMsg.Length > 0 ? "连接服务器出错;(" + re.ErrorMsg + ")" : "连接服务器出错");
            }
            #endregion
            // Parsing as JContainer accepts an object or an array. Only an object is searched for
            // messages; an array is returned as it is.
            var obj = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JContainer>(re.Result);
            if (obj != null && obj.Type == Newtonsoft.Json.Linq.JTokenType.Object)
            {
                // A missing member is replaced by an empty string, so a missing message and an
                // empty one both count as no message.
                if (!(obj["ErrorMessage"] ?? string.Empty).CheckStringIsNone())
                {
                    throw new Exception(obj["ErrorMessage"].ToString());
                }
                if (!(obj["AlarmMessage"] ?? string.Empty).CheckStringIsNone())
                {
                    throw new Exception(obj["AlarmMessage"].ToString());
                }
            }
            return obj;
        }



        #endregion

       
    }
}
