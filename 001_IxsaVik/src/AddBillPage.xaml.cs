/*
 * Collects the data for a new work order and submits it together with its picture and voice
 * attachments. The constructor makes a new bill id, binds the view model, adds a press-and-hold
 * record button and starts loading the pre-fill data without waiting for it. The bill id is shared
 * by the work order, its failure modes, its uploads and its comments. When the page appears again,
 * it rebuilds the failure-mode summary: it uses the picker page's selection if that page was ever
 * opened, and otherwise the items already checked in the loaded data. Saving checks the title,
 * description and requester, fills the view model's wizard with column/value items and posts it
 * through the proxy. On success it starts the attachment uploads without awaiting them and
 * replaces this page with the view page. Camera and recorder results come back through the
 * ICameraCallback methods, which fill the picture and voice lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using IxsaVik.Camera;
using IxsaVik.Control;
using IxsaVik.Core;
using IxsaVik.Entity;
using IxsaVik.ViewModel;
using IxsaVik.ViewModel.ModelDefine;
using Newtonsoft.Json;
using Plugin.Iconize;
using ZXing.Net.Mobile.Forms;
using Device = Xamarin.Forms.Device;
using FFImageLoading.Forms;
using IxsaVik.CustomControls;
using System.IO.Compression;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddBillPage : ContentPage, ICameraCallback
    {
        /// <summary>
        /// Set once in the constructor and never changed. It becomes the new work order's xGuid,
        /// the xPid of each selected failure mode, the "id" of each upload and the parent of each
        /// attachment comment.
        /// </summary>
        public string currentBillId { get; set; }
        /// <summary>
        /// Holds the task started by LoadData, so the load can be awaited inside the constructor's
        /// local function.
        /// </summary>
        private Task apiCallTask;
        /// <summary>
        /// The same object that becomes BindingContext. Some methods use this field and others cast
        /// BindingContext, but both reach one instance.
        /// </summary>
        AddBillModelViewModel model = null;

        /// <summary>
        /// 故障模式的本地化列表集合
        /// </summary>
        private List<FailureModel> FmeaList = null;

        /// <summary>
        /// 已经选中的故障模式虚拟化列表
        /// </summary>
        private List<FailureModel> SeletedFmeaList = null;

        /// <summary>
        /// 工单附件左侧评论集合
        /// </summary>
        List<UserComment> _commentList = new List<UserComment>();

        /// <summary>
        /// 图片附件数据集
        /// </summary>
        List<IOFileObject> _fileList = new List<IOFileObject>();

        /// <summary>
        /// 语音附件数据集
        /// </summary>
        List<IOFileObject> _voiceList = new List<IOFileObject>();

        /// <summary>
        /// 长按录音类
        /// </summary>
        private NewButton longButton;

        /// <summary>
        /// 当前是否正在录音
        /// </summary>
        private bool isRecording = false;
        /// <summary>
        /// Null until the failure-mode picker is first opened, and reused after that. Once it is
        /// non-null, OnAppearing takes the failure modes from its selection instead of from
        /// FmeaList.
        /// </summary>
        SelectMultipleBasePage<FailureModel> multiPage = null;

        public AddBillPage(ServiceWizard parentPageWizard)
        {
            InitializeComponent();
            // The string form of the long made from a fresh Guid is the id of the work order being
            // created.
            currentBillId = GuidExtender.ToGuidLong(Guid.NewGuid()).ToString();
            model = new AddBillModelViewModel(this);
            model.xParentPageWizard = parentPageWizard;
            this.BindingContext = model;
            // A placeholder until LoadData assigns the loaded list. That assignment swaps the
            // reference and does not fill this list, so a picker built before the load finishes
            // keeps this empty list.
            FmeaList = new List<FailureModel>();
            // 按住录音，松开结束
            longButton = new NewButton { Text = "按住录音" };
            // Pressing starts recording and passes this page as the ICameraCallback that receives
            // the result. isRecording tracks whether the button is held.
            longButton.Pressed += (s, e) => { isRecording = true; DependencyService.Get<ICameraUsing>().StartRecord(this, false); };
            longButton.Released += (s, e) => { isRecording = false; DependencyService.Get<ICameraUsing>().EndRecord(this, false); };
            // The record button is created in code and appended to the stack declared in XAML.
            myRecordStack.Children.Add(longButton);
            // The load is awaited inside, so the indicator stays until the data is in and any
            // failure reaches the catch and its alert.
            async Task LoadWithAlert()
            {
                try
                {
                    App.ShowLoading(true, false);
                    apiCallTask = LoadData();
                    await apiCallTask;
                    App.ShowLoading(false, false);
                }
                catch (Exception ex)
                {
                    App.ShowLoading(false, false);
                    await this.DisplayAlert(DialogTitle.异常.ToString(), ex.Message, DialogButtonText.确定.ToString());
                }
            }
            // A constructor cannot await, so the task is left running. Its errors are handled
            // inside LoadWithAlert rather than by the caller.
            LoadWithAlert();
        }

        private async Task LoadData()
        {
            AddBillModelViewModel vm = (AddBillModelViewModel)this.BindingContext;
            try
            {
                // Fills vm.xWizard, including the duty users and failure modes read below. If it
                // fails, the exception is rethrown to LoadWithAlert and none of the binding below
                // happens.
                await vm.GetOneBeforeAdd(this.currentBillId);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            foreach (var item in vm.xWizard.xStateDutyUserList)
            {
                // Duty user texts may contain the HTML entity for a non-breaking space. It is
                // replaced with a plain space before display.
                item.xText = item.xText.Replace("&nbsp;", " ");
            }
            xStateDutyUserList.ItemsSource = vm.xWizard.xStateDutyUserList;
            // Each row gets 23 units, so the list is sized to its rows. For example, 4 duty users
            // give a height of 92.
            xStateDutyUserList.HeightRequest = 23 * vm.xWizard.xStateDutyUserList.Count;
            // Items with xIsChecked set are the failure modes preselected for the new order. They
            // are shown before the picker is opened and sent if it never is.
            this.FmeaList = vm.xWizard.xFmeas;
        }
        protected override async void OnDisappearing()
        {
            base.OnDisappearing();
        }
        /// <summary>
        /// Runs on first display and again on returning from a pushed page, such as the
        /// failure-mode picker. Its effects must therefore be safe to repeat.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            AddBillModelViewModel vm = (AddBillModelViewModel)this.BindingContext;
            // Rebinds the attachment lists on every appearance, so items added while the page was
            // hidden are shown.
            resetAddPic_VoiceListSize();
            if (multiPage != null)
            {
                FailureModel addFailure = null;
                // A new list is built on every appearance, and it is non-null even when nothing is
                // selected. Save then sends that empty list and does not fall back to the
                // preselected items.
                SeletedFmeaList = new List<FailureModel>();
                FmeaResults.Text = "";
                string sResult = "";
                foreach (var item in multiPage.GetSelection())
                {
                    sResult = sResult + item.xFailureMode + ",";
                    // The copy sent to the server carries only the failure mode's id, the bill id,
                    // the flow type and the checked flag, not the display text.
                    addFailure = new FailureModel();
                    addFailure.xGuid = item.xGuid;
                    addFailure.xPid = this.currentBillId;
                    addFailure.xType = model.xWizard.xFlowType;
                    addFailure.xIsChecked = true;
                    SeletedFmeaList.Add(addFailure);
                }
                // Trims the trailing separator. For example, "A,B," becomes "A,B", and an empty
                // selection becomes "", which is then replaced by the no-selection text.
                sResult = sResult.TrimEnd(',');
                if (sResult == "")
                {
                    sResult = "(没有任何选择)";
                }
                FmeaResults.Text = sResult;
            }
            else
            {
                var fmeaResultsText = GetFirstSelectedFmea(FmeaList);
                if (!fmeaResultsText.CheckStringIsNone())
                {
                    FmeaResults.Text = fmeaResultsText;
                }
                else
                {
                    FmeaResults.Text = "(没有任何选择)";
                }
            }
        }

        /// <summary>
        /// 重置图片和语音附件的布局显示高度
        /// </summary>
        private void resetAddPic_VoiceListSize()
        {
            // Each picture row gets 150 units and each voice row 100. ItemsSource is set to null
            // before the same list is assigned again, so the ListView reads the changed plain List
            // again.
            xPictureList.HeightRequest = 150 * _fileList.Count;
            xPictureList.ItemsSource = null;
            xPictureList.ItemsSource = _fileList;
            xVoiceList.HeightRequest = 100 * _voiceList.Count;
            xVoiceList.ItemsSource = null;
            xVoiceList.ItemsSource = _voiceList;
        }

        async void btnToSave(object sender, EventArgs e)
        {
            try
            {
                AddBillModelViewModel vm = (AddBillModelViewModel)this.BindingContext;
                // The checks run in order, and the first missing field shows its message and stops
                // the save. The requester id is set through UserSearchTemplate_OnSelected.
                if (xTitle.Text.CheckStringIsNone())
                {
                    await this.DisplayAlert(DialogTitle.信息.ToString(), "请填写[标题、摘要]", DialogButtonText.确定.ToString());
                    return;
                }

                if (xDetail.Text.CheckStringIsNone())
                {
                    await this.DisplayAlert(DialogTitle.信息.ToString(), "请填写[描述]", DialogButtonText.确定.ToString());
                    return;
                }

                if (vm.xRequestUserId.CheckStringIsNone())
                {
                    await this.DisplayAlert(DialogTitle.信息.ToString(), "请设置请求人，未设置不允许提交工单", DialogButtonText.确定.ToString());
                    return;
                }

                await vm.GetSConfigGetBatch();

                // wzard is the view model's own wizard, so everything assigned below changes
                // vm.xWizard as well.
                WorkflowWzard wzard = vm.xWizard;
                // The failure modes picked in the selector are sent; if the picker was never
                // opened, the preselected ones shown on the page are sent instead.
                wzard.xFmeas = SeletedFmeaList ?? FmeaList?.Where(f => f.xIsChecked).Select(f => new FailureModel { xGuid = f.xGuid, xPid = this.currentBillId, xType = model.xWizard.xFlowType, xIsChecked = true }).ToList();
                // With no duty user selected, an empty id is sent.
                wzard.xDutyUserId = xStateDutyUserList.SelectedItem == null ? "" : ((ChooserResultItem)xStateDutyUserList.SelectedItem).xGuid;
                wzard.xDutyRoleId = vm.xWizard.xDutyRoleId;
                // xItems is replaced rather than appended to, so saving again after a failed
                // attempt does not duplicate the column items.
                wzard.xItems = new List<PostUpdateObjectItem>();
                wzard.xItems.Add(new PostUpdateObjectItem()
                {
                    xColumnName = "xGuid",
                    xPostValue = currentBillId
                });

                // Every posted value is a string, including this boolean flag.
                wzard.xItems.Add(new PostUpdateObjectItem()
                {
                    xColumnName = "xIsUserRequest",
                    xPostValue = "false"
                });

                wzard.xItems.Add(new PostUpdateObjectItem()
                {
                    xColumnName = "xTitle",
                    xPostValue = xTitle.Text
                });

                wzard.xItems.Add(new PostUpdateObjectItem()
                {
                    xColumnName = "xDetail",
                    xPostValue = xDetail.Text
                });

                wzard.xItems.Add(new PostUpdateObjectItem()
                {
                    xColumnName = "xServiceId",
                    xPostValue = vm.xParentPageWizard.xServiceId
                });
                // The requester is set both as a wizard property and as a column item.
                wzard.xRequestUserId = vm.xRequestUserId;
                wzard.xItems.Add(new PostUpdateObjectItem()
                {
                    xColumnName = "xRequestUserId",
                    xPostValue = vm.xRequestUserId
                });

                wzard.xItems.Add(new PostUpdateObjectItem()
                {
                    xColumnName = "xWizardId",
                    xPostValue = vm.xParentPageWizard.xGuid
                });

                wzard.IsSendMail = vm.AddbillDefaultSendMail;
                wzard.IsSendSMS = vm.AddbillDefaultSendSMS;

                HttpHelper helper = new HttpHelper();
                // The serialized wizard goes to the proxy endpoint together with the current user
                // id and the target route "UserRequest/AddRealOneRequest".
                HttpResult r = await helper.PostObject(HttpHelper.UriRoute("w8/monoproxy/ProxyPost"), HttpHelper.GetPostDataObject(NiAppBase.CurrentUser.xUserId, JsonConvert.SerializeObject(wzard), "UserRequest/AddRealOneRequest"));
                if (r.IsSuccessStatusCode)
                {
                    // Attachment uploads start only once the ticket is saved, and are not awaited.
                    if (_fileList.Count > 0 || _voiceList.Count > 0)
                    {
                        // btnUploadAll is not awaited, so the navigation below happens while the
                        // uploads are still running.
                        btnUploadAll();
                    }
                    r.Result = r.Result ?? NiAppBase.Default_Http_NoResult_Message;
                    ViewOnePage page = new ViewOnePage();
                    page.flowType = vm.xWizard.xFlowType;
                    page.billId = this.currentBillId;
                    // The view page is inserted below this page, and this page is then popped.
                    // Going back therefore leads to the page before the form, not to the form.
                    this.Navigation.InsertPageBefore(page, this);
                    //加载完成新页面后，将当前页面从导航堆栈中移除
                    await this.Navigation.PopAsync();
                }
                else
                {
                    // A failed response becomes an exception, so it reaches the same alert as
                    // network errors. The page stays open, and a retry keeps the same
                    // currentBillId.
                    throw r.Exception ?? new Exception(r.ErrorMsg);
                }
            }
            catch (Exception ex)
            {
                await UserDialogs.Instance.AlertAsync($"出错,请重试({ex.Message})", DialogTitle.异常.ToString(), DialogButtonText.确定.ToString());
            }
        }

        /// <summary>
        /// Creates the picker only once, so reopening it keeps the earlier selection. The selection
        /// is read back in OnAppearing after the picker is popped.
        /// </summary>
        async void ShowFmea(object sender, EventArgs ea)
        {
            if (multiPage == null)
                multiPage = new SelectMultipleBasePage<FailureModel>(FmeaList) { Title = "已知问题设置" };
            await this.Navigation.PushAsync(multiPage);
        }

        /// <summary>
        /// Joins the xFailureMode of every checked item with commas. For example, A checked, B
        /// unchecked and C checked give "A,C". A null list or no checked items give "".
        /// </summary>
        private string GetFirstSelectedFmea(List<FailureModel> xfemaList)
        {
            string sResult = "";
            if (xfemaList != null)
            {
                foreach (var item in xfemaList)
                {
                    if (item.xIsChecked)
                    {
                        sResult = sResult + item.xFailureMode + ",";
                    }
                }
                sResult = sResult.TrimEnd(',');
            }
            return sResult;
        }

        /// <summary>
        /// 用系统相机拍摄图片作为附件上传
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        async void btnOpenCamera(object sender, EventArgs e)
        {
            // Only opens the camera. The picture taken arrives later through this page's
            // ICameraCallback methods.
            DependencyService.Get<ICameraUsing>().Open(this);
        }

        /// <summary>
        /// 用系统相机多选择图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        async void btnSelectPictures(object sender, EventArgs e)
        {
            DependencyService.Get<ICameraUsing>().Select(this);
        }

        /// <summary>
        /// 清空当前所有选中的附件
        /// </summary>
        public void btnClearCurrentAll(object sender, EventArgs e)
        {
            // The backing lists are emptied with the displayed ones, so a later rebind does not
            // bring the cleared attachments back.
            _fileList.Clear();
            _voiceList.Clear();
            this.xPictureList.HeightRequest = 0;
            // The ListViews get new empty lists while _fileList and _voiceList were cleared above.
            // Callback and CallbackTwo later rebind the ListViews to the backing lists.
            this.xPictureList.ItemsSource = new List<IOFileObject>();

            this.xVoiceList.HeightRequest = 0;
            this.xVoiceList.ItemsSource = new List<IOFileObject>();
        }

        /// <summary>
        /// 自动运行，先执行图片附件上传，完成后再执行语音附件的上传
        /// </summary>
        public void btnUploadAll()
        {
            // Reads the lists currently bound to the ListViews, not _fileList and _voiceList.
            // UploadFiles is async void, so the voice call starts as soon as the picture call
            // reaches its first await, without waiting for it to finish.
            List<IOFileObject> _list;

            _list = this.xPictureList.ItemsSource as List<IOFileObject>;
            if (_list != null && _list.Count > 0)
            {
                UploadFiles(_list, ".jpg");
            }

            _list = this.xVoiceList.ItemsSource as List<IOFileObject>;
            if (_list != null && _list.Count > 0)
            {
                UploadFiles(_list, ".mp3");
            }
        }

        /// <summary>
        /// 上传附件至后台服务器
        /// </summary>
        /// <param name="_list">图片附件集合或者语音附件集合</param>
        /// <param name="_extentFileName">文件的后缀</param>
        public async void UploadFiles(List<IOFileObject> _list, string _extentFileName)
        {
            // Each file goes under the same multipart file name, made from "aa" and the extension.
            // The extension is also sent as its own field.
            var contentfile = "aa" + _extentFileName;
            AddBillModelViewModel vm = (AddBillModelViewModel)this.BindingContext;
            HttpHelper httpHelper = new HttpHelper();
            if (_list != null && _list.Count > 0)
            {
                foreach (var item in _list)
                {
                    // If there is no current user id or unit number, the file is skipped without
                    // any message.
                    if (NiAppBase.CurrentUser != null &&
                        !NiAppBase.CurrentUser.xUserId.CheckStringIsNone() &&
                        !NiAppBase.UnitNumber.CheckStringIsNone())
                    {
                        using (var client = new System.Net.Http.HttpClient())
                        {
                            using (var content = new MultipartFormDataContent())
                            {
                                // The whole file is read into memory before it is sent.
                                var fileStream = new MemoryStream(File.ReadAllBytes(item.xPath));
                                var requesturl = NiServers.UploadURL + "/w8/MonoProxy/PostUploadFileApp";
                                content.Add(new StreamContent(fileStream), "file", contentfile);
                                content.Add(new StringContent(NiAppBase.UnitNumber), "enid");
                                content.Add(new StringContent(this.currentBillId), "id");
                                content.Add(new StringContent(vm.xWizard.xFlowType), "type");

                                content.Add(new StringContent(_extentFileName), "ExtentFileName");
                                // Uploads within one list are awaited one after another, so the
                                // files of one kind go out in list order.
                                using (var message = await client.PostAsync(requesturl, content))
                                {
                                    if (message.IsSuccessStatusCode)
                                    {
                                        var str = await message.Content.ReadAsStringAsync();
                                        FileUploadResult result = JsonConvert.DeserializeObject<FileUploadResult>(str);
                                        // Only a successful upload posts its returned path as a
                                        // comment. HTTP or result failures are ignored, and the
                                        // next file is still sent.
                                        if (result.IsSuccess)
                                        {
                                            var url = result.PostResultValue;
                                            AddComment_img(url, this.currentBillId, vm.xWizard.xFlowType);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Clears the display of both lists, not only the one just uploaded. The other
                // running call already holds its own list reference, so its loop is not affected.
                xPictureList.HeightRequest = 0;
                xPictureList.ItemsSource = new List<IOFileObject>();
                xVoiceList.HeightRequest = 0;
                xVoiceList.ItemsSource = new List<IOFileObject>();
            }
        }

        /// <summary>
        /// 播放语音附件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnListenOneVoice(object sender, EventArgs e)
        {
            // The button's CommandParameter holds the path of the voice file.
            Button btn = sender as Button;
            string path = btn.CommandParameter.ToStringWithTry();
            if (path != null)
            {
                // Any path that contains ".mp3" anywhere is treated as a voice file.
                if (path.IndexOf(".mp3") == -1)
                {
                    UserDialogs.Instance.AlertAsync("当前不是语音文件", DialogTitle.信息.ToString(), DialogButtonText.确定.ToString());
                    return;
                }
                // The button stays disabled until CallbackThree receives the "playend" tag for it.
                btn.IsEnabled = false;
                bool isPathFlag = true;
                // Paths containing "comment-files" pass false as the flag to PlayRecord, and all
                // other paths pass true.
                if (path.IndexOf("comment-files") != -1)
                {
                    isPathFlag = false;
                }
                else
                {
                    isPathFlag = true;
                }
                DependencyService.Get<ICameraUsing>().PlayRecord(path, btn, isPathFlag, this);
            }
            else
            {
                UserDialogs.Instance.AlertAsync("试听文件的路径不存在", DialogTitle.信息.ToString(), DialogButtonText.确定.ToString());
            }
        }

        /// <summary>
        /// 将已经上传成功的附件以完整的附件显示评论
        /// </summary>
        /// <param name="_url"></param>
        /// <param name="_billId">工单标识</param>
        /// <param name="_xtype">流程类型</param>
        private async void AddComment_img(string _url, string _billId, string _xtype)
        {
            if (!_url.CheckStringIsNone())
            {
                UserComment postdata = new UserComment
                {
                    xPath = _url,
                    ParentId = _billId,
                    FlowId = _xtype,
                    // 关注人集合
                    AttentionDutyUsers = new List<string>(),
                    xTag = "appaddbill"
                };
                HttpHelper helper = new HttpHelper();
                HttpResult r = await helper.PostObject(HttpHelper.UriRoute("w8/monoproxy/ProxyPost"), HttpHelper.GetPostDataObject(NiAppBase.CurrentUser.xUserId, JsonConvert.SerializeObject(postdata), "Comment/PostUserCommentMP3"));
                if (r.IsSuccessStatusCode)
                {
                    r.Result = r.Result ?? NiAppBase.Default_Http_NoResult_Message;
                    PostResult pr = JsonConvert.DeserializeObject<PostResult>(r.Result.ToStringWithTry());
                    var sResult = pr.IsSuccess;
                }
            }
        }

        /// <summary>
        /// 获取该工单的评论
        /// </summary>
        /// <param name="_billId">工单标识,xGuid</param>
        public async void getCommentList(string _billId)
        {
            if (!_billId.CheckStringIsNone())
            {
                HttpHelper helper = new HttpHelper();
                HttpResult hr = await helper.GetObjectWithProxy("Comment/wxGetUserCommits?pid=" + _billId, NiAppBase.CurrentUser);
                if (hr.IsSuccessStatusCode)
                {
                    var result = hr.Result;
                    _commentList = JsonConvert.DeserializeObject<List<UserComment>>(result);
                }
            }
        }

        /// <summary>
        /// 删除单条评论
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void btnDeleteOneVoice(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            string commentId = btn.CommandParameter.ToStringWithTry();
            if (commentId != null)
            {
                if (await UserDialogs.Instance.ConfirmAsync("确认删除吗？"))
                {
                    AddBillModelViewModel vm = (AddBillModelViewModel)this.BindingContext;
                    string cid = commentId;
                    string xBillid = this.currentBillId;
                    string xtype = vm.xWizard.xFlowType;
                    if (!cid.CheckStringIsNone())
                    {
                        HttpHelper helper = new HttpHelper();
                        var url = "Comment/wxDeleteOne?id=" + cid + "&billid=" + xBillid + "&xtype=" + xtype;
                        HttpResult hr = await helper.GetObjectWithProxy(url, NiAppBase.CurrentUser);
                        if (hr.IsSuccessStatusCode)
                        {
                            PostResult pr = JsonConvert.DeserializeObject<PostResult>(hr.Result);
                            if (pr.IsSuccess)
                            {

                                getCommentList(xBillid);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends a picture from the camera or the picker and resizes its list. For example, 3
        /// pictures give a height of 450.
        /// </summary>
        public async void Callback(IOFileObject file)
        {
            if (file != null)
            {
                _fileList.Add(file);
                this.xPictureList.ItemsSource = _fileList;
                this.xPictureList.HeightRequest = 150 * _fileList.Count;
            }
        }

        /// <summary>
        /// The file is added on the calling thread, while the rebind and the resize are posted to
        /// the main thread. Any exception here is swallowed.
        /// </summary>
        public async void CallbackTwo(IOFileObject file)
        {
            try
            {
                if (file != null)
                {
                    _voiceList.Add(file);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        this.xVoiceList.ItemsSource = null;
                        this.xVoiceList.ItemsSource = _voiceList;
                        this.xVoiceList.HeightRequest = 100 * _voiceList.Count;
                    });
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Any tag other than "playend" is ignored, and the button stays disabled.
        /// </summary>
        public async void CallbackThree(string tag, Button btn)
        {
            if (tag == "playend")
            {
                btn.IsEnabled = true;
            }
        }

        /// <summary>
        /// Stores the chosen user's name and id in the view model. The id is what btnToSave
        /// requires before it will submit.
        /// </summary>
        void UserSearchTemplate_OnSelected(object sender, System.EventArgs e)
        {
            UserSearchTemplate control = (UserSearchTemplate)sender;
            if (control.SelectedUser != null)
            {
                AddBillModelViewModel vm = (AddBillModelViewModel)this.BindingContext;
                vm.xRequestUserFullName = control.SelectedUser.xFullName;
                vm.xRequestUserId = control.SelectedUser.xGuid;
            }
        }
    }
}
