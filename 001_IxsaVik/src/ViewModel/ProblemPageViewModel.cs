/*
 * Loads problem work items from the server into a bindable list, and pages more items in as the
 * user scrolls. A search or refresh calls the parameterless LoadMyWorkList. That call replaces
 * xListItems with the first batch and takes its paging info from CountProblems.
 * LoadMoreItemsCommand then calls LoadMyWorkList with the next page number, which posts the paging
 * object and appends that page. MyWorkSpacePageInfoObj is the paging state shared by these calls;
 * HasMoreItems starts false, so scrolling loads nothing until a search or refresh has returned
 * items. Load failures come back as exceptions, and the commands show them as alerts.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using IxsaVik.Core;
using IxsaVik.Entity;
using IxsaVik.ViewModel.ModelDefine;
using Acr.UserDialogs;
using System.Collections.ObjectModel;
using IxsaVik.FormPlugin;
using System.Runtime.CompilerServices;
using System.Windows.Input;
namespace IxsaVik.ViewModel
{
    public class ProblemPageViewModel : ViewModeBase, ISupportIncrementalLoading
    {
        private bool isBusy;
        private bool isLoadingIncrementally;
        private bool hasMoreItems;
        public int PageSize { get; set; } = 20;
        private string _username = string.Empty;
        private string _roleString = string.Empty;
        private string _userImgSource = string.Empty;
        private bool _xLicenseProblem = true;
        private string _keyword = string.Empty;
        private ObservableCollection<FlowObjectBase> _xListItems = new ObservableCollection<FlowObjectBase>();
        private FlowObjectBase _SelectedItem;
        /// <summary>
        /// Paging state shared by both loads: a search may replace it from CountProblems,
        /// LoadMoreItems advances PageIndex in it, and each page call replaces it whole with the
        /// server's response.
        /// </summary>
        private MyWorkSpacePageInfo MyWorkSpacePageInfoObj = new MyWorkSpacePageInfo();
        private int _PageCount;
        private bool isRefreshing;
        private ICommand searchCommand;
        public ProblemPageViewModel(Page _page)
                   : base(_page)
        {
            // The command wraps LoadMoreItems, which catches its own errors, so a failed page load
            // shows an alert instead of escaping the command.
            LoadMoreItemsCommand = new Command(async () => { await LoadMoreItems(); });
        }
        /// <summary>
        /// Asks for the next page only while HasMoreItems is true and PageIndex is below PageCount;
        /// LoadMyWorkList(int) appends the new items.
        /// </summary>
        private async Task LoadMoreItems()
        {
            if (!HasMoreItems)
                return;
            this.IsLoadingIncrementally = true;
            // Kept so a failed request can roll PageIndex back to the page already shown.
            int pageIndex = MyWorkSpacePageInfoObj.PageIndex;
            try
            {
                // Example: with PageIndex 1 and PageCount 3, two scrolls fetch pages 2 and 3; a
                // third scroll finds 3 < 3 false and sends nothing, although HasMoreItems stays
                // true.
                if (MyWorkSpacePageInfoObj.PageIndex < MyWorkSpacePageInfoObj.PageCount)
                {
                    // PageIndex is incremented before the request goes out. If the request fails,
                    // the catch puts it back, so the next scroll asks for the same page again.
                    await LoadMyWorkList(++MyWorkSpacePageInfoObj.PageIndex);
                }
            }
            catch (Exception ex)
            {
                MyWorkSpacePageInfoObj.PageIndex = pageIndex;
                await page.DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
            }
            // Cleared on both paths, because the catch shows the error and does not rethrow.
            IsLoadingIncrementally = false;
        }
        /// <summary>
        /// Like the other string properties here, an ordinal-equal value raises no change
        /// notification and null is stored as an empty string, so the getter never returns null.
        /// </summary>
        public string UserName
        {
            get
            {
                return _username;
            }
            set
            {
                if (_username.Equals(value, StringComparison.Ordinal))
                    return;
                _username = value ?? string.Empty;
                OnPropertyChanged();
            }
        }
        public string RoleString
        {
            get
            {
                return _roleString;
            }
            set
            {
                if (_roleString.Equals(value, StringComparison.Ordinal))
                    return;
                _roleString = value ?? string.Empty;
                OnPropertyChanged();
            }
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

        public ICommand LoadMoreItemsCommand { get; set; }
        /// <summary>
        /// This setter notifies on every assignment, even when the value is unchanged;
        /// HasMoreItems, IsRefreshing and xLicenseProblem behave the same way, while IsBusy does
        /// not.
        /// </summary>
        public bool IsLoadingIncrementally
        {
            get { return isLoadingIncrementally; }
            set
            {
                isLoadingIncrementally = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set by both loads: true whenever xListItems holds any item and false when it is empty;
        /// the number of remaining pages is checked separately in LoadMoreItems.
        /// </summary>
        public bool HasMoreItems
        {
            get { return hasMoreItems; }
            set
            {
                hasMoreItems = value;
                OnPropertyChanged();
            }
        }
        public string UserImgSource
        {
            get
            {
                return _userImgSource;
            }
            set
            {
                if (_userImgSource.Equals(value, StringComparison.Ordinal))
                    return;
                _userImgSource = value ?? string.Empty;
                OnPropertyChanged();
            }
        }
        public string FullName
        {
            get;
            internal set;
        }

        /// <summary>
        /// Starts true and is updated from xLicense.HasProblem on each search response that carries
        /// it; while it is false, a search leaves xListItems and the paging state untouched.
        /// </summary>
        public bool xLicenseProblem
        {
            get { return _xLicenseProblem; }
            set { _xLicenseProblem = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// The private setter is used only when a search replaces the whole collection, so bound
        /// views get one notification for the new list and then per-item notifications as pages are
        /// added.
        /// </summary>
        public ObservableCollection<FlowObjectBase> xListItems
        {
            get { return _xListItems; }
            private set { _xListItems = value; OnPropertyChanged(); }
        }
        public FlowObjectBase SelectedItem
        {
            get
            {
                return _SelectedItem;
            }
            set
            {
                _SelectedItem = value;
                OnPropertyChanged();
            }
        }
        public int PageCount
        {
            get { return _PageCount; }
            set { _PageCount = value; OnPropertyChanged(); }
        }

        public string Keyword
        {
            get { return _keyword; }
            set
            {
                if (_keyword.Equals(value, StringComparison.Ordinal))
                    return;
                _keyword = value ?? string.Empty;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Each read builds a new Command. IsRefreshing is reset after the try/catch, so the
        /// pull-to-refresh indicator stops whether the reload succeeds or fails.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return new Command(async () =>
                {
                    IsRefreshing = true;
                    try
                    {
                        await LoadMyWorkList();
                    }
                    catch (Exception ex)
                    {
                        await page.DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
                    }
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
        /// Created once and cached; it runs the same first-page load as RefreshCommand, using the
        /// current Keyword.
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                return searchCommand ??
                (searchCommand = new Command(async () =>
               {
                   IsRefreshing = false;
                   try
                   {
                       await LoadMyWorkList();
                   }
                   catch (Exception ex)
                   {
                       await page.DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
                   }
                   IsRefreshing = false;
               }));
            }
        }


        /// <summary>
        /// Loads the first page of search results and replaces the list; page numbers from 2 up go
        /// through the overload below.
        /// </summary>
        public async Task LoadMyWorkList()
        {
            try
            {
                var httpHelper = new Core.HttpHelper();
                // The escaped keyword goes into a local, so the search box keeps what the user
                // typed, and it is URL-encoded into the query string.
                var keyword = System.Text.RegularExpressions.Regex.Escape(Keyword);
                // Apostrophes are removed after escaping. Example: a Keyword of a.b's becomes
                // a\.b's, then a\.bs, and the query carries a%5C.bs.
                keyword = keyword.Replace("'", "");
                // worktype and includeStr are fixed literals; only the keyword changes between
                // searches.
                string url = $"WorkflowHome/SearchWorks?worktype={"wxddwcl"}&keywords={Uri.EscapeDataString(keyword)}&includeStr={"problem"}";
                var _rst = await httpHelper.GetObjectWithProxy(url, NiAppBase.CurrentUser);
                if (_rst.IsSuccessStatusCode)
                {
                    // A null body is replaced by a default message before parsing. The body must
                    // be a JSON object, because any other JSON shape fails the cast below.
                    _rst.Result = _rst.Result ?? NiAppBase.Default_Http_NoResult_Message;
                    var _jobjArry = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(_rst.Result);
                    // If CheckStringIsNone does not treat ErrorMessage as none, its text becomes
                    // the exception message; AlarmMessage is checked after it, so ErrorMessage
                    // wins when both are present.
                    if (!(_jobjArry["ErrorMessage"] ?? string.Empty).CheckStringIsNone())
                    {
                        throw new Exception(_jobjArry["ErrorMessage"].ToString());
                    }
                    if (!(_jobjArry["AlarmMessage"] ?? string.Empty).CheckStringIsNone())
                    {
                        throw new Exception(_jobjArry["AlarmMessage"].ToString());
                    }
                    if (_jobjArry["xLicense"] != null)
                    {
                        // Without an xLicense object, the previous value is kept.
                        xLicenseProblem = _jobjArry["xLicense"].Value<bool>("HasProblem");
                    }
                    // When the licence reports no problem access, the existing list is left alone
                    // (empty before the first load).
                    if (xLicenseProblem)
                    {
                        if (_jobjArry["CountProblems"] != null)
                        {
                            // Without CountProblems the old paging state stays, so LoadMoreItems
                            // keeps using the previous PageIndex and PageCount.
                            MyWorkSpacePageInfoObj = Newtonsoft.Json.JsonConvert.DeserializeObject<MyWorkSpacePageInfo>(Convert.ToString(_jobjArry["CountProblems"]));
                        }
                        // A new collection rather than Clear, so the setter raises one
                        // notification; later pages are added to this same instance.
                        xListItems = new ObservableCollection<FlowObjectBase>();
                        if (_jobjArry["Problems"] != null)
                        {
                            foreach (Newtonsoft.Json.Linq.JObject sub_obj in _jobjArry["Problems"])
                            {
                                // First-page items are built field by field from JSON, while later
                                // pages are deserialized whole from Datas.
                                AddListItem(sub_obj);
                            }
                        }
                    }
                    if (xListItems.Count == 0)
                    {
                        HasMoreItems = false;
                    }
                    else
                    {
                        HasMoreItems = true;
                    }
                }
                else
                {
                    // On failure, a captured exception is rethrown as is; otherwise a fixed
                    // connection-error message is thrown, with ErrorMsg appended in parentheses
                    // when it is not empty.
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
                // Every error reaches the caller; the commands and LoadMoreItems turn it into an
                // alert.
                throw ex;
            }
        }

        /// <summary>
        /// Appends one later page. Numbers below 2 return at once, because page 1 comes from the
        /// search call.
        /// </summary>
        public async Task LoadMyWorkList(int pageno)
        {
            try
            {
                if (pageno < 2)
                    return;
                var httpHelper = new Core.HttpHelper();
                var keyword = System.Text.RegularExpressions.Regex.Escape(Keyword);
                keyword = keyword.Replace("'", "");
                MyWorkSpacePageInfoObj.PageIndex = pageno;
                // Datas is emptied before serializing, so the posted paging object carries the
                // page number and counts without any of the items already loaded.
                MyWorkSpacePageInfoObj.Datas = new List<FlowObjectBase>();
                string para = Newtonsoft.Json.JsonConvert.SerializeObject(MyWorkSpacePageInfoObj);
                string url = $"WorkflowHome/SearchWorkPerpage?worktype={"wxddwcl"}&keywords={Uri.EscapeDataString(keyword)}&includeStr={"problem"}";
                var _rst = await httpHelper.PostObjectWithProxy(url, para, NiAppBase.CurrentUser);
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

                    // The whole paging object is replaced by the response, so PageIndex and
                    // PageCount afterwards are whatever the server returned. The body must also
                    // hold Datas as a list for the loop below.
                    MyWorkSpacePageInfoObj = Newtonsoft.Json.JsonConvert.DeserializeObject<MyWorkSpacePageInfo>(_rst.Result);

                    foreach (FlowObjectBase sub_obj in MyWorkSpacePageInfoObj.Datas)
                    {
                        xListItems.Add(sub_obj);
                    }
                    if (xListItems.Count == 0)
                    {
                        HasMoreItems = false;
                    }
                    else
                    {
                        HasMoreItems = true;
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
        /// Copies the listed string fields of one JSON problem into a new FlowObjectBase through
        /// ToStringWithTry, then appends it to xListItems.
        /// </summary>
        private void AddListItem(Newtonsoft.Json.Linq.JObject sub_obj)
        {
            FlowObjectBase item = new FlowObjectBase();
            item.xTitle = sub_obj["xTitle"].ToStringWithTry();
            item.xNumber = sub_obj["xNumber"].ToStringWithTry();
            item.xCreateUserFullName = sub_obj["xCreateUserFullName"].ToStringWithTry();
            item.xCreateTime = sub_obj["xCreateTime"].ToStringWithTry();
            item.xFlowStateText = sub_obj["xFlowStateText"].ToStringWithTry();
            item.xGuid = sub_obj["xGuid"].ToStringWithTry();
            item.WorkFlowName = sub_obj["WorkFlowName"].ToStringWithTry();
            item.xMarker = sub_obj["xMarker"].ToStringWithTry();
            item.xFlowStateText = sub_obj["xFlowStateText"].ToStringWithTry();
            item.xPlanFinishTime = sub_obj["xPlanFinishTime"].ToStringWithTry();
            item.xRequestUserId = sub_obj["xRequestUserId"].ToStringWithTry();
            item.xRequestUserName = sub_obj["xRequestUserName"].ToStringWithTry();
            item.xRequestUserMobil = sub_obj["xRequestUserMobil"].ToStringWithTry();
            item.xRequestUserInLine = sub_obj["xRequestUserInLine"].ToStringWithTry();
            xListItems.Add(item);
        }
    }
}
