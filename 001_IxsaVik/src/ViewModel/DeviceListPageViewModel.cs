/*
 * View models for a Xamarin.Forms device-monitoring client, each calling HTTP endpoints through
 * HttpHelper with the current user and exposing results through bindable properties.
 * DeviceListPageViewModel keeps keyword, state-filter and paging state; search, state toggles,
 * pull-to-refresh and scroll loading all go through GetDeviceList, which fills a shared observable
 * list of DeviceListRowModel rows. DeviceOneNonterminalViewModel and DeviceOneViewModel load one
 * item by id from the same endpoint. DeviceOneReportViewModel loads today's report and switches a
 * chart list between two result sets. Every call checks the response the same way: a success
 * status, then the ErrorMessage and AlarmMessage fields, each turned into an exception.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using IxsaVik.Core;
using IxsaVik.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using IxsaVik.Model;


namespace IxsaVik.ViewModel
{
    /// <summary>
    /// Shared state drives every load: Keywwords and QueryItems go into the request, and the
    /// xFilter returned by the server gives the next page index. HasMoreItems gates scroll loading
    /// and starts false, so LoadMoreItems does nothing until a load has succeeded and set xFilter.
    /// </summary>
    public class DeviceListPageViewModel : ViewModeBase, IxsaVik.FormPlugin.ISupportIncrementalLoading
    {
        private bool isLoadingIncrementally;
        private bool isRefreshing = false;

        public DeviceListPageViewModel(Page _page)
            : base(_page)
        {
            // Request errors are caught inside GetDeviceList, so the command's task normally
            // finishes without throwing even when the load failed.
            LoadMoreItemsCommand = new Command(async () => { await LoadMoreItems(); });
        }
        public ICommand LoadMoreItemsCommand { get; set; }


        ICommand searchCommand;


        string _AppCode = string.Empty;
        public string AppCode
        {

            get => _AppCode;
            set
            {
                // A null value is stored as an empty string. Because Equals(null) is false,
                // assigning null still raises the notification when the field is already empty.
                if (_AppCode.Equals(value, StringComparison.Ordinal))
                {
                    return;
                }

                _AppCode = value ?? string.Empty;
                OnPropertyChanged("AppCode");
            }
        }


        public bool IsLoadingIncrementally
        {
            get => this.isLoadingIncrementally;
            set
            {
                this.isLoadingIncrementally = value;
                this.OnPropertyChanged("IsLoadingIncrementally");
            }
        }

        /// <summary>
        /// Each read of this property builds a new Command. A refresh clears the keyword but keeps
        /// any active state filter in QueryItems, then reloads page 1.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // GetDeviceList shows its own alert on request failure and returns
                        // normally, so IsRefreshing is usually reset after both success and
                        // failure. The catch below only sees exceptions that escape that method.
                        this.IsRefreshing = true;
                        Keywwords = "";
                        await GetDeviceList(1);
                        this.IsRefreshing = false;
                    }
                    catch (Exception ex)
                    {
                        await page.DisplayAlert(DialogTitle.异常.ToString(), String.Format("出错,请重试({0})", ex.Message), DialogButtonText.确定.ToString());
                    }
                });
            }
        }

        public bool IsRefreshing
        {
            get => this.isRefreshing;
            set
            {
                this.isRefreshing = value;
                this.OnPropertyChanged("IsRefreshing");
            }
        }

        /// <summary>
        /// Sent as xPageSize with every request. The page index comes from the caller.
        /// </summary>
        public int PageSize { get; set; } = 20;

        bool hasMoreItems;
        ICommand refreshStateCommand;

        ObservableCollection<DeviceListRowModel> _xRecordSet = new ObservableCollection<DeviceListRowModel>();
        RealTimeObject _StateObject;
        string _Keywwords = string.Empty;

        /// <summary>
        /// Copied from the server's xTotalPages after each successful load. A value of 0 means no
        /// matching rows and stops further scroll loading.
        /// </summary>
        int _PageCount = 0;

        /// <summary>
        /// Copied from the page index the server reports, not the index that was requested.
        /// </summary>
        int _LastPageIndex = 1;

        #region 属性

        /// <summary>
        /// 搜索命令
        /// </summary>
        public ICommand SearchCommand => searchCommand ?? (searchCommand = new Command(async () => await ExecuteSearchCommand()));

        /// <summary>
        /// 状态刷新命令
        /// </summary>
        public ICommand RefreshStateCommand => refreshStateCommand ?? (refreshStateCommand = new Command<string>(async (parameter) => await ExecuteRefreshStateCommand(parameter)));

        /// <summary>
        /// 是否还有更多条目
        /// </summary>
        public bool HasMoreItems
        {
            get => this.hasMoreItems;
            set
            {
                this.hasMoreItems = value;
                this.OnPropertyChanged("HasMoreItems");
            }
        }

        public ObservableCollection<DeviceListRowModel> xRecordSet
        {
            get => _xRecordSet;
            private set
            {
                _xRecordSet = value;
                OnPropertyChanged("xRecordSet");
            }
        }

        public RealTimeObject StateObject
        {
            get => _StateObject;
            private set
            {
                _StateObject = value;
                OnPropertyChanged("StateObject");
            }
        }

        public ListFilterModel xFilter { get; set; }

        public int LastPageIndex
        {
            get => _LastPageIndex;
            set
            {
                _LastPageIndex = value;
                OnPropertyChanged("LastPageIndex");
            }
        }
        public int PageCount
        {
            get => _PageCount;
            set
            {
                _PageCount = value;
                OnPropertyChanged("PageCount");
            }
        }

        public string Keywwords
        {
            get => _Keywwords;
            set
            {
                if (_Keywwords.Equals(value, StringComparison.Ordinal))
                {
                    return;
                }

                _Keywwords = value ?? string.Empty;
                OnPropertyChanged("Keywwords");
            }
        }

        #endregion


        async Task ExecuteSearchCommand()
        {
            // Search keeps the current keyword but removes any state filter, and its selected
            // flag, before loading page 1.
            QueryItems.Clear();
            // setDefault reads LastParameter to decide which flag to clear, so it must run before
            // LastParameter is emptied on the next line.
            setDefault();
            LastParameter = "";
            await GetDeviceList(1);
        }

        /// <summary>
        /// The flags do not raise notifications themselves. Every write to them in this class is
        /// followed by an explicit OnPropertyChanged call with the matching name.
        /// </summary>
        public bool IsSelected3 { get; set; }
        public bool IsSelected2 { get; set; }
        public bool IsSelected1 { get; set; }
        public bool IsSelected0 { get; set; }

        /// <summary>
        /// Passed by reference as xQueryItems in every request. An empty list means no state
        /// filter, and the toggle logic keeps at most one "state" item in it.
        /// </summary>
        List<ListQueryItemModel> QueryItems = new List<ListQueryItemModel>();
        /// <summary>
        /// Holds the state code of the active filter, or "" when none is active.
        /// </summary>
        string LastParameter = "";
        /// <summary>
        /// Clears only the flag that matches LastParameter. Any other value, including "", changes
        /// nothing.
        /// </summary>
        private void setDefault()
        {
            switch (LastParameter)
            {
                case "3":
                    IsSelected3 = false;
                    OnPropertyChanged("IsSelected3");
                    break;
                case "2":
                    IsSelected2 = false;
                    OnPropertyChanged("IsSelected2");
                    break;
                case "1":
                    IsSelected1 = false;
                    OnPropertyChanged("IsSelected1");
                    break;
                case "0":
                    IsSelected0 = false;
                    OnPropertyChanged("IsSelected0");
                    break;
            }
        }
        /// <summary>
        /// Works as a single-choice toggle. From no filter, passing "2" flips IsSelected2 to true,
        /// sets LastParameter to "2" and filters on state 2. Passing "1" next sets IsSelected1,
        /// clears IsSelected2 through setDefault, and moves the filter to state 1. Passing "1"
        /// again flips IsSelected1 back to false, and the equal branch removes the filter.
        /// </summary>
        async Task ExecuteRefreshStateCommand(string strState)
        {
            switch (strState)
            {
                case "3":
                    IsSelected3 = !IsSelected3;
                    OnPropertyChanged("IsSelected3");
                    break;
                case "2":
                    IsSelected2 = !IsSelected2;
                    OnPropertyChanged("IsSelected2");
                    break;
                case "1":
                    IsSelected1 = !IsSelected1;
                    OnPropertyChanged("IsSelected1");
                    break;
                case "0":
                    IsSelected0 = !IsSelected0;
                    OnPropertyChanged("IsSelected0");
                    break;
            }
            // The flag flip above runs before this comparison, so on a repeated tap the flag is
            // already false when the filter is removed.
            if (!String.Equals(LastParameter, strState))
            {
                setDefault();
                LastParameter = strState;
                QueryItems = new List<ListQueryItemModel>() { new ListQueryItemModel() { xQueryType = "state", xQueryValue = strState } };
            }
            else
            {
                LastParameter = "";
                QueryItems.Clear();
            }
            // Clearing the keyword means a state filter chosen here is never combined with an
            // earlier search text.
            Keywwords = "";
            await GetDeviceList(1);
        }

        async Task LoadMoreItems()
        {

            // No further page exists, or no load has succeeded yet. Returning here also avoids
            // reading xFilter before it is set.
            if (!this.HasMoreItems)
            {
                return;
            }

            // GetDeviceList catches its own errors, so the flag is reset on the line after the
            // await even when the request fails.
            this.IsLoadingIncrementally = true;

            // The next page after the one on the filter the server returned is requested; the
            // filter itself is left as it is, so after a failed load the next scroll asks for the
            // same page again. On a successful response xFilter is replaced by the new server filter.
            var pageinfo = xFilter.xPageInfo;
            var nextPageIndex = pageinfo.xPageIndex + 1;

            await GetDeviceList(nextPageIndex);
            this.IsLoadingIncrementally = false;
        }


        #region 初始化数据
        /// <summary>
        /// Posts an empty JSON object to the realtime-state endpoint and deserializes the whole
        /// response body into StateObject. Any failure, including the server's own error texts, is
        /// shown in an alert rather than thrown to the caller.
        /// </summary>
        public async Task GetStat()
        {
            try
            {
                HttpHelper http = new HttpHelper();
                HttpResult hr = await http.PostObjectWithProxy("MonitorTreeView/LoadTreeNodeRealtimeState", "{}", NiAppBase.CurrentUser);
                if (hr.IsSuccessStatusCode)
                {
                    hr.Result = hr.Result ?? String.Empty;
                    JObject resultObject = (JObject)JsonConvert.DeserializeObject(hr.Result);
                    // When CheckStringIsNone does not accept the field, its text becomes the
                    // exception message, which the catch below shows. AlarmMessage is checked only
                    // after ErrorMessage passes.
                    if (!(resultObject["ErrorMessage"] ?? String.Empty).CheckStringIsNone())
                    {
                        throw new Exception($"{resultObject["ErrorMessage"]}");
                    }

                    if (!(resultObject["AlarmMessage"] ?? String.Empty).CheckStringIsNone())
                    {
                        throw new Exception($"{resultObject["AlarmMessage"]}");
                    }
                    StateObject = JsonConvert.DeserializeObject<RealTimeObject>(hr.Result);
                    return;
                }
                else if (hr.Exception != null)
                {
                    throw hr.Exception;
                }
                else if (hr.ErrorMsg.Length > 0)
                {
                    throw new Exception("连接服务器出错;(" + hr.ErrorMsg + ")");
                }
                else
                {
                    throw new Exception("连接服务器出错");
                }
            }
            catch (Exception ex)
            {
                await page.DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
            }
        }
        /// <summary>
        /// Builds the request from the current keyword, the given page index, PageSize, QueryItems
        /// and a fixed sort item. On success it replaces xFilter with the server's filter, updates
        /// the paging properties and adds the returned rows to the list. On failure it shows an
        /// alert and leaves every property unchanged.
        /// </summary>
        public async Task GetDeviceList(int pageIndex)
        {
            try
            {
                HttpHelper http = new HttpHelper();
                ListFilterModel filter = new ListFilterModel()
                {
                    xKeywords = Keywwords,
                    xPageInfo = new ListPageInfo()
                    {
                        xPageIndex = pageIndex,
                        xPageSize = PageSize
                    },
                    xQueryItems = QueryItems,
                    xSortItems = new List<ListSortModel>()
                    {
                        new ListSortModel()
                        {
                            // The sort item is sent as written and requests ascending order, with
                            // xSortText labelling it IP.
                            xIsDesc =false,
                            xIsEnable=true,
                            xSortExpress ="@xConvert@(D_IPLong, SIGNED)",
                            xSortField =null,
                            xSortText ="IP"
                        }
                    }
                };
                HttpResult hr = await http.PostObjectWithProxy("MonitorDeviceList/LoadDeviceList", JsonConvert.SerializeObject(filter), NiAppBase.CurrentUser);
                if (hr.IsSuccessStatusCode)
                {
                    // A null body is replaced by NiAppBase's default no-result message before
                    // parsing.
                    hr.Result = hr.Result ?? NiAppBase.Default_Http_NoResult_Message;
                    JObject resultObject = (JObject)JsonConvert.DeserializeObject(hr.Result);
                    if (!(resultObject["ErrorMessage"] ?? String.Empty).CheckStringIsNone())
                    {
                        throw new Exception($"{resultObject["ErrorMessage"]}");
                    }

                    if (!(resultObject["AlarmMessage"] ?? String.Empty).CheckStringIsNone())
                    {
                        throw new Exception($"{resultObject["AlarmMessage"]}");
                    }
                    var queryObject = JsonConvert.DeserializeObject<ListQueryModel<DeviceListRowModel>>(hr.Result);

                    // The server's filter replaces the local one, and its page index is what
                    // LoadMoreItems adds 1 to on the next scroll.
                    xFilter = queryObject.xFilter;

                    LastPageIndex = xFilter.xPageInfo.xPageIndex;
                    PageCount = xFilter.xPageInfo.xTotalPages;

                    // Refresh, search and state toggles all request page 1, so they replace the
                    // list instead of extending it. Later pages append. The Count check skips a
                    // Clear on a list that is already empty.
                    if (xFilter.xPageInfo.xPageIndex == 1 && xRecordSet.Count > 0)
                    {
                        xRecordSet.Clear();
                    }
                    // Adds through the backing field, which is the same collection object the
                    // binding holds, so each Add raises a collection change without a property
                    // change.
                    queryObject.xRecordSet.ForEach(o => { _xRecordSet.Add(o); });
                    // Uses the server's totals. With xTotalPages 3, pages 1 and 2 leave
                    // HasMoreItems true and page 3 sets it false. With 0 pages it is false at
                    // once.
                    if (PageCount == 0 || xFilter.xPageInfo.xPageIndex == xFilter.xPageInfo.xTotalPages)
                    {
                        HasMoreItems = false;
                    }
                    else
                    {
                        HasMoreItems = true;
                    }
                    return;

                }
                else if (hr.Exception != null)
                {
                    throw hr.Exception;
                }
                else if (hr.ErrorMsg.Length > 0)
                {
                    throw new Exception("连接服务器出错;(" + hr.ErrorMsg + ")");
                }
                else
                {
                    throw new Exception("连接服务器出错");
                }
            }
            catch (Exception ex)
            {
                await page.DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
            }
        }
        #endregion

    }

    /// <summary>
    /// Shape of one device row, filled by Json.NET from the xRecordSet array of the list response.
    /// Only the two IsShow properties compute anything.
    /// </summary>
    public class DeviceListRowModel
    {
        public string xGuid { get; set; }
        /// <summary>
        /// 设备名称
        /// </summary>

        public string xHostName { get; set; }


        public string xBusinessName { get; set; }

        /// <summary>
        /// 主机IP
        /// </summary>
        public string xControlAddress { get; set; }

        /// <summary>
        /// 设备类别
        /// </summary>
        public int xCatalog { get; set; }


        public string IconUrl { get; set; }

        public bool xCanManager { get; set; }


        public bool xCanMonitor { get; set; }


        /// <summary>
        /// 可用性状态
        /// </summary>
        public int xAvaState { get; set; }


        /// <summary>
        /// 能力状态
        /// </summary>
        public int xCapState { get; set; }


        /// <summary>
        /// 可用性状态 5：已确认 4：已严重 3：已重要 2：未次要 1：警告性 
        ///  0：提示性
        /// </summary>
        public int xAvaF { get; set; }

        /// <summary>
        /// 能力状态 5：已确认 4：已严重 3：已重要 2：未次要 1：警告性 
        ///  0：提示性
        /// </summary>
        public int xCapF { get; set; }

        /// <summary>
        /// 处理器状态
        /// </summary>
        public int xCpuState { get; set; }

        /// <summary>
        /// 处理器使用率
        /// </summary>
        public string xCpuUnilization { get; set; }

        /// <summary>
        /// Returns false for null or blank text. Otherwise a failed TryParse leaves result at 0, so
        /// "35" and "35.5" both return true, and only a negative integer such as "-1" returns
        /// false.
        /// </summary>
        public bool IsShowCpuUnilization
        {
            get
            {
                if (String.IsNullOrWhiteSpace(xCpuUnilization))
                {
                    return false;
                }
                int result = 0;
                Int32.TryParse(xCpuUnilization, out result);
                return result >= 0 ? true : false;
            }
        }

        /// <summary>
        /// 内存状态
        /// </summary>
        public int xMemState { get; set; }

        /// <summary>
        /// 内存使用率
        /// </summary>
        public string xMemUnilization { get; set; }

        /// <summary>
        /// Same rule as IsShowCpuUnilization, applied to the memory text. "-1" gives false, and any
        /// non-negative or non-integer text gives true.
        /// </summary>
        public bool IsShowMemUnilization
        {
            get
            {
                if (String.IsNullOrWhiteSpace(xMemUnilization))
                {
                    return false;
                }
                int result = 0;
                Int32.TryParse(xMemUnilization, out result);
                return result >= 0 ? true : false;
            }
        }
        public string xRunTime { get; set; }

        /// <summary>
        /// 告警主机数量
        /// </summary>
        public int xCIMCount { get; set; }

        public string xAvaLastTime { get; set; }
        public string xCapLastTime { get; set; }

        /// <summary>
        /// 可用性数据是否过期
        /// </summary>
        public bool xIsAvaTimeOut { get; set; }


        /// <summary>
        /// 能力性数据是否过期
        /// </summary>
        public bool xIsCapTimeOut { get; set; }


        /// <summary>
        /// 可用性数据过期时间
        /// </summary>
        public string xAvaTimeOutMinute { get; set; }


        /// <summary>
        /// 能力性数据过期时间
        /// </summary>
        public string xCapTimeOutMinute { get; set; }

        /// <summary>
        /// 监视服务器IP
        /// </summary>
        public string xMonitorServerIP { get; set; }

        /// <summary>
        /// 权限R用户组
        /// </summary>
        public string xRightR { get; set; }
        /// <summary>
        /// 权限W用户组
        /// </summary>
        public string xRightW { get; set; }
        /// <summary>
        /// 是否拥有W权限
        /// </summary>
        public bool hasRightW { get; set; }

        public int xFunction { get; set; }//设备类别*设备功能 = 计算值


        public int xManufacturer { get; set; }
        public int xProductSeries { get; set; }
        public bool xIsStop { get; set; }

        /// <summary>
        /// 显示CPU使用率、内存使用率
        /// </summary>
        public bool xShowCPUAndMemUnil { get; set; }
    }

    /// <summary>
    /// Loads one item from MonitorTreeView/GetOne, with ItCompId inserted into the query string as
    /// it is. On success it stores the deserialized ITComponent in xDeviceInfo and then raises
    /// OnViewOneDataReadComplated. Unlike the list view model, every failure is rethrown, so
    /// callers must handle it.
    /// </summary>
    public class DeviceOneNonterminalViewModel : ViewModeBase
    {
        /// <summary>
        /// Raised only after xDeviceInfo has been set from a successful response, with this view
        /// model as sender and null event args.
        /// </summary>
        public event EventHandler OnViewOneDataReadComplated;
        public DeviceOneNonterminalViewModel(Page page) : base(page)
        {

        }

        string _ItCompId = string.Empty;
        public string ItCompId
        {
            get => _ItCompId;
            set
            {
                _ItCompId = value;
                OnPropertyChanged("ItCompId");
            }
        }

        ViewModel.ModelDefine.ITComponent _xDeviceInfo;
        public ViewModel.ModelDefine.ITComponent xDeviceInfo
        {
            get => this._xDeviceInfo;
            set
            {
                _xDeviceInfo = value;
                OnPropertyChanged("xDeviceInfo");
            }
        }

        /// <summary>
        /// The ErrorMessage and AlarmMessage texts, transport exceptions and connection messages
        /// all reach the caller through the rethrow in the catch.
        /// </summary>
        public async Task GetDeviceOne()
        {
            try
            {
                HttpHelper http = new HttpHelper();
                HttpResult hr = await http.GetObjectWithProxy($"MonitorTreeView/GetOne?id={ItCompId}", NiAppBase.CurrentUser);
                if (hr.IsSuccessStatusCode)
                {
                    hr.Result = hr.Result ?? NiAppBase.Default_Http_NoResult_Message;
                    JObject resultObject = (JObject)JsonConvert.DeserializeObject(hr.Result);
                    if (!(resultObject["ErrorMessage"] ?? String.Empty).CheckStringIsNone())
                    {
                        throw new Exception($"{resultObject["ErrorMessage"]}");
                    }

                    if (!(resultObject["AlarmMessage"] ?? String.Empty).CheckStringIsNone())
                    {
                        throw new Exception($"{resultObject["AlarmMessage"]}");
                    }
                    xDeviceInfo = JsonConvert.DeserializeObject<ViewModel.ModelDefine.ITComponent>(hr.Result);
                    OnViewOneDataReadComplated?.Invoke(this, null);
                    return;
                }
                else if (hr.Exception != null)
                {
                    throw hr.Exception;
                }
                else if (hr.ErrorMsg.Length > 0)
                {
                    throw new Exception("连接服务器出错;(" + hr.ErrorMsg + ")");
                }
                else
                {
                    throw new Exception("连接服务器出错");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
    /// <summary>
    /// Fetches today's report for xConfigItemId into CIReport. ChangeCommand then switches
    /// xListSource between the report's two chart lists and moves the highlight between two bottom
    /// buttons. GetReport must succeed before ChangeCommand is used, because ExecuteChangeCommand
    /// reads CIReport's lists.
    /// </summary>
    public class DeviceOneReportViewModel : ViewModeBase
    {
        ICommand changeCommand;
        /// <summary>
        /// The initial colours below match index 0: the first button uses the highlight colour and
        /// the second uses the other colour.
        /// </summary>
        int _xBottomBtnSelectedIndex = 0;
        string _xConfigItemId = string.Empty;
        Color _xBottomBtnColor01 = Color.FromHex("#3cba2c");
        Color _xBottomBtnColor02 = Color.FromHex("#777777");
        ObservableCollection<ViewModel.ModelDefine.CIChartItem> _xListSource = new ObservableCollection<ViewModel.ModelDefine.CIChartItem>();




        public DeviceOneReportViewModel(Page page) : base(page)
        {

        }

        #region 属性
        /// <summary>
        /// The command is built on first read and cached, so bindings share one instance.
        /// </summary>
        public ICommand ChangeCommand => changeCommand ?? (changeCommand = new Command<string>(async (parameter) => await ExecuteChangeCommand(parameter)));

        public string xConfigItemId
        {
            get => _xConfigItemId;
            set
            {
                _xConfigItemId = value;
                OnPropertyChanged("xConfigItemId");
            }
        }

        public Color xBottomBtnColor01
        {
            get => _xBottomBtnColor01;
            set
            {
                _xBottomBtnColor01 = value;
                OnPropertyChanged("xBottomBtnColor01");
            }
        }
        public Color xBottomBtnColor02
        {
            get => _xBottomBtnColor02;
            set
            {
                _xBottomBtnColor02 = value;
                OnPropertyChanged("xBottomBtnColor02");
            }
        }

        /// <summary>
        /// Index 0 highlights the first button and 1 highlights the second. Any other value is
        /// stored, but both colours stay unchanged. The index notification is raised after the
        /// colour notifications.
        /// </summary>
        public int xBottomBtnSelectedIndex
        {
            get => _xBottomBtnSelectedIndex;
            set
            {
                _xBottomBtnSelectedIndex = value;
                if (_xBottomBtnSelectedIndex == 0)
                {
                    xBottomBtnColor01 = Color.FromHex("#3cba2c");
                    xBottomBtnColor02 = Color.FromHex("#777777");
                }
                else if (_xBottomBtnSelectedIndex == 1)
                {
                    xBottomBtnColor01 = Color.FromHex("#777777");
                    xBottomBtnColor02 = Color.FromHex("#3cba2c");
                }
                OnPropertyChanged("xBottomBtnSelectedIndex");
            }
        }

        public ObservableCollection<ViewModel.ModelDefine.CIChartItem> xListSource
        {
            get => _xListSource;
            set
            {
                _xListSource = value;
                OnPropertyChanged("xListSource");
            }
        }


        ViewModel.ModelDefine.CIReportObject _CIReport;
        public ViewModel.ModelDefine.CIReportObject CIReport
        {
            get => _CIReport;
            set
            {
                _CIReport = value;
                OnPropertyChanged("CIReport");
            }
        }

        #endregion

        /// <summary>
        /// Clears the current collection first, so any code value other than "0" or "1" leaves the
        /// list empty. "0" shows AvaChartItemList and "1" shows CapChartItemList.
        /// </summary>
        async Task ExecuteChangeCommand(string strState)
        {
            xListSource.Clear();
            if (strState == "0")
            {
                xBottomBtnSelectedIndex = 0;
                // A new collection copies the report's list, and the setter notifies so the
                // binding switches to the new object.
                xListSource = new ObservableCollection<ModelDefine.CIChartItem>(CIReport.AvaChartItemList);
            }
            else if (strState == "1")
            {
                xBottomBtnSelectedIndex = 1;
                xListSource = new ObservableCollection<ModelDefine.CIChartItem>(CIReport.CapChartItemList);
            }
        }


        /// <summary>
        /// Posts a request covering the current local day, from "yyyy-MM-dd 00:00:00" to
        /// "yyyy-MM-dd 23:59:59", with fixed size strings of 270 by 320 and the item id as xGuid.
        /// Errors are rethrown to the caller.
        /// </summary>
        public async Task GetReport()
        {
            try
            {
                HttpHelper http = new HttpHelper();
                // Now is read once so both ends of the time window fall on the same calendar day.
                DateTime now = DateTime.Now;

                ViewModel.ModelDefine.CIObject postobj = new ViewModel.ModelDefine.CIObject
                {
                    xBeginTime = now.ToString("yyyy-MM-dd 00:00:00"),
                    xCode = "",
                    xDateType = "yyyy-MM-dd HH:mm",
                    xEndTime = now.ToString("yyyy-MM-dd 23:59:59"),
                    xGuid = _xConfigItemId,
                    xHeigth = "270",
                    xWidth = "320",
                };


                HttpResult hr = await http.PostObjectWithProxy("CIReport/GetCIReportOne", JsonConvert.SerializeObject(postobj), NiAppBase.CurrentUser);
                if (hr.IsSuccessStatusCode)
                {
                    hr.Result = hr.Result ?? NiAppBase.Default_Http_NoResult_Message;
                    JObject resultObject = (JObject)JsonConvert.DeserializeObject(hr.Result);
                    if (!(resultObject["ErrorMessage"] ?? String.Empty).CheckStringIsNone())
                    {
                        throw new Exception($"{resultObject["ErrorMessage"]}");
                    }

                    if (!(resultObject["AlarmMessage"] ?? String.Empty).CheckStringIsNone())
                    {
                        throw new Exception($"{resultObject["AlarmMessage"]}");
                    }
                    CIReport = JsonConvert.DeserializeObject<ViewModel.ModelDefine.CIReportObject>(hr.Result);

                    // Replacing missing lists with empty ones keeps ExecuteChangeCommand working,
                    // because the ObservableCollection constructor rejects a null source.
                    CIReport.AvaChartItemList = CIReport.AvaChartItemList ?? new List<ModelDefine.CIChartItem>();
                    CIReport.CapChartItemList = CIReport.CapChartItemList ?? new List<ModelDefine.CIChartItem>();
                    return;
                }
                else if (hr.Exception != null)
                {
                    throw hr.Exception;
                }
                else if (hr.ErrorMsg.Length > 0)
                {
                    throw new Exception("连接服务器出错;(" + hr.ErrorMsg + ")");
                }
                else
                {
                    throw new Exception("连接服务器出错");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }

    /// <summary>
    /// Loads one item by xDeviceId from the same GetOne endpoint as DeviceOneNonterminalViewModel.
    /// Failures are shown as alerts instead of being thrown, and it raises OnRefreshComplated after
    /// a pull-to-refresh rather than after each load.
    /// </summary>
    public class DeviceOneViewModel : ViewModeBase
    {
        public event EventHandler OnRefreshComplated;
        bool isRefreshing = false;
        public DeviceOneViewModel(Page page) : base(page)
        {

        }

        /// <summary>
        /// Each read builds a new Command. GetDeviceOne reports its own errors and returns, so
        /// OnRefreshComplated also fires after a failed load, while xDeviceInfo still holds its
        /// previous value.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        this.IsRefreshing = true;

                        await GetDeviceOne();

                        this.IsRefreshing = false;
                        OnRefreshComplated?.Invoke(this, new EventArgs());
                    }
                    catch (Exception ex)
                    {
                        await page.DisplayAlert(DialogTitle.异常.ToString(), ex.Message, DialogButtonText.确定.ToString());
                    }
                });
            }
        }

        public bool IsRefreshing
        {
            get => this.isRefreshing;
            set
            {
                this.isRefreshing = value;
                this.OnPropertyChanged("IsRefreshing");
            }
        }

        string _xDeviceId = string.Empty;
        public string xDeviceId
        {
            get => _xDeviceId;
            set
            {
                _xDeviceId = value;
                OnPropertyChanged("xDeviceId");
            }
        }

        ViewModel.ModelDefine.ITComponent _xDeviceInfo;
        public ViewModel.ModelDefine.ITComponent xDeviceInfo
        {
            get => this._xDeviceInfo;
            set
            {
                _xDeviceInfo = value;
                OnPropertyChanged("xDeviceInfo");
            }
        }

        /// <summary>
        /// Uses the same response checks as the other loads, but catches all exceptions and shows
        /// them in an alert, so callers cannot tell a failed load from a successful one by
        /// exceptions.
        /// </summary>
        public async Task GetDeviceOne()
        {
            try
            {
                HttpHelper http = new HttpHelper();
                HttpResult hr = await http.GetObjectWithProxy($"MonitorTreeView/GetOne?id={xDeviceId}", NiAppBase.CurrentUser);
                if (hr.IsSuccessStatusCode)
                {
                    hr.Result = hr.Result ?? NiAppBase.Default_Http_NoResult_Message;
                    JObject resultObject = (JObject)JsonConvert.DeserializeObject(hr.Result);
                    if (!(resultObject["ErrorMessage"] ?? String.Empty).CheckStringIsNone())
                    {
                        throw new Exception($"{resultObject["ErrorMessage"]}");
                    }

                    if (!(resultObject["AlarmMessage"] ?? String.Empty).CheckStringIsNone())
                    {
                        throw new Exception($"{resultObject["AlarmMessage"]}");
                    }
                    xDeviceInfo = JsonConvert.DeserializeObject<ViewModel.ModelDefine.ITComponent>(hr.Result);
                    return;
                }
                else if (hr.Exception != null)
                {
                    throw hr.Exception;
                }
                else if (hr.ErrorMsg.Length > 0)
                {
                    throw new Exception("连接服务器出错;(" + hr.ErrorMsg + ")");
                }
                else
                {
                    throw new Exception("连接服务器出错");
                }
            }
            catch (Exception ex)
            {
                await page.DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
            }
        }
    }
}
