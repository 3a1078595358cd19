/*
 * Backs a page that shows one problem record and the discussion comments under it. LoadData
 * fetches the record together with its flow information into OneObjectWithFlowInfoObj, and
 * LoadCommentList fills xCommentListItems with the comments for ProblemId. ToSaveCommand posts
 * InputText as a new comment, and ToDeleteCommand removes one after confirmation. Both then reload
 * the comment list and report errors as alerts. FlowType and ProblemId are plain properties that
 * go into every request, so the caller sets them before calling any load or running a command.
 */
using IxsaVik.Core;
using IxsaVik.Entity;
using IxsaVik.FormPlugin;
using IxsaVik.ViewModel.ModelDefine;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace IxsaVik.ViewModel
{
    public class ProblemViewPageViewModel : ViewModeBase, ISupportIncrementalLoading
    {
        /// <summary>
        /// Sent as flowId, FlowId and xtype in the requests below; only the caller sets it.
        /// </summary>
        public string FlowType { get; set; }
        /// <summary>
        /// Sent as instanceid, pid, ParentId and billid, so the record, the comment list and every
        /// comment write all refer to it.
        /// </summary>
        public string ProblemId { get; set; }
        private bool isBusy;
        private bool isLoadingIncrementally;
        private bool hasMoreItems;
        private string _InputText = string.Empty;
        public int PageSize { get; set; } = 20;
        public ProblemViewPageViewModel(Page _page)
            : base(_page)
        {
            LoadMoreItemsCommand = new Command(async () => { await LoadMoreItems(); });
        }
        private async Task LoadMoreItems()
        {
            if (!HasMoreItems)
                return;
            IsLoadingIncrementally = true;

            IsLoadingIncrementally = false;
        }
        public bool IsBusy
        {
            get
            {
                return isBusy;
            }
            set
            {
                if (isBusy == value)
                    return;
                isBusy = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Bound to the comment entry box. Null is stored as empty, which lets ToSaveCommand read
        /// Length without a null check.
        /// </summary>
        public string InputText
        {
            get
            {
                return _InputText;
            }
            set
            {
                if (_InputText.Equals(value, StringComparison.Ordinal))
                    return;
                _InputText = value ?? string.Empty;
                OnPropertyChanged();
            }
        }
        public ICommand LoadMoreItemsCommand { get; set; }
        public bool IsLoadingIncrementally
        {
            get { return isLoadingIncrementally; }
            set
            {
                isLoadingIncrementally = value;
                OnPropertyChanged();
            }
        }

        public bool HasMoreItems
        {
            get { return hasMoreItems; }
            set
            {
                hasMoreItems = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Null until LoadCommentList first receives an array; after that, the same instance is
        /// cleared and refilled.
        /// </summary>
        private ObservableCollection<UserComment> _xCommentListItems;

        public ObservableCollection<UserComment> xCommentListItems
        {
            get { return _xCommentListItems; }
            private set { _xCommentListItems = value; OnPropertyChanged(); }
        }

        private OneObjectWithFlowInfo _OneObjectWithFlowInfoObj;
        private bool isRefreshing;

        public ICommand RefreshCommand
        {
            get
            {
                return new Command(async () =>
                {
                    IsRefreshing = true;

                    IsRefreshing = false;
                });
            }
        }
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                isRefreshing = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Each read builds a new Command. Empty input stops with an alert before any request is
        /// sent.
        /// </summary>
        public ICommand ToSaveCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (InputText.Length < 1)
                        {
                            await page.DisplayAlert(DialogTitle.信息.ToString(), "请输入讨论内容", DialogButtonText.确定.ToString());
                            return;
                        }
                        // The loading overlay is hidden again in the catch, because an exception
                        // from SaveUserComment skips the line after it.
                        App.ShowLoading(true);
                        await SaveUserComment();
                        App.ShowLoading(false);

                    }
                    catch (Exception ex)
                    {
                        App.ShowLoading(false);
                        await page.DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
                    }
                });
            }
        }

        /// <summary>
        /// The command parameter is the id of the comment to delete, passed from the binding.
        /// Nothing is sent unless the user confirms.
        /// </summary>
        public ICommand ToDeleteCommand
        {
            get
            {
                return new Command<string>(async (parameter) =>
                {
                    try
                    {
                        // ConfirmAsync resolves true only when the confirm button is pressed;
                        // cancel gives false, and the command ends without a message.
                        var isYes = await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync("确认删除吗？", DialogTitle.询问.ToString(), DialogButtonText.确定.ToString(), DialogButtonText.取消.ToString(), null);
                        if (isYes)
                        {
                            App.ShowLoading(true);
                            await DeleteUserComment(parameter);
                            App.ShowLoading(false);
                        }
                    }
                    catch (Exception ex)
                    {
                        App.ShowLoading(false);
                        await page.DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
                    }

                });
            }
        }

        public OneObjectWithFlowInfo OneObjectWithFlowInfoObj
        {
            get
            {
                return _OneObjectWithFlowInfoObj;
            }
            set
            {
                _OneObjectWithFlowInfoObj = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Loads the problem record. The body is checked for error fields as a JObject, then
        /// deserialized a second time into OneObjectWithFlowInfo, which replaces the previous
        /// object and notifies bindings.
        /// </summary>
        public async Task LoadData()
        {
            try
            {
                var httpHelper = new Core.HttpHelper();
                string url = $"Workflow/GetCanInvokeProblems?flowId={FlowType}&instanceid={ProblemId}";
                var _rst = await httpHelper.GetObjectWithProxy(url, NiAppBase.CurrentUser);
                if (_rst.IsSuccessStatusCode)
                {
                    _rst.Result = _rst.Result ?? NiAppBase.Default_Http_NoResult_Message;
                    var _jobjArry = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(_rst.Result);
                    if (!(_jobjArry["ErrorMessage"] ?? string.Empty).CheckStringIsNone())
                    {
                        throw new Exception(_jobjArry["ErrorMessage"].ToString());
                    }
                    if (!(_jobjArry["AlarmMessage"] ?? string.Empty).CheckStringIsNone())
                    {
                        throw new Exception(_jobjArry["AlarmMessage"].ToString());
                    }
                    OneObjectWithFlowInfoObj = Newtonsoft.Json.JsonConvert.DeserializeObject<OneObjectWithFlowInfo>(_rst.Result);
                }
                else
                {
                    // Failure handling matches the other requests: a captured exception first,
                    // then a connection-error message with or without ErrorMsg.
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
                // Rethrown to the caller, which shows the alert.
                throw ex;
            }
        }

        /// <summary>
        /// Replaces the comment list. The body may be a JSON object carrying error fields or a JSON
        /// array of comments; the type of the parsed root picks the branch.
        /// </summary>
        public async Task LoadCommentList()
        {
            try
            {
                var httpHelper = new Core.HttpHelper();
                string url = $"Comment/wxGetUserCommits?pid={ProblemId}";
                var _rst = await httpHelper.GetObjectWithProxy(url, NiAppBase.CurrentUser);
                if (_rst.IsSuccessStatusCode)
                {
                    _rst.Result = _rst.Result ?? NiAppBase.Default_Http_NoResult_Message;
                    // Parsed as JContainer, the common base of JObject and JArray, so either shape
                    // can be inspected before deciding how to read it.
                    var _jsonObj = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JContainer>(_rst.Result);
                    if (_jsonObj.Type == Newtonsoft.Json.Linq.JTokenType.Object)
                    {   //返回数据是对象，对象中有错误属性。
                        // An object whose ErrorMessage and AlarmMessage are both none falls
                        // through and leaves xCommentListItems unchanged.
                        if (!(_jsonObj["ErrorMessage"] ?? string.Empty).CheckStringIsNone())
                        {
                            throw new Exception(_jsonObj["ErrorMessage"].ToString());
                        }
                        if (!(_jsonObj["AlarmMessage"] ?? string.Empty).CheckStringIsNone())
                        {
                            throw new Exception(_jsonObj["AlarmMessage"].ToString());
                        }
                    }
                    else if (_jsonObj.Type == Newtonsoft.Json.Linq.JTokenType.Array)
                    {
                        // The array is deserialized a second time into typed UserComment objects.
                        List<UserComment> _retListObj = Newtonsoft.Json.JsonConvert.DeserializeObject<List<UserComment>>(_rst.Result);
                        xCommentListItems = xCommentListItems ?? new ObservableCollection<UserComment>();
                        // The existing collection is cleared and refilled rather than replaced, so
                        // a bound list keeps its source. Example: three shown comments and a
                        // response of two leave exactly those two; an empty array leaves the list
                        // empty.
                        xCommentListItems.Clear();
                        if (_retListObj.Count > 0)
                        {
                            _retListObj.ForEach(o =>
                            {
                                xCommentListItems.Add(o);
                            });
                        }
                    }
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
        /// <summary>
        /// Posts InputText as a new comment on ProblemId, then clears the input and reloads the
        /// list; the calling command shows any exception.
        /// </summary>
        public async Task SaveUserComment()
        {
            UserComment _paraObj = new UserComment();
            // Apostrophes are stripped, so "it's fine" is stored as "its fine".
            _paraObj.ContentText = InputText.Replace("'", "");
            _paraObj.FlowId = FlowType;
            _paraObj.ParentId = ProblemId;     //提问单的
            _paraObj.GradeCode = 0;
            try
            {
                var httpHelper = new Core.HttpHelper();
                var _rst = await httpHelper.PostObjectWithProxy("Comment/PostUserComment", Newtonsoft.Json.JsonConvert.SerializeObject(_paraObj), NiAppBase.CurrentUser);
                if (_rst.IsSuccessStatusCode)
                {
                    _rst.Result = _rst.Result ?? NiAppBase.Default_Http_NoResult_Message;
                    var _jobjArry = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(_rst.Result);
                    if (!(_jobjArry["ErrorMessage"] ?? string.Empty).CheckStringIsNone())
                    {
                        throw new Exception(_jobjArry["ErrorMessage"].ToString());
                    }
                    if (!(_jobjArry["AlarmMessage"] ?? string.Empty).CheckStringIsNone())
                    {
                        throw new Exception(_jobjArry["AlarmMessage"].ToString());
                    }
                    // The success alert is awaited first, then the input is cleared and the list
                    // reloaded. If the reload fails, the comment is already saved and the input
                    // already empty when the error alert appears.
                    await page.DisplayAlert(DialogTitle.信息.ToString(), "评论成功", DialogButtonText.确定.ToString());
                    InputText = string.Empty;
                    await LoadCommentList();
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
        /// <summary>
        /// Deletes one comment by id with a GET request that also carries ProblemId and FlowType,
        /// then reloads the list so the removed comment disappears.
        /// </summary>
        public async Task DeleteUserComment(string xCommentId)
        {
            try
            {
                var httpHelper = new Core.HttpHelper();
                string url = $"Comment/wxDeleteOne?id={xCommentId}&billid={ProblemId}&xtype={FlowType}";
                var _rst = await httpHelper.GetObjectWithProxy(url, NiAppBase.CurrentUser);
                if (_rst.IsSuccessStatusCode)
                {
                    _rst.Result = _rst.Result ?? NiAppBase.Default_Http_NoResult_Message;
                    var _jobjArry = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(_rst.Result);
                    if (!(_jobjArry["ErrorMessage"] ?? string.Empty).CheckStringIsNone())
                    {
                        throw new Exception(_jobjArry["ErrorMessage"].ToString());
                    }
                    if (!(_jobjArry["AlarmMessage"] ?? string.Empty).CheckStringIsNone())
                    {
                        throw new Exception(_jobjArry["AlarmMessage"].ToString());
                    }
                    await LoadCommentList();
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
