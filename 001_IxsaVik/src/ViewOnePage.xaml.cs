/*
 * A code-behind page that shows one workflow document and lets the user act on it. Four grid rows
 * in pageGridLayout act as alternative panels: row 0 is the document, row 1 picks next-step users,
 * row 2 is the approval form and row 3 is transfer to another user. ShowOneActionUI asks the
 * server for the state a tapped action leads to and fills the quick-user list. It also pre-selects
 * users and keeps the chosen action and returned state in the _pagedat_ fields. ShowTransforming
 * and its list handler send the document to another user and then rebuild the navigation stack.
 * CallByFirstState undoes both paths by restoring row 0 and clearing the selections kept on the
 * view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using IxsaVik.Camera;
using IxsaVik.Control;
using IxsaVik.Core;
using Acr.UserDialogs;
using IxsaVik.Entity;
using Newtonsoft.Json;
using Plugin.Iconize;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxsaVik.ViewModel;
using IxsaVik.CustomControls;
using IxsaVik.ViewModel.ModelDefine;
using Newtonsoft.Json.Linq;

namespace IxsaVik
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewOnePage : ContentPage, ICameraCallback
    {
        /// <summary>
        /// View model built with this page as its argument; it holds the loaded document (datas)
        /// and the user choices that ClearModelAttribute resets.
        /// </summary>
        ViewOnePageViewModel model;
        /// <summary>
        /// Base page title; ShowOneActionUI appends the action title to it and RestoreUI puts it
        /// back alone.
        /// </summary>
        string flowTypeText = string.Empty;
        public string billId { get; set; }
        public string flowType { get; set; }

        /// <summary>
        /// Server reply for the action being prepared, stored by ShowOneActionUI after its
        /// xAutoEditor.xDataObject has been set to null.
        /// </summary>
        DoActionInfo _pagedat_xDoOneActInfo = null;
        /// <summary>
        /// The state the chosen action leads to, taken from the stored reply; its Actions drive the
        /// user prompts and pre-selection.
        /// </summary>
        xState _pagedat_xNextStepStateDynamic;
        /// <summary>
        /// The action whose button was tapped; it is set before any other work in ShowOneActionUI
        /// so later checks of its ClassType and Parameter see the current choice.
        /// </summary>
        xAction _pagedat_xOneAction;
        private SelectMultipleBasePage<FailureModel> multiPage;
        public ViewOnePage()
        {
            // The view model is created before InitializeComponent, so it exists before any
            // XAML-built element is touched.
            model = new ViewOnePageViewModel(this);
            InitializeComponent();
            // Item templates are assigned in code after InitializeComponent because the list views
            // only exist once the XAML has loaded.
            xCommentList.ItemTemplate = CreateUploadItemTemplate();
            xListCanActions.ItemTemplate = CreateActionButtonTemplate();
            CurrentSeletedQucikUserButtons.ItemTemplate = CreateSelectedItemTemplate();
            QucikUserButtons.ItemTemplate = CreateDrawingItemTemplate();
            ListForTransformUser.ItemTemplate = CreateDrawingItemTemplate();

            // Clearing the selection right away means a row never stays highlighted, and tapping
            // the same row again raises ItemSelected again.
            xListCanActions.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
            };

            // Data sent from the page script through invokeCSharpAction (an image src) opens the
            // image viewer, with the value treated as image data rather than a file path.
            xWebView.RegisterAction(data =>
            {
                ShowImg(data, false);
            });

        }
        List<UserComment> _commentList = new List<UserComment>();
        List<FailureModel> _FmeaList = new List<FailureModel>();
        string stringHtmlTempForDetail = @"<html>
<head><meta charset=""utf-8""/>
<meta name=""viewport"" content=""width=device-width, initial-scale=1.0, maximum-scale=1.0, user-scalable=yes"" />
<style type=""text/css"">
        * {
            margin: 0;
            padding: 0;
            font-size:9pt;
        }

        .box {
           
        }

        .box ul li {
            list-style: none outside;
            float: left;
            margin-right: 5px;
            margin-bottom: 5px;
            width: 165px;
            height: 165px;
            line-height: 155px;
            text-align: center;
            border:1px solid #ccc;
            }

            ul li img {
                vertical-align: middle;
            }
       
    </style>
</head>
<body>
<script src=""https://www.scripts-host.example/w8/zo-scripts/vendors/jquery-1.11.3.js""></script>

{@body}

<div id=""divImgPanel"" class=""box"">
        <ul></ul>
    </div>
<script type=""text/javascript"">
function log(str)
{
    $('#result').text($('#result').text() + "" "" + str);
} 
var defereds = [];
        var $imgs = $('img');
        var $loadImgs = [];
        
        $imgs.each(function () {
            var dfd = $.Deferred();
            var $img = $(this);
            if (!$img[0].complete) {
                $img.load(dfd.resolve);
                defereds.push(dfd);
                $loadImgs.push($img);
            }
            else {
                resetImg($img);
            }
            
            
        });

        $.when.apply(null, defereds).done(function () {
            $.each($loadImgs, function () {
                resetImg($(this));

            });
        });

        function resetImg($img) {
            var objLi = $('<li/>');

            var imgWidth = $img.width();
            var imgHeight = $img.height();

            
            if (imgWidth > imgHeight)
                $img.css({ 'width': '150px', 'height': 'auto' });
            else
                $img.css({ 'width': 'auto', 'height': '150px' });
            $img.parent('p').remove();
            $img.appendTo(objLi);
            objLi.appendTo($('#divImgPanel>ul'));
            $($img).on(""click"",function(){
                    invokeCSCode($(this).attr('src'));
                });
        }
    $(document).ready(function () {
            
        });
function invokeCSCode(data) {
    try {
        log(""Sending Data:"" + data);
        invokeCSharpAction(data);
    }
    catch (err){
          log(err);
    }
}
function getBodyHeight(){
    return Math.max(document.body.scrollHeight,document.documentElement.scrollHeight);
      }
</script>
</body>
</html>";

        string stringHtmlTempForWorkflowHistory = @"<!DOCTYPE html><html>
<head><meta charset=""utf-8""/>
<meta name=""viewport"" content=""width=device-width, initial-scale=1.0, maximum-scale=1.0, user-scalable=yes"" />
<style type=""text/css"">
        * {
            margin: 0;
            padding: 0;
            font-size:9pt;
            background-color:#f7f9fa;
        }
        html,  body {
          height: 100%;
        }
        .divForTitle{
            
            height:25px;
            line-height:25px;
        }
        .labelForUserName{
            weight:bold;
        }
        .labelForTime{
            color:#dddddd;
            padding-left:10px;
        }
        .divMemoText{
            padding-left:4x;
            color:#0873b9;
            background-color:#ffffff;
            line-height:25px;
        }
    </style>

</head>
<body>
<script src=""https://www.scripts-host.example/w8/zo-scripts/vendors/jquery-1.11.3.js""></script>
    <ul>{@body}</ul>
<script type=""text/javascript"">
function log(str)
{
    $('#result').text($('#result').text() + "" "" + str);
}
function invokeCSCode(data) {
    try {
        log(""Sending Data:"" + data);
        invokeCSharpAction(data);
    }
    catch (err){
          log(err);
    }
}
function getBodyHeight(){
    return Math.max(document.body.scrollHeight,document.documentElement.scrollHeight);
      }
</script>
</body>
</html>";
        /// <summary>
        /// Opens ImageViewPage for a picture. When isPath is false, the value is a data URI or raw
        /// data, so a leading PNG base64 header is removed. For example,
        /// "data:image/png;base64,AAAA" becomes "AAAA".
        /// </summary>
        private void ShowImg(string imgData, bool isPath = false)
        {
            if (!isPath && imgData.StartsWith("data:image/png;base64,"))
            {
                imgData = imgData.Replace("data:image/png;base64,", "");
            }
            // The push is queued on the main thread so navigation runs on the UI thread whichever
            // thread the web view callback arrives on.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Navigation.PushAsync(new ImageViewPage(imgData, isPath));
            });
        }
        /// <summary>
        /// Handles a tap on an action button. It posts the document and action to
        /// Workflow/GetNextState and reads back the next state. Then it shows one of three panels:
        /// the approval form, the end-of-flow notice, or the next-step user chooser with suggested
        /// users pre-selected. Any error, including one reported in the reply, is shown in a
        /// dialog.
        /// </summary>
        private async void ShowOneActionUI(object sender, EventArgs e)
        {
            var bedgeBtn = (BadgeButton3)sender;
            var act = (xAction)(bedgeBtn.ClickParameter);
            this._pagedat_xOneAction = act;

            // All four rows are collapsed before the request; only the panel chosen at the end of
            // a successful reply is expanded again.
            pageGridLayout.RowDefinitions[0].Height = new GridLength(0);
            pageGridLayout.RowDefinitions[1].Height = new GridLength(0);
            pageGridLayout.RowDefinitions[2].Height = new GridLength(0);
            pageGridLayout.RowDefinitions[3].Height = new GridLength(0);
            MultiWorkingLayout.IsVisible = false;

            // The request names the document's next state as it stands now, with flowType as the
            // flow id and billId as the instance id.
            string vstrNextStateName = this.model.datas.xNextState.Name;
            DoActionInfo doActInfo = new DoActionInfo();
            doActInfo.FlowId = this.flowType;
            doActInfo.Instanceid = this.billId;
            doActInfo.FlowStateName = vstrNextStateName;
            doActInfo.ActionName = act.Name;
            doActInfo.ActionTitle = act.Title;
            this.Title = this.flowTypeText + "-" + act.Title;
            try
            {
                App.ShowLoading(true);

                HttpHelper _httpHelper = new HttpHelper();
                string subUrl = "Workflow/GetNextState?wizardIdInMemory=";

                HttpResult responseGov = await _httpHelper.PostObjectWithProxy(subUrl,
                    JsonConvert.SerializeObject(doActInfo), NiAppBase.CurrentUser);
                if (responseGov.IsSuccessStatusCode)
                {
                    // A null body is replaced by the app's default message so that deserialising
                    // gets a string.
                    responseGov.Result = responseGov.Result ?? NiAppBase.Default_Http_NoResult_Message;

                    var jo = JsonConvert.DeserializeObject<JContainer>(responseGov.Result);
                    // Errors in the reply are checked only when it parses as a JSON object.
                    // ErrorMessage is checked before AlarmMessage, and either one is thrown so the
                    // catch block shows it as the dialog text.
                    if (jo.Type == JTokenType.Object)
                    {
                        if (!(jo["ErrorMessage"] ?? String.Empty).CheckStringIsNone())
                        {
                            throw new Exception(jo["ErrorMessage"].ToString());
                        }
                        else if (!(jo["AlarmMessage"] ?? String.Empty).CheckStringIsNone())
                        {
                            throw new Exception(jo["AlarmMessage"].ToString());
                        }
                    }
                    DoActionInfo robj = JsonConvert.DeserializeObject<DoActionInfo>(responseGov.Result);
                    bool IsApproval = false;
                    bool IsUseLoopApprovalAction = false;
                    bool isNomalNextEnd = false;
                    // Scans every action of the returned state; if any of them is an
                    // ApprovalAction, the quick-user lookup below is skipped.
                    for (int ind = 0; ind < robj.OneActionUI.xState.Actions.Count; ind++)
                    {
                        if (robj.OneActionUI.xState.Actions[ind].ClassType == "ApprovalAction")
                        {
                            IsUseLoopApprovalAction = true;
                        }
                    }
                    robj.OneActionUI.xAutoEditor.xDataObject = null;


                    _pagedat_xDoOneActInfo = robj;
                    _pagedat_xNextStepStateDynamic = _pagedat_xDoOneActInfo.OneActionUI.xState;
                    string ShowOneActionUINextStateTitle = "";
                    // Next state "End": an approving action shows the approval panel, and any
                    // other action shows the flow-ending notice. In both cases the quick-user list
                    // is emptied and collapsed.
                    if (_pagedat_xNextStepStateDynamic.Name == "End")
                    {
                        if (!_pagedat_xOneAction.ClassType.CheckStringIsNone() && _pagedat_xOneAction.ClassType == "ApprovalAction")
                        {
                            ShowOneActionUINextStateTitle = "请填写审批结果...";
                            IsApproval = true;
                        }
                        else
                        {
                            ShowOneActionUINextStateTitle = "流程即将结束...";
                            isNomalNextEnd = true;
                        }
                        QucikUserButtons.ItemsSource = null;
                        QucikUserButtons.HeightRequest = 0;
                    }
                    else if (!_pagedat_xOneAction.ClassType.CheckStringIsNone() && _pagedat_xOneAction.ClassType == "ApprovalAction")
                    {

                        ShowOneActionUINextStateTitle = "请填写审批结果...";
                        IsApproval = true;
                        QucikUserButtons.ItemsSource = null;
                        QucikUserButtons.HeightRequest = 0;

                    }
                    else
                    {
                        ShowOneActionUINextStateTitle = "设置流程下一步【" + robj.FlowStateTitle + "】各活动负责角色及人员...";
                        xAction nAct = null;
                        // After the loop, nAct holds the last action of the next state; its role
                        // and lock settings decide whether quick users are fetched.
                        for (int idx = 0; idx < _pagedat_xNextStepStateDynamic.Actions.Count; idx++)
                        {
                            nAct = _pagedat_xNextStepStateDynamic.Actions[idx];

                        }
                        if (nAct.Parameter.R_User_IsLock != "true" && !IsUseLoopApprovalAction)
                        {
                            // Quick users are fetched for the role of that action and this flow
                            // type; a failed call throws the returned exception, or a new one with
                            // the error text.
                            HttpResult responseStepUsers = await _httpHelper.GetObjectWithProxy("Workflow/GetNextStepQuickUsers?roleid=" + nAct.Parameter.R_Role + "&flowtype=" + this.flowType, NiAppBase.CurrentUser);
                            if (!responseStepUsers.IsSuccessStatusCode)
                            {
                                throw responseStepUsers.Exception ?? new Exception("连接服务器出错;(" + responseStepUsers.ErrorMsg + ")");
                            }
                            // An empty reply counts as no quick users.
                            List<ChooserResultItem> dUsersList = JsonConvert.DeserializeObject<List<ChooserResultItem>>(responseStepUsers.Result) ?? new List<ChooserResultItem>();


                            // Builds each user's prompt: the creator gets a submitter label, and a
                            // user found in the owner string gets the owner label, which replaces
                            // it. Then the titles of every next-state action whose R_User contains
                            // the user's id are added. For example, matches in actions titled A
                            // and B give "[A,B]" followed by the default-owner text.
                            for (int i = 0; i < dUsersList.Count; i++)
                            {
                                ChooserResultItem item = dUsersList[i];
                                item.isActive = false;
                                if (this.model.datas.xDataObject.xCreateUserId == item.xGuid)
                                {
                                    item.xPrompt = "提交人";
                                }

                                if (!this.model.datas.xDataObject.xOwner.CheckStringIsNone()
                                    && this.model.datas.xDataObject.xOwner.IndexOf(item.xGuid)
                                    != -1)
                                {
                                    item.xPrompt = "所有者";
                                }
                                string roleActionsName = "";
                                for (int j = 0; j < _pagedat_xNextStepStateDynamic.Actions.Count; j++)
                                {
                                    // R_User is searched with IndexOf, so the user's id only has
                                    // to appear somewhere in that text.
                                    if (!_pagedat_xNextStepStateDynamic.Actions[j].Parameter.R_User.CheckStringIsNone() && _pagedat_xNextStepStateDynamic.Actions[j].Parameter.R_User.IndexOf(item.xGuid) > -1)
                                    {
                                        if (roleActionsName == "")
                                        {
                                            roleActionsName = _pagedat_xNextStepStateDynamic.Actions[j].Title;
                                        }
                                        else
                                        {
                                            roleActionsName = roleActionsName + "," + _pagedat_xNextStepStateDynamic.Actions[j].Title;
                                        }
                                    }

                                }
                                if (roleActionsName != "")
                                {
                                    if (item.xPrompt.CheckStringIsNone())
                                    {
                                        item.xPrompt = "[" + roleActionsName + "] 默认责任人 ";
                                    }
                                    else
                                    {
                                        item.xPrompt = item.xPrompt + "[" + roleActionsName + "] 默认责任人 ";

                                    }
                                }
                            }

                            QucikUserButtons.ItemsSource = null;
                            QucikUserButtons.ItemsSource = dUsersList;
                            // The list is given a height that fits every row with no inner
                            // scrolling; for example, a RowHeight of 40 and 3 users gives 130.
                            QucikUserButtons.HeightRequest = (QucikUserButtons.RowHeight * dUsersList.Count) + 10;
                            if (dUsersList != null && dUsersList.Count > 0)
                            {
                                QucikUserButtons.ScrollTo(dUsersList.First(), ScrollToPosition.Start, true);
                            }
                            bool isFindQuickUser = false;
                            // For a turn-back action, each listed user found in the workflow
                            // history as an operator is marked selected. If several match, the
                            // last one checked becomes the current quick user and selected item.
                            if (nAct.Parameter.IsTurnBackAction.ToBoolWithTry(false))
                            {
                                for (int i = 0; i < dUsersList.Count; i++)
                                {
                                    ChooserResultItem item = dUsersList[i];
                                    for (int j = 0; j < model.datas.WorkflowHistory.Count; j++)
                                    {
                                        if (item.xGuid == model.datas.WorkflowHistory[j].xOpUserId)
                                        {
                                            item.xIsSelected = true;
                                            model.currentQucikUserId = item.xGuid;
                                            model.currentQucikUserName = item.xText;
                                            SetUserIdForNextStateUserChooser(item.xGuid);
                                            QucikUserButtons.SelectedItem = item;
                                            isFindQuickUser = true;
                                        }
                                    }
                                }
                            }
                            bool isCreatorUser = false;
                            // In a parallel state, when the next action is not an approval, the
                            // current user is matched against each next-state action with no fixed
                            // R_User. The return value of SetUserIdForNextStateUserChooserFirst is
                            // kept in isCreatorUser, so the last such call decides it.
                            if (!isFindQuickUser)
                            {
                                for (int i = 0; i < dUsersList.Count; i++)
                                {
                                    ChooserResultItem item = dUsersList[i];
                                    if (model.datas.xCurrentStateType == "Sonic.WF.Parallel")
                                    {
                                        if (nAct.ClassType != "ApprovalAction")
                                        {
                                            for (int idx = 0; idx < _pagedat_xNextStepStateDynamic.Actions.Count; idx++)
                                            {
                                                if (item.xGuid == model.datas.xCurrentUser.xUserId && _pagedat_xNextStepStateDynamic.Actions[idx].Parameter.R_User.CheckStringIsNone())
                                                {

                                                    isCreatorUser = SetUserIdForNextStateUserChooserFirst(item.xGuid, _pagedat_xNextStepStateDynamic.Actions[idx].Name);
                                                    item.xIsSelected = true;
                                                    model.currentQucikUserId = item.xGuid;
                                                    model.currentQucikUserName = item.xText;
                                                    QucikUserButtons.SelectedItem = item;
                                                    isFindQuickUser = true;
                                                }
                                            }
                                        }
                                    }
                                }
                                bool endFlow = _pagedat_xNextStepStateDynamic.Name == "End";
                                // When the tapped action locks to its own user, the flow does not
                                // end, and the current user was pre-selected with a true result,
                                // DoWorkflowAction runs straight away without waiting for the user
                                // to confirm.
                                if (_pagedat_xOneAction.Parameter.ActLockSelf == "true" && !endFlow)
                                {
                                    if (isFindQuickUser && isCreatorUser)
                                    {
                                        await DoWorkflowAction();
                                    }
                                }
                            }

                            // Second choice when no one was pre-selected: in the same parallel,
                            // non-approval case, the document's creator is assigned to every
                            // next-state action that has no fixed R_User.
                            if (!isFindQuickUser)
                            {
                                for (int i = 0; i < dUsersList.Count; i++)
                                {
                                    ChooserResultItem item = dUsersList[i];
                                    if (model.datas.xCurrentStateType == "Sonic.WF.Parallel")
                                    {
                                        if (nAct.ClassType != "ApprovalAction")
                                        {
                                            if (model.datas.xDataObject.xCreateUserId == item.xGuid)
                                            {
                                                for (int idx = 0; idx < _pagedat_xNextStepStateDynamic.Actions.Count; idx++)
                                                {
                                                    if (_pagedat_xNextStepStateDynamic.Actions[idx].Parameter.R_User.CheckStringIsNone())
                                                    {
                                                        SetUserIdForNextStateUserChooserFirst(item.xGuid, _pagedat_xNextStepStateDynamic.Actions[idx].Name);
                                                        item.xIsSelected = true;
                                                        model.currentQucikUserId = item.xGuid;
                                                        model.currentQucikUserName = item.xText;
                                                        QucikUserButtons.SelectedItem = item;
                                                        isFindQuickUser = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                    // Non-approval cases show the chooser row. The multi-working area stays hidden
                    // only for the plain end-of-flow case; approvals show row 2 with their own
                    // message label.
                    if (!IsApproval)
                    {
                        xNextStepMessage.Text = ShowOneActionUINextStateTitle;
                        pageGridLayout.RowDefinitions[1].Height = GridLength.Star;
                        if (!isNomalNextEnd)
                        {
                            MultiWorkingLayout.IsVisible = true;
                        }

                    }
                    else
                    {
                        xNextStepMessage2.Text = ShowOneActionUINextStateTitle;
                        pageGridLayout.RowDefinitions[2].Height = GridLength.Star;
                    }
                }
                // This point is also reached when the status code is not a success; the loading
                // indicator is hidden and every row is left collapsed.
                App.ShowLoading(false);
                return;
            }
            catch (Exception ex)
            {
                App.ShowLoading(false);
                await this.DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
            }
           
        }

        /// <summary>
        /// Switches to the transfer panel: row 3 takes the space and model.Transforming is set. The
        /// list is then filled from model.xCanTransUsers once GetTransferUsers finishes, and any
        /// error is shown in a dialog.
        /// </summary>
        private async void ShowTransforming(object sender, EventArgs e)
        {
            model.Transforming = true;
            pageGridLayout.RowDefinitions[0].Height = new GridLength(0);
            pageGridLayout.RowDefinitions[1].Height = new GridLength(0);
            pageGridLayout.RowDefinitions[2].Height = new GridLength(0);
            pageGridLayout.RowDefinitions[3].Height = GridLength.Star;
            MultiWorkingLayout.IsVisible = false;

            try
            {
                App.ShowLoading(true);
                await model.GetTransferUsers();
                ListForTransformUser.ItemsSource = model.xCanTransUsers;
                App.ShowLoading(false);
            }
            catch (Exception ex)
            {
                App.ShowLoading(false);
                await this.DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
            }
        }
        /// <summary>
        /// Selecting a user in the transfer list sends the document to that user with the memo
        /// text. The navigation below then runs whether or not the transfer threw, because the
        /// catch only shows a dialog.
        /// </summary>
        private async void ListForTransformUser_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                App.ShowLoading(true);
                ChooserResultItem item = (ChooserResultItem)(((ListView)sender).SelectedItem);


                string memoText = xTextAreaMemoForTrans.Text;
                string jsalert = "";
                if (!memoText.CheckStringIsNone())
                {
                    // The memo is regex-escaped and then has single quotes removed before it is
                    // passed on; an empty memo is sent as an empty string.
                    jsalert = Regex.Escape(memoText);
                    jsalert = jsalert.Replace("'", "");
                }

                await model.DoTransformUser(this.billId, this.flowType, item, jsalert);

                App.ShowLoading(false);

            }
            catch (Exception ex)
            {
                App.ShowLoading(false);
                await this.DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
            }
            // With more than two pages, a fresh WorkListPage is put in front of the second page
            // and every page from index 2 of the earlier snapshot is removed, then a pop follows.
            // For example, [Root, A, This] becomes [Root, W, A] and the pop leaves [Root, W]. With
            // two pages or fewer, the list page is simply pushed.
            WorkListPage workListPage = new WorkListPage(this.flowType);
            var workflowPageList = Navigation.NavigationStack.ToList();
            if (workflowPageList.Count > 2)
            {

                Navigation.InsertPageBefore(workListPage, Navigation.NavigationStack[1]);
                for (int idx = 2; idx < workflowPageList.Count; idx++)
                {
                    Navigation.RemovePage(workflowPageList[idx]);
                }
                await Navigation.PopAsync();
            }
            else
            {
                await Navigation.PushAsync(workListPage);
            }
        }

        /// <summary>
        /// Shows only the document row again, hides the multi-working area and removes the action
        /// suffix from the title.
        /// </summary>
        private void RestoreUI()
        {
            this.Title = this.flowTypeText;
            pageGridLayout.RowDefinitions[0].Height = GridLength.Star;
            pageGridLayout.RowDefinitions[1].Height = new GridLength(0);
            pageGridLayout.RowDefinitions[2].Height = new GridLength(0);
            pageGridLayout.RowDefinitions[3].Height = new GridLength(0);
            this.MultiWorkingLayout.IsVisible = false;
           
        }

        /// <summary>
        /// Resets the multi-working flags and names, the quick-user choice and the FMEA list on the
        /// view model, so the next action starts with no choices left over.
        /// </summary>
        private void ClearModelAttribute()
        {
            model.IsMultiWorking = false;
            model.MultiWorkingUserIds = "";
            model.MultiWorkingUserNames = new List<string>();
            model.currentQucikUserId = "";
            model.currentQucikUserName = "";
            model.FmeaList = new List<FailureModel>();
        }

        /// <summary>
        /// Returns from any action or transfer panel to the document view; it restores the layout
        /// and then clears the stored choices.
        /// </summary>
        private void CallByFirstState(object sender, EventArgs e)
        {
            RestoreUI();
            ClearModelAttribute();
        }
    }
}
