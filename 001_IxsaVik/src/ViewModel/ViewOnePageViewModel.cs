/*
 * Backs a page that shows one workflow item and lets the user act on it or hand it to another
 * user. LoadOne fetches the item with its flow information into datas and fills ActionsVisableTRUE
 * with the visible actions of the next state. GetSConfigGetBatch reads two server settings for the
 * mail and SMS defaults. GetTransferUsers posts datas and fills xCanTransUsers, and
 * DoTransformUser posts a forwarding request built from datas and the listed actions, so both
 * depend on datas, which LoadOne sets. Each request method checks an object reply for ErrorMessage
 * and AlarmMessage and throws on either or on a failed request, leaving any display to the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using IxsaVik.ViewModel;
using IxsaVik.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxsaVik.ViewModel.ModelDefine;
using IxsaVik.Entity;
using Acr.UserDialogs;

namespace IxsaVik.ViewModel
{
    public class ViewOnePageViewModel : ViewModeBase
    {
        /// <summary>
        /// The multi-working and quick-user fields start as empty strings and an empty list rather
        /// than null.
        /// </summary>
        public ViewOnePageViewModel(Page page) : base(page)
        {
            this.MultiWorkingUserIds = "";
            this.MultiWorkingUserNames = new List<string>();
            this.currentQucikUserId = "";
            this.currentQucikUserName = "";
            this.FmeaList = new List<FailureModel>();
        }

        /// <summary>
        /// These two defaults are filled by GetSConfigGetBatch and stay false until it succeeds
        /// with an object reply.
        /// </summary>
        public bool DealbillDefaultSendMail { get; set; }

        public bool DealbillDefaultSendSMS { get; set; }

        public bool Transforming { get; set; }


        private string _ApproveSwitchText = "通过";

        public string ApproveSwitchText
        {
            get { return _ApproveSwitchText; }
            set
            {
                _ApproveSwitchText = value;
                OnPropertyChanged("ApproveSwitchText");
            }
        }

        private bool _ApproveSwitchResult = true;

        /// <summary>
        /// Setting the result also sets ApproveSwitchText, so a bound switch shows '通过' when true
        /// and '拒绝' when false. Both properties raise notifications, the text first.
        /// </summary>
        public bool ApproveSwitchResult
        {
            get { return _ApproveSwitchResult; }
            set
            {
                _ApproveSwitchResult = value;
                if (_ApproveSwitchResult == true)
                {
                    ApproveSwitchText = "通过";
                }
                else
                {
                    ApproveSwitchText = "拒绝";
                }
                OnPropertyChanged("ApproveSwitchResult");
            }
        }



        private bool _IsMultiWorking;

        /// <summary>
        /// 是否为会签状态
        /// </summary>
        public bool IsMultiWorking
        {
            get { return _IsMultiWorking; }
            set
            {
                _IsMultiWorking = value;
                OnPropertyChanged("IsMultiWorking");
            }
        }
        /// <summary>
        /// 当前的会签人员
        /// </summary>
        public string MultiWorkingUserIds { get; set; }

        /// <summary>
        /// 当前的会签人员姓名
        /// </summary>
        public List<string> MultiWorkingUserNames { get; set; }

        /// <summary>
        /// 当前的会签人员
        /// </summary>
        public string currentQucikUserId { get; set; }

        /// <summary>
        /// 当前的会签人员姓名
        /// </summary>
        public string currentQucikUserName { get; set; }

        /// <summary>
        /// Null until LoadOne gets an object reply; GetTransferUsers and DoTransformUser read its
        /// members.
        /// </summary>
        private OneObjectWithFlowInfo _datas;

        /// <summary>
        /// 放VIEWMODEL中的数据模型
        /// </summary>
        public OneObjectWithFlowInfo datas
        {
            get
            {
                return _datas;
            }

            set
            {
                _datas = value;
                OnPropertyChanged("datas");
            }
        }
        public List<FailureModel> FmeaList { get; set; }
        //绑定的按钮数据源
        private ObservableCollection<xAction> _ActionsVisableTRUE = new ObservableCollection<xAction>();

        /// <summary>
        /// The setter is private: the collection is created once and only cleared and refilled, so
        /// bindings stay on one instance.
        /// </summary>
        public ObservableCollection<xAction> ActionsVisableTRUE
        {
            get
            {
                return _ActionsVisableTRUE;
            }

            private set
            {
                _ActionsVisableTRUE = value;
                OnPropertyChanged("ActionsVisableTRUE");
            }
        }

        /// <summary>
        /// 绑定的转办当前唯一用户数据
        /// </summary>
        private ObservableCollection<ChooserResultItem> _xCanTransUsers = new ObservableCollection<ChooserResultItem>();

        /// <summary>
        /// Like ActionsVisableTRUE, this collection is never replaced, only cleared and refilled by
        /// GetTransferUsers.
        /// </summary>
        public ObservableCollection<ChooserResultItem> xCanTransUsers
        {
            get
            {
                return _xCanTransUsers;
            }

            private set
            {
                _xCanTransUsers = value;
                OnPropertyChanged("xCanTransUsers");
            }
        }

        /// <summary>
        /// 赋值数据到ViewModel中
        /// </summary>

        public async Task LoadOne(string viewId, string flowType)
        {
            try
            {
                var oHttpHelper = new HttpHelper();
                // flowType is sent as flowId and viewId as instanceid.
                var oUrl = string.Format("Workflow/GetCanInvokeActions?flowId={0}&instanceid={1}", flowType, viewId);
                var oResult = await oHttpHelper.GetObjectWithProxy(oUrl, NiAppBase.CurrentUser);
                if (oResult.IsSuccessStatusCode)
                {
                    // A null body becomes the app's default no-result text before parsing.
                    oResult.Result = oResult.Result ?? NiAppBase.Default_Http_NoResult_Message;
                    JContainer oJArray = JsonConvert.DeserializeObject<JContainer>(oResult.Result);
                    // Only an object reply is used; an array or any other reply leaves datas and
                    // the action list untouched.
                    if (oJArray.Type == JTokenType.Object)
                    {
                        if ((oJArray["ErrorMessage"] ?? String.Empty).CheckStringIsNone() == false)
                        {
                            throw new Exception(oJArray["ErrorMessage"].ToString());

                        }
                        if ((oJArray["AlarmMessage"] ?? String.Empty).CheckStringIsNone() == false)
                        {
                            throw new Exception(oJArray["AlarmMessage"].ToString());
                        }
                        // The same body that was checked for messages is deserialized again, as
                        // the full item with its flow information.
                        this.datas = JsonConvert.DeserializeObject<OneObjectWithFlowInfo>(oResult.Result);
                        // Actions are listed only when the item can act, the user has rights in
                        // this state, and the next state has actions; otherwise the list is empty.
                        //ActionsVisableTRUE赋值
                        ActionsVisableTRUE.Clear();
                        if (datas.xCanAction && datas.HasRightInState && datas.xNextState.Actions.Count > 0)
                        {
                            foreach (var item in datas.xNextState.Actions)
                            {
                                // Of the next state's actions, only those whose Visible is true
                                // are listed, in server order.
                                if (item.Visible == true)
                                {
                                    ActionsVisableTRUE.Add(item);
                                }
                            }
                        }

                    }
                }
                else
                {
                    // On a failed request the helper's exception is rethrown if present, else
                    // ErrorMsg is wrapped when it is non-empty, else a generic connection error is
                    // thrown. The other request methods below follow the same order.
                    if (oResult.Exception != null)
                    {
                        throw oResult.Exception;
                    }

                    if (oResult.ErrorMsg.Length > 0)
                    {
                        throw new Exception("连接服务器出错;(" + oResult.ErrorMsg + ")");
                    }
                    throw new Exception("连接服务器出错");
                }
            }

            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads both dealing defaults with one post and stores them in the two boolean properties.
        /// </summary>
        public async Task GetSConfigGetBatch()
        {
            try
            {
                var oHttpHelper = new HttpHelper();
                var oUrl = "SConfig/GetBatch";
                // The body is a text list of the two setting names whose values are read back from
                // the reply below.
                var oParamsDic = "['DealbillDefaultSendMail','DealbillDefaultSendSMS']";
                var oResult = await oHttpHelper.PostObjectWithProxy(oUrl, oParamsDic, NiAppBase.CurrentUser);
                if (oResult.IsSuccessStatusCode)
                {
                    oResult.Result = oResult.Result ?? NiAppBase.Default_Http_NoResult_Message;
                    JContainer oJArray = JsonConvert.DeserializeObject<JContainer>(oResult.Result);
                    if (oJArray.Type == JTokenType.Object)
                    {
                        if ((oJArray["ErrorMessage"] ?? String.Empty).CheckStringIsNone() == false)
                        {
                            throw new Exception(oJArray["ErrorMessage"].ToString());

                        }
                        if ((oJArray["AlarmMessage"] ?? String.Empty).CheckStringIsNone() == false)
                        {
                            throw new Exception(oJArray["AlarmMessage"].ToString());
                        }
                        // Each setting is true only when its value reads exactly "1". A missing
                        // key is treated as "1" and so defaults to true, while "0", "True" or an
                        // empty value give false.
                        this.DealbillDefaultSendMail = Convert.ToString(oJArray["DealbillDefaultSendMail"] ?? "1") == "1" ? true : false;
                        this.DealbillDefaultSendSMS = Convert.ToString(oJArray["DealbillDefaultSendSMS"] ?? "1") == "1" ? true : false;
                    }
                }
                else
                {
                    if (oResult.Exception != null)
                    {
                        throw oResult.Exception;
                    }

                    if (oResult.ErrorMsg.Length > 0)
                    {
                        throw new Exception("连接服务器出错;(" + oResult.ErrorMsg + ")");
                    }
                    throw new Exception("连接服务器出错");
                }
            }

            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 获取可以转办的人员
        /// </summary>
        /// <returns></returns>
        public async Task GetTransferUsers()
        {
            // Posts the loaded item and rebuilds the list of users the item can be handed to,
            // marking its creator and owners.
            try
            {
                var oHttpHelper = new HttpHelper();
                var oUrl = "Workflow/LoadTransferUsers";

                // The whole loaded item is serialized as the body, so LoadOne must have set datas
                // first.
                var oResult = await oHttpHelper.PostObjectWithProxy(oUrl, JsonConvert.SerializeObject(datas), NiAppBase.CurrentUser);
                if (oResult.IsSuccessStatusCode)
                {
                    oResult.Result = oResult.Result ?? NiAppBase.Default_Http_NoResult_Message;
                    JContainer oJArray = JsonConvert.DeserializeObject<JContainer>(oResult.Result);
                    if (oJArray.Type == JTokenType.Object)
                    {
                        if ((oJArray["ErrorMessage"] ?? String.Empty).CheckStringIsNone() == false)
                        {
                            throw new Exception(oJArray["ErrorMessage"].ToString());

                        }
                        if ((oJArray["AlarmMessage"] ?? String.Empty).CheckStringIsNone() == false)
                        {
                            throw new Exception(oJArray["AlarmMessage"].ToString());
                        }

                        // The list is cleared before parsing, so a reply whose xCanTransUsers is
                        // not an array leaves it empty.
                        xCanTransUsers.Clear();
                        if (oJArray["xCanTransUsers"].Type == JTokenType.Array)
                        {
                            foreach (var item in oJArray["xCanTransUsers"])
                            {
                                ChooserResultItem aa = ((JObject)item).ToObject<ChooserResultItem>();
                                // Each user starts inactive. A user matching the item's creator is
                                // marked '提交人'. A user whose xGuid appears anywhere in the xOwner
                                // text is marked '所有者', and this replaces the creator mark when
                                // both apply; for example, xOwner "a1,b2" matches xGuid "b2".
                                aa.isActive = false;
                                if (datas.xDataObject.xCreateUserId == aa.xGuid)
                                {
                                    aa.xPrompt = "提交人";
                                }
                                if (datas.xDataObject.xOwner.CheckStringIsNone() == false && datas.xDataObject.xOwner.IndexOf(aa.xGuid) != -1)
                                {
                                    aa.xPrompt = "所有者";
                                }
                                xCanTransUsers.Add(aa);
                            }
                        }

                    }
                }
                else
                {
                    if (oResult.Exception != null)
                    {
                        throw oResult.Exception;
                    }

                    if (oResult.ErrorMsg.Length > 0)
                    {
                        throw new Exception("连接服务器出错;(" + oResult.ErrorMsg + ")");
                    }
                    throw new Exception("连接服务器出错");
                }
            }

            catch (Exception ex)
            {
                throw ex;
            }


        }

        /// <summary>
        /// 执行转办操作
        /// </summary>

        public async Task DoTransformUser(String viewId, String flowType, ChooserResultItem xUser, string operationMemo)
        {
            try
            {
                var oHttpHelper = new HttpHelper();
                var oUrl = "Workflow/DoWorkForward";

                // The forward request carries the item's current flow state, the chosen user as
                // the new duty user, the memo, and the duty role and wizard id from datas.
                DoActionInfo oSource = new DoActionInfo {
                    FlowId = flowType,
                    Instanceid = viewId,
                    FlowStateName = datas.xDataObject.xFlowState,
                    DutyUserId = xUser.xGuid,
                    OperationMemo = operationMemo,
                    DutyRoleId = datas.xDutyRoleId,
                    xWizardId = datas.xWizardId.ToStringWithTry()
                };
                // Every action now in ActionsVisableTRUE is sent as a right for the current duty
                // role; an empty list sends none.
                foreach (var item in this.ActionsVisableTRUE)
                {
                    oSource.DoActionRightList.Add(new DoActionRight { xActionName = item.Name, xDutyRoleId = datas.xDutyRoleId });
                }
                var oResult = await oHttpHelper.PostObjectWithProxy(oUrl, JsonConvert.SerializeObject(oSource), NiAppBase.CurrentUser);
                if (oResult.IsSuccessStatusCode)
                {
                    oResult.Result = oResult.Result ?? NiAppBase.Default_Http_NoResult_Message;
                    JContainer oJArray = JsonConvert.DeserializeObject<JContainer>(oResult.Result);
                    // A successful object reply is only checked for messages and nothing from it
                    // is stored, so success is signalled by returning without an exception.
                    if (oJArray.Type == JTokenType.Object)
                    {
                        if ((oJArray["ErrorMessage"] ?? String.Empty).CheckStringIsNone() == false)
                        {
                            throw new Exception(oJArray["ErrorMessage"].ToString());

                        }
                        if ((oJArray["AlarmMessage"] ?? String.Empty).CheckStringIsNone() == false)
                        {
                            throw new Exception(oJArray["AlarmMessage"].ToString());
                        }

                    }
                }
                else
                {
                    if (oResult.Exception != null)
                    {
                        throw oResult.Exception;
                    }

                    if (oResult.ErrorMsg.Length > 0)
                    {
                        throw new Exception("连接服务器出错;(" + oResult.ErrorMsg + ")");
                    }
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
