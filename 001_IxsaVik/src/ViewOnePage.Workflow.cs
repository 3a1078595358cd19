/*
 * Drives one workflow step of a bill from this page: picking who handles the next state (one
 * person or several), submitting the chosen action, and showing and changing the bill's
 * failure-mode links and user comments. OnAppearing loads the page data, comments and failure
 * modes, then rebinds the multi-user strip and posts whatever was picked on the failure-mode
 * selection page. Each user pick goes through SetUserIdForNextStateUserChooser into
 * Parameter.R_User of every action of _pagedat_xNextStepStateDynamic, which DoWorkflowAction later
 * sends as PostState. DoWorkflowAction fills _pagedat_xDoOneActInfo, posts it, then clears the
 * model, restores the UI and reloads. Failures travel as NiAppException, whose ExceptionType picks
 * the alert title in CallDoWorkflowAction.
 */
using Acr.UserDialogs;
using IxsaVik.Camera;
using IxsaVik.Control;
using IxsaVik.Core;
using IxsaVik.Entity;
using IxsaVik.ViewModel;
using IxsaVik.ViewModel.ModelDefine;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    public partial class ViewOnePage : ContentPage,ICameraCallback
    {
        /// <summary>
        /// Event handler around DoWorkflowAction. A NiAppException has its ExceptionType mapped to
        /// a DialogTitle, and any other exception is shown under DialogTitle.异常, always with the 确定
        /// button.
        /// </summary>
        private async void CallDoWorkflowAction(Object sender, EventArgs e)
        {
            // The loading overlay goes up first, and every path below takes it down before an
            // alert is shown, so it never stays over the dialog.
            App.ShowLoading(true);
            try
            {
                await DoWorkflowAction();
                App.ShowLoading(false);
            }
            catch (NiAppException ex)
            {
                App.ShowLoading(false);
                // Starts from 信息, so an ExceptionType outside the three listed cases still gets
                // the 信息 title.
                DialogTitle dt = DialogTitle.信息;
                switch (ex.ExceptionType)
                {
                    case ExceptionType.信息:
                        dt = DialogTitle.信息; break;
                    case ExceptionType.异常:
                        dt = DialogTitle.异常; break;
                    case ExceptionType.警告:
                        dt = DialogTitle.警告; break;
                    default:
                        dt = DialogTitle.信息; break;
                }
                // The alert is awaited, so the handler ends only after the user closes it.
                await UserDialogs.Instance.AlertAsync(ex.Message, dt.ToString(), DialogButtonText.确定.ToString());

            }
            catch (Exception ex)
            {
                App.ShowLoading(false);
                // Any exception that is not a NiAppException is shown under the 异常 title with its
                // own message.
                await UserDialogs.Instance.AlertAsync(ex.Message, DialogTitle.异常.ToString(), DialogButtonText.确定.ToString());
            }
        }

        /// <summary>
        /// Selection handler for the quick-user list. It records the picked user as the current
        /// one. In multi mode it appends that user to the comma-joined id string and the names list
        /// and redraws the strip. In single mode it hands only this user's id to the next state's
        /// actions.
        /// </summary>
        private void QucikUserSelected(Object sender, EventArgs e)
        {
            //1.1 人员
            var chooserUser = (ChooserResultItem)((ListView)sender).SelectedItem;
            // SelectedItem is null when the list selection is cleared, and then nothing changes.
            if (chooserUser != null)
            {
                // The current id and name are updated in both modes; Switch_Toggled uses them to
                // seed the multi list when multi mode is switched on.
                model.currentQucikUserId = chooserUser.xGuid;
                model.currentQucikUserName = chooserUser.xText;
                if (model.IsMultiWorking)
                {
                    //多人模式 (a chosen user stays marked; tapping again only warns)
                    chooserUser.xIsSelected = true;
                    // -1 means the id does not yet occur in the joined id string, so the user is
                    // added; otherwise only an alert is shown.
                    if (model.MultiWorkingUserIds.IndexOf(chooserUser.xGuid) == -1)
                    {
                        model.MultiWorkingUserNames.Add(chooserUser.xText);
                        // The first id is stored alone and later ones are comma-prefixed; for
                        // example, picking "a" then "b" gives "a,b".
                        if (model.MultiWorkingUserIds == "")
                        {
                            model.MultiWorkingUserIds = chooserUser.xGuid;
                        }
                        else
                        {
                            model.MultiWorkingUserIds = model.MultiWorkingUserIds + "," + chooserUser.xGuid;
                        }
                        //1.2 人员列表
                        //一.多人模式的人员Id列表放入动态对象的用户Id字符串里面
                        SetUserIdForNextStateUserChooser(model.MultiWorkingUserIds);
                        // ItemsSource is cleared before the same list instance is set again,
                        // because reassigning the identical reference would not make the view show
                        // the newly added name.
                        CurrentSeletedQucikUserButtons.ItemsSource = null;
                        CurrentSeletedQucikUserButtons.ItemsSource = model.MultiWorkingUserNames;
                        // Each name row gets 40 units plus 10 for the strip; for example, three
                        // names give 40*3+10 = 130.
                        CurrentSeletedQucikUserButtons.HeightRequest = 40 * model.MultiWorkingUserNames.Count + 10;
                    }
                    else
                    {
                        // A repeat pick leaves the ids, the names and the actions unchanged.
                        DisplayAlert(DialogTitle.信息.ToString(), "该人员已选择!", DialogButtonText.确定.ToString());
                    }
                }
                else
                {
                    //2. 单一模式
                    SetUserIdForNextStateUserChooser(chooserUser.xGuid);
                }
            }
        }

        /// <summary>
        /// Writes one user string (a single id, a comma-joined list, or "" to clear) into
        /// Parameter.R_User of every action of the next-step state. Nothing happens when the state
        /// or its Actions list is null. Each action's Parameter must be non-null.
        /// </summary>
        void SetUserIdForNextStateUserChooser(string userid)
        {

            if (_pagedat_xNextStepStateDynamic != null && _pagedat_xNextStepStateDynamic.Actions != null)
            {
                for (int i = 0; i < _pagedat_xNextStepStateDynamic.Actions.Count; i++)
                {
                    _pagedat_xNextStepStateDynamic.Actions[i].Parameter.R_User = userid;
                }
            }
        }
        /// <summary>
        /// For actions named actionName, fills Parameter.R_User only where it is empty. It returns
        /// true if at least one matching action got the id or already held exactly that id. An
        /// action already holding a different user is left alone. For example, with two "A" actions
        /// holding "" and "u2", ("u1","A") sets the first to "u1" and returns true. Unlike the
        /// method above, it needs _pagedat_xNextStepStateDynamic and its Actions to be non-null.
        /// </summary>
        bool SetUserIdForNextStateUserChooserFirst(string userid,string actionName)
        {
            bool b = false;
             
            for (int i = 0; i < _pagedat_xNextStepStateDynamic.Actions.Count; i++)
            {
                if (_pagedat_xNextStepStateDynamic.Actions[i].Name == actionName && _pagedat_xNextStepStateDynamic.Actions[i].Parameter.R_User.CheckStringIsNone())
                {
                    _pagedat_xNextStepStateDynamic.Actions[i].Parameter.R_User = userid;
                    b = true;
                }
                else if(_pagedat_xNextStepStateDynamic.Actions[i].Name == actionName && !(_pagedat_xNextStepStateDynamic.Actions[i].Parameter.R_User.CheckStringIsNone())&& _pagedat_xNextStepStateDynamic.Actions[i].Parameter.R_User== userid)
                {
                    // A matching action that already holds this same id counts as a success
                    // without any change.
                    b = true;
                }
            }
            return b;
        }




        /// <summary>
        /// Drops the whole multi-user selection: empties the id string and the names, clears R_User
        /// on every next-state action, and collapses the strip.
        /// </summary>
        private void clearCurrentMultiWorkingName(Object sender, EventArgs e)
        {
            model.MultiWorkingUserIds = "";
            model.MultiWorkingUserNames = new List<String>();
            SetUserIdForNextStateUserChooser("");
            CurrentSeletedQucikUserButtons.ItemsSource = null;
            // Height 0 hides the strip completely instead of leaving the 10-unit padding.
            CurrentSeletedQucikUserButtons.HeightRequest = 0;
            // Clearing the list's selection means that picking the same row again counts as a new
            // selection.
            QucikUserButtons.SelectedItem = null;

        }

        /// <summary>
        /// Runs after the multi-mode switch changes and reads model.IsMultiWorking, so the model
        /// must already hold the new switch state. Turning multi mode on seeds it with the current
        /// single user. Turning it off drops the multi lists and gives the actions the current
        /// single user again.
        /// </summary>
        private void Switch_Toggled(object sender, ToggledEventArgs e)
        {

            if (model.IsMultiWorking)
            {
                // With no single user picked yet, the multi lists and the strip stay as they are.
                if (model.currentQucikUserId != "")
                {
                    // The current single user becomes the first multi-user entry, both in the
                    // names and as the whole id string.
                    model.MultiWorkingUserNames.Add(model.currentQucikUserName);
                    model.MultiWorkingUserIds = model.currentQucikUserId;
                    SetUserIdForNextStateUserChooser(model.currentQucikUserId);
                    CurrentSeletedQucikUserButtons.ItemsSource = model.MultiWorkingUserNames;
                    CurrentSeletedQucikUserButtons.HeightRequest = 40 * model.MultiWorkingUserNames.Count + 10;
                }
            }
            else
            {

                model.MultiWorkingUserIds = "";
                model.MultiWorkingUserNames = new List<String>();
                // On switching off, R_User goes back to the last single pick, which is "" if no
                // one was picked.
                SetUserIdForNextStateUserChooser(model.currentQucikUserId);
                CurrentSeletedQucikUserButtons.ItemsSource = null;
                CurrentSeletedQucikUserButtons.HeightRequest = 0;
            }
        }
        /// <summary>
        /// Loads the bill's failure-mode list for the current wizard, but only when billId is set.
        /// The reply is parsed as a JContainer. An object means a status, and its ErrorMessage or
        /// AlarmMessage is thrown. An array is the list itself. An object with neither message
        /// leaves the list as it was. A failed request throws its own exception or a connection
        /// message.
        /// </summary>
        async Task DoLoadFmeaList()
        {
            if (!billId.CheckStringIsNone())
            {
                HttpHelper xHttpHelper = new HttpHelper();
                //获取action
                HttpResult xResult = await xHttpHelper.GetObjectWithProxy("FailureModel/GetFMEAListByPid?pid=" + billId + "&wizardId=" + model.datas?.xWizardId, NiAppBase.CurrentUser);
                if (xResult.IsSuccessStatusCode)
                {
                    // A null body is replaced by NiAppBase.Default_Http_NoResult_Message, so the
                    // parser always receives a string.
                    xResult.Result = xResult.Result ?? NiAppBase.Default_Http_NoResult_Message;
                    var errOrStatus = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JContainer>(xResult.Result);
                    if (errOrStatus.Type == Newtonsoft.Json.Linq.JTokenType.Object)
                    {
                        // The ?? turns a missing key into an empty string, so a missing message
                        // counts as none. ErrorMessage is checked before AlarmMessage, so only the
                        // first one found is thrown.
                        if (!(errOrStatus["ErrorMessage"] ?? string.Empty).ToString().CheckStringIsNone())
                        {
                            throw new Exception(errOrStatus["ErrorMessage"].ToString());
                        }
                        else
                        {
                            if (!(errOrStatus["AlarmMessage"] ?? string.Empty).ToString().CheckStringIsNone())
                            {
                                throw new Exception(errOrStatus["AlarmMessage"].ToString());
                            }
                        }

                    }
                    else if (errOrStatus.Type == Newtonsoft.Json.Linq.JTokenType.Array)
                    {
                        // The same body is parsed again as a typed list. The same list instance
                        // goes into both _FmeaList and model.FmeaList, and ShowFmea builds the
                        // selection page from it.
                        _FmeaList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<FailureModel>>(xResult.Result);
                        model.FmeaList = _FmeaList;
                    }

                }
                else
                {
                    // A transport exception is rethrown unchanged. Otherwise ErrorMsg, which must
                    // be non-null here, is appended to the message when it is non-empty.
                    if (xResult.Exception != null)
                    {
                        throw xResult.Exception;
                    }
                    else
                    {
                        if (xResult.ErrorMsg.Length > 0)
                        {
                            throw new Exception($"连接服务器出错;({xResult.ErrorMsg})");
                        }
                        else
                        {
                            throw new Exception("连接服务器出错");
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Opens the failure-mode selection page. The page is built only once from model.FmeaList
        /// and then reused, so checked items carry over between visits. OnAppearing reads its
        /// selection when this page is shown again.
        /// </summary>
        private async void ShowFmea(Object sender, EventArgs ea)
        {
            if (multiPage == null)
            {
                multiPage = new SelectMultipleBasePage<FailureModel>(model.FmeaList) { Title = "已知问题设置" };
            }
            await this.Navigation.PushAsync(multiPage);
        }
        /// <summary>
        /// Joins xFailureMode of every checked item with commas. For example, checked A and C give
        /// "A,C". A null list, or no checked items, gives "".
        /// </summary>
        string GetFirstSelectedFmea(List<FailureModel> xfemaList)
        {
            string str = "";
            if (xfemaList != null)
            {
                foreach (var item in xfemaList)
                {
                    if (item.xIsChecked)
                    {
                        str = str + item.xFailureMode + ",";
                    }
                }
                str = str.TrimEnd(',');
            }
            return str;
        }

        /// <summary>
        /// Submits the chosen action. It refreshes settings through GetSConfigGetBatch, checks that
        /// a handler was picked when the action requires it, fills _pagedat_xDoOneActInfo and posts
        /// it to Workflow/DoWorkflowAction. Only after a clean reply does it reset the model and UI
        /// and reload the page. Every failure leaves as a NiAppException, and any other exception
        /// is wrapped as 异常.
        /// </summary>
        async Task DoWorkflowAction()
        {
            //1 把当前操作的页面数据写到服务器上
            try
            {
                //1.1 处理字典
                await model.GetSConfigGetBatch();
                // When the next state is named "End", the handler check is skipped.
                if (_pagedat_xNextStepStateDynamic.Name != "End")
                {
                    // MustSelectUser is compared as the text "true", so any other value means no
                    // handler is required.
                    if (_pagedat_xOneAction.Parameter.MustSelectUser == "true")
                    {
                        if (model.IsMultiWorking)
                        {
                            if (model.MultiWorkingUserIds == "")
                            {
                                // In multi mode an empty list only shows an alert and returns
                                // normally. The caller then treats the call as done, and nothing
                                // is posted.
                                await DisplayAlert(DialogTitle.信息.ToString(), "请至少选择一个人员!", DialogButtonText.确定.ToString());
                                return;
                            }

                        }
                        else
                        {
                            if (model.currentQucikUserId == "")
                            {
                                // In single mode a missing user is thrown as 信息, so
                                // CallDoWorkflowAction shows it as an alert.
                                throw new NiAppException(ExceptionType.信息, "请至少选择一个人员!");
                            }
                        }
                        
                       
                    }
                }
                //2 保存
                string bApprove = "false";

                string memoApprove = "";
                // The approval flag and note are sent only for ClassType "ApprovalAction"; every
                // other action posts "false" and "".
                if (!string.IsNullOrEmpty(_pagedat_xOneAction.ClassType))
                {
                    if (_pagedat_xOneAction.ClassType == "ApprovalAction")
                    {
                        bApprove = model.ApproveSwitchResult ? "true" : "false";
                        memoApprove = xTextApproveMemo.Text;
                    }
                }

                // The page's flowType and billId are used both as flow and instance ids and as the
                // UpdateObject's type and guid. FlowStateName reads model.datas.xNextState, so
                // model.datas must be loaded by now.
                _pagedat_xDoOneActInfo.FlowId = flowType;
                _pagedat_xDoOneActInfo.Instanceid = billId;
                _pagedat_xDoOneActInfo.FlowStateName = model.datas.xNextState.Name;
                _pagedat_xDoOneActInfo.ActionName = _pagedat_xOneAction.Name;
                _pagedat_xDoOneActInfo.ActionTitle = ""; //有参数传出的,对应于动作 
                _pagedat_xDoOneActInfo.ActionClassType = _pagedat_xOneAction.ClassType; // 要执行动作动态类型名
                _pagedat_xDoOneActInfo.OperationMemo = xTextAreaMemo.Text;
                _pagedat_xDoOneActInfo.UpdateObject = new DoActionInfo.PostUpdateObject();
                _pagedat_xDoOneActInfo.UpdateObject.xType = flowType;
                _pagedat_xDoOneActInfo.UpdateObject.xGuid = billId;
                _pagedat_xDoOneActInfo.ApproveResult = bApprove; //是否批准
                _pagedat_xDoOneActInfo.ApproveMemo = memoApprove; //批核意见
                // PostState carries the R_User values that the user-selection handlers wrote into
                // each action.
                _pagedat_xDoOneActInfo.PostState = _pagedat_xNextStepStateDynamic;
                _pagedat_xDoOneActInfo.ActionParameter = _pagedat_xOneAction.Parameter;
                _pagedat_xDoOneActInfo.IsSendMail = model.DealbillDefaultSendMail;
                _pagedat_xDoOneActInfo.IsSendSMS = model.DealbillDefaultSendSMS;
                // SendInfo is sent with three empty SendUser objects.
                _pagedat_xDoOneActInfo.SendInfo = new SendInformation();
                _pagedat_xDoOneActInfo.SendInfo.CreateUserInfo = new SendUser();
                _pagedat_xDoOneActInfo.SendInfo.RequestUserInfo = new SendUser();
                _pagedat_xDoOneActInfo.SendInfo.AttationUserInfo = new SendUser();
                _pagedat_xDoOneActInfo.IsNotUserId = false;
                try
                {
                    HttpHelper xHttpHelper = new HttpHelper();
                    string url = "Workflow/DoWorkflowAction";
                    // The whole action info object is serialized with Newtonsoft and posted as
                    // text.
                    HttpResult xResult = await xHttpHelper.PostObjectWithProxyByText(url, Newtonsoft.Json.JsonConvert.SerializeObject(_pagedat_xDoOneActInfo), NiAppBase.CurrentUser);
                    if (xResult.IsSuccessStatusCode)
                    {
                        var response = Newtonsoft.Json.JsonConvert.DeserializeObject<PostResult>(xResult.Result);
                        // ErrorMessage wins over AlarmMessage. Both are raised as 警告, so a
                        // server-side refusal gets the 警告 title.
                        if (!response.ErrorMessage.CheckStringIsNone())
                        {
                            throw new NiAppException(ExceptionType.警告, response.ErrorMessage);
                        }
                        if (!response.AlarmMessage.CheckStringIsNone())
                        {
                            throw new NiAppException(ExceptionType.警告, response.AlarmMessage);
                        }
                    }
                    else
                    {
                        // A non-success status becomes 异常 carrying ErrorMsg.
                        throw new NiAppException(ExceptionType.异常, xResult.ErrorMsg);
                    }
                }
                catch (NiAppException ex)
                {
                    // A NiAppException passes through unchanged so its ExceptionType reaches the
                    // dialog. Anything else becomes 异常 with the original as inner exception.
                    throw ex;
                }
                catch (Exception ex)
                {
                    throw new NiAppException(ExceptionType.异常, ex.Message, ex);
                }
                // Reached only after a clean reply. If DoFirstLoad then fails, the outer catch
                // reports 异常 even though the action was already saved.
                ClearModelAttribute();
                RestoreUI();
                await DoFirstLoad();
            }
            catch (NiAppException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw new NiAppException(ExceptionType.异常, ex.Message, ex);
            }
        }


        /// <summary>
        /// Only the base behaviour runs when the page disappears.
        /// </summary>
        protected async override void OnDisappearing()
        {
            base.OnDisappearing();
             
        }

        /// <summary>
        /// Sets the title from NiAppBase.FlowTypeText, using the lowercase flowType as key. It
        /// loads the page data and comments, and loads failure modes only when none are held. Load
        /// errors are shown as alerts. The user strip and the failure-mode links are then handled
        /// on every appearance, even after a load error.
        /// </summary>
        protected async override void OnAppearing()
        {
            // flowType must be non-null here. When the key is missing, the page keeps the title it
            // already had.
            if (NiAppBase.FlowTypeText.TryGetValue(flowType.ToLower(), out flowTypeText))
            {
                this.Title = flowTypeText;
            }
            base.OnAppearing();
            App.ShowLoading(true);
            try
            {

                await DoFirstLoad();
                await DoLoadCommentList();
                // A loaded list is kept, so the list the selection page was built on stays
                // model.FmeaList.
                if (model.FmeaList == null || model.FmeaList.Count == 0)
                {
                    await DoLoadFmeaList();
                }
                App.ShowLoading(false);
            }
            catch (NiAppException ex)
            {
                App.ShowLoading(false);
                DialogTitle dt = DialogTitle.信息;
                switch (ex.ExceptionType)
                {
                    case ExceptionType.信息:
                        dt = DialogTitle.信息; break;
                    case ExceptionType.异常:
                        dt = DialogTitle.异常; break;
                    case ExceptionType.警告:
                        dt = DialogTitle.警告; break;
                    default:
                        dt = DialogTitle.信息; break;
                }
                await UserDialogs.Instance.AlertAsync(ex.Message, dt.ToString(), DialogButtonText.确定.ToString());

            }
            catch (Exception ex)
            {
                App.ShowLoading(false);
                await UserDialogs.Instance.AlertAsync(ex.Message, DialogTitle.异常.ToString(), DialogButtonText.确定.ToString());

            }
            // The selected-users strip is rebound on every appearance, so it shows the model's
            // multi-user selection that is still posted.
            CurrentSeletedQucikUserButtons.ItemsSource = null;
            CurrentSeletedQucikUserButtons.ItemsSource = model.MultiWorkingUserNames;
            // With no names the strip collapses to 0 instead of the 10-unit padding.
            CurrentSeletedQucikUserButtons.HeightRequest = model.MultiWorkingUserNames.Count == 0 ? 0 : 40 * model.MultiWorkingUserNames.Count + 10;
            // multiPage exists only after ShowFmea opened it. From then on, every appearance posts
            // its current selection to the server.
            if (multiPage != null)
            {
                List<FailureModelSimple> foureps = new List<FailureModelSimple>();
                FailureModelSimple failureModelSimple = null;

                FmeaResults.Text = "";
                string feas = "";
                // Each selected failure mode adds its text to the label and a link record tying
                // its xGuid to this bill and flow type.
                foreach (FailureModel item in multiPage.GetSelection())
                {

                    feas = feas + item.xFailureMode + ",";
                    failureModelSimple = new FailureModelSimple();
                    failureModelSimple.xGuid = item.xGuid;
                    failureModelSimple.xPid = billId;
                    failureModelSimple.xType = flowType;
                    foureps.Add(failureModelSimple);
                }
                // The trailing comma is dropped, so "A,B," becomes "A,B". An empty result shows
                // the placeholder text.
                feas = feas.TrimEnd(',');
                if (feas == "")
                {
                    feas = "(没有任何选择)";
                }
                FmeaResults.Text = feas;
                if (foureps.Count > 0)
                {
                    try
                    {
                        App.ShowLoading(true);
                        HttpHelper xHttpHelper = new HttpHelper();
                        string url = "FailureModel/AddFMEARefMore";
                        HttpResult xResult = await xHttpHelper.PostObjectWithProxy(url, Newtonsoft.Json.JsonConvert.SerializeObject(foureps), NiAppBase.CurrentUser);
                        // Only the reply's messages are shown, so a clean add stays silent.
                        await ShowFmeaRefResult(xResult);
                    }
                    catch (Exception ex)
                    {
                        // Request or parsing errors appear as a 信息 alert. The finally block takes
                        // the loading overlay down in both cases.
                        await DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
                    }
                    finally
                    {
                        App.ShowLoading(false);
                    }
                }
                else
                {
                    // The delete reply's error or alarm message, or a failed request, is shown.
                    if (model.FmeaList.Count > 0)
                    {
                        // An empty selection while the bill has failure modes removes all links of
                        // the bill. With an empty list, nothing is sent.
                        try
                        {
                            App.ShowLoading(true);
                            HttpHelper xHttpHelperList = new HttpHelper();
                            //获取action
                            HttpResult xResultList = await xHttpHelperList.GetObjectWithProxy("FailureModel/DeleteFMEARefbyBillId?pid=" + billId, NiAppBase.CurrentUser);
                            await ShowFmeaRefResult(xResultList);
                        }
                        catch (Exception ex)
                        {
                            await DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
                        }
                        finally
                        {
                            App.ShowLoading(false);
                        }
                    }


                }

            }
            else
            {
                // Before the selection page has ever been opened, the label comes from the items
                // already flagged xIsChecked in the loaded list.
                string xfmeas = GetFirstSelectedFmea(model.FmeaList);
                if (!xfmeas.CheckStringIsNone())
                {
                    FmeaResults.Text = xfmeas;
                }
                else
                {
                    FmeaResults.Text = "(没有任何选择)";
                }
            }
        }
        /// <summary>
        /// Shows the reply to adding or deleting failure-mode links: its error message, else its
        /// alarm message, or the failed request's message.
        /// </summary>
        async Task ShowFmeaRefResult(HttpResult xResult)
        {
            // Every message here uses the 信息 title whatever its kind, and a successful body must
            // parse as PostResult.
            if (xResult.IsSuccessStatusCode)
            {
                var response = Newtonsoft.Json.JsonConvert.DeserializeObject<PostResult>(xResult.Result);
                if (!response.ErrorMessage.CheckStringIsNone())
                {
                    await UserDialogs.Instance.AlertAsync(response.ErrorMessage, DialogTitle.信息.ToString(), DialogButtonText.确定.ToString());
                }
                else
                {
                    if (!response.AlarmMessage.CheckStringIsNone())
                    {
                        await UserDialogs.Instance.AlertAsync(response.AlarmMessage, DialogTitle.信息.ToString(), DialogButtonText.确定.ToString());
                    }

                }

            }
            else
            {
                await UserDialogs.Instance.AlertAsync(xResult.ErrorMsg, DialogTitle.信息.ToString(), DialogButtonText.确定.ToString());
            }
        }

        /// <summary>
        /// Loads the bill's comments, but only when billId is set, and reads the reply the same way
        /// as the failure-mode list. An array replaces _commentList and is bound to xCommentList.
        /// An object with an error or alarm is thrown. An object with neither leaves the shown list
        /// as it was.
        /// </summary>
        async Task DoLoadCommentList()
        {
            if (!billId.CheckStringIsNone())
            {
                HttpHelper xHttpHelperList = new HttpHelper();
                //获取action
                HttpResult xResultList = await xHttpHelperList.GetObjectWithProxy("Comment/wxGetUserCommits?pid=" + billId, NiAppBase.CurrentUser);
                if (xResultList.IsSuccessStatusCode)
                {
                    xResultList.Result = xResultList.Result ?? NiAppBase.Default_Http_NoResult_Message;
                    var errOrStatusList = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JContainer>(xResultList.Result);
                    if (errOrStatusList.Type == Newtonsoft.Json.Linq.JTokenType.Object)
                    {
                        if (!(errOrStatusList["ErrorMessage"] ?? string.Empty).ToString().CheckStringIsNone())
                        {
                            throw new Exception(errOrStatusList["ErrorMessage"].ToString());
                        }
                        else
                        {
                            if (!(errOrStatusList["AlarmMessage"] ?? string.Empty).ToString().CheckStringIsNone())
                            {
                                throw new Exception(errOrStatusList["AlarmMessage"].ToString());
                            }
                        }

                    }
                    else if (errOrStatusList.Type == Newtonsoft.Json.Linq.JTokenType.Array)
                    {
                        _commentList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<UserComment>>(xResultList.Result);
                        // Each comment row gets 190 units, so 4 comments give 760 and none give 0.
                        xCommentList.HeightRequest = 190 * _commentList.Count;
                        // ItemsSource is cleared before the new list is set, so the view redraws
                        // from the fresh list.
                        xCommentList.ItemsSource = null;
                        xCommentList.ItemsSource = _commentList;
                    }

                }
                else
                {
                    if (xResultList.Exception != null)
                    {
                        throw xResultList.Exception;
                    }
                    else
                    {
                        if (xResultList.ErrorMsg.Length > 0)
                        {
                            throw new Exception($"连接服务器出错;({xResultList.ErrorMsg})");
                        }
                        else
                        {
                            throw new Exception("连接服务器出错");
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Plays the voice file whose path is held in the button's CommandParameter, through
        /// ICameraUsing from the DependencyService. It passes this page as the callback, and
        /// CallbackThree re-enables the button.
        /// </summary>
        public void btnListenOneVoice(Object sender, EventArgs e)
        {
            Button btnListen = sender as Button;
            string pathVoice = (btnListen.CommandParameter).ToStringWithTry();
            // A null path shows an alert instead of playing.
            if (pathVoice != null)
            {
                // Any path containing ".mp3" counts as a voice file; otherwise only an alert is
                // shown.
                if (pathVoice.IndexOf(".mp3") == -1)
                {
                    UserDialogs.Instance.AlertAsync("当前不是语音文件", DialogTitle.信息.ToString(), DialogButtonText.确定.ToString());
                    return;
                }
                // The button stays disabled until CallbackThree receives "playend".
                btnListen.IsEnabled = false;
                bool be = true;
                // The flag passed to PlayRecord is false for paths containing "comment-files" and
                // true for all others.
                if(pathVoice.IndexOf("comment-files") != -1)
                {
                    be = false;
                }
                else
                {
                    be = true;
                }
                 
                DependencyService.Get<ICameraUsing>().PlayRecord(pathVoice, btnListen, be, this);
            }
            else
            {
                UserDialogs.Instance.AlertAsync("试听文件的路径不存在", DialogTitle.信息.ToString(), DialogButtonText.确定.ToString());
            }

        }
        /// <summary>
        /// Asks for confirmation, deletes the comment on the server, and reloads the list only when
        /// the reply is an object with no error or alarm. A failure is shown in an alert.
        /// </summary>
        public async void btnDeleteOneVoice(Object sender, EventArgs e)
        {
            Button btnListen = sender as Button;
            // The button's CommandParameter carries the comment id.
            string commentId = (btnListen.CommandParameter).ToStringWithTry();
            //删除之前必然要提示用户
            if (commentId != null)
            {
                // Cancelling the confirmation does nothing.
                var confirmResult = await UserDialogs.Instance.ConfirmAsync("确认删除吗？", DialogTitle.询问.ToString(), DialogButtonText.确定.ToString(), DialogButtonText.取消.ToString());
                if (confirmResult)
                {
                    string xid = commentId;
                    string xpid = billId;
                    string xtype = flowType;
                    try
                    {
                        // An empty id sends nothing and shows nothing.
                        if (!string.IsNullOrEmpty(xid))
                        {
                            HttpHelper xHttpHelper = new HttpHelper();

                            //获取action
                            HttpResult xResult = await xHttpHelper.GetObjectWithProxy("Comment/wxDeleteOne?id=" + xid + "&billid=" + xpid + "&xtype=" + xtype, NiAppBase.CurrentUser);
                            if (xResult.IsSuccessStatusCode)
                            {
                                xResult.Result = xResult.Result ?? NiAppBase.Default_Http_NoResult_Message;
                                var errOrStatus = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JContainer>(xResult.Result);
                                if (errOrStatus.Type == Newtonsoft.Json.Linq.JTokenType.Object)
                                {
                                    if (!(errOrStatus["ErrorMessage"] ?? string.Empty).ToString().CheckStringIsNone())
                                    {
                                        throw new Exception(errOrStatus["ErrorMessage"].ToString());
                                    }
                                    else
                                    {
                                        if (!(errOrStatus["AlarmMessage"] ?? string.Empty).ToString().CheckStringIsNone())
                                        {
                                            throw new Exception(errOrStatus["AlarmMessage"].ToString());
                                        }
                                        else
                                        {
                                            // The reload rebinds xCommentList, so the deleted
                                            // comment disappears from the view.
                                            await DoLoadCommentList();

                                        }
                                    }
                                }

                            }
                            else
                            {
                                if (xResult.Exception != null)
                                {
                                    throw xResult.Exception;
                                }
                                else
                                {
                                    if (xResult.ErrorMsg.Length > 0)
                                    {
                                        throw new Exception($"连接服务器出错;({xResult.ErrorMsg})");
                                    }
                                    else
                                    {
                                        throw new Exception("连接服务器出错");
                                    }
                                }

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every failure, including one during the reload, is shown under the 信息
                        // title.
                        await UserDialogs.Instance.AlertAsync(ex.Message, DialogTitle.信息.ToString(), DialogButtonText.确定.ToString());
                    }
                }
            }


        }
        /// <summary>
        /// Empty: this page ignores file results from ICameraCallback.
        /// </summary>
        public void Callback(IOFileObject file)
        {

        }
        /// <summary>
        /// Empty, like Callback.
        /// </summary>
        public void CallbackTwo(IOFileObject file)
        {

        }
        /// <summary>
        /// Only the "playend" tag matters: it re-enables the button that btnListenOneVoice
        /// disabled. Other tags are ignored.
        /// </summary>
        public void CallbackThree(string tag, Button btn)
        {
            if (tag == "playend")
            {
                btn.IsEnabled = true;

            }
        }
        async void xCommentList_ItemSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            // The event also fires when the selection is cleared; a comment without a picture or
            // voice path has nothing to show.
            string picPath = (e.SelectedItem as UserComment)?.xPath;
            if (picPath.CheckStringIsNone())
            {
                return;
            }
            // A path containing "comment-files" is turned into a server image address built from
            // NiAppBase.UnitNumber and the path. Any other path is passed to ShowImg unchanged.
            if (picPath.IndexOf("comment-files") != -1)
            {
                 picPath = string.Format("https://www.contentserver.example/w8/zo-aspx/weixin-api/contentimage.aspx?num={0}&img={1}",NiAppBase.UnitNumber,picPath);
            }
            ShowImg(picPath, true);
        }

    }
}
