/*
 * Holds the bindable state of the main page: home statistics and bill counts fetched from the
 * server, the user's display strings, a busy flag, and the result of an app version check. The
 * commands do little themselves. RefreshCommand raises OnRefresh, CheckVerCloseCommand raises
 * OnCheckVersionPanelClosed, and CheckAppVersion raises OnCheckVersionCompleted, leaving the page
 * to react. GetWeixinHomeInfo reads one JSON object and maps its fields into AppHomeInfo and
 * xBillInfo. _IsCheckVersionPanelClosed is shared by the close command and CheckAppVersion, so
 * once the panel is closed, later checks do nothing.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using IxsaVik.DependencyServiceModel;

using Newtonsoft.Json;
using System.Threading.Tasks;
using IxsaVik.ViewModel.ModelDefine;
using IxsaVik.Entity;
using IxsaVik.Core;
using IxsaVik.Model;

namespace IxsaVik.ViewModel
{
    public class MainPageViewModel : ViewModeBase
    {

        #region 属性
        IxsaVik.Model.AdminHeaderModel _xBillInfo;

        /// <summary>
        /// Raises a change on every set, even when the same instance is assigned again.
        /// GetWeixinHomeInfo assigns a new instance each time.
        /// </summary>
        public IxsaVik.Model.AdminHeaderModel xBillInfo
        {
            set
            {
                _xBillInfo = value;
                OnPropertyChanged(nameof(xBillInfo));
            }
            get
            {
                return _xBillInfo;
            }


        }



        IxsaVik.Model.AppHomeInfo _AppHomeInfo;
        /// <summary>
        /// 主界面相关数据;
        /// </summary>
        public IxsaVik.Model.AppHomeInfo AppHomeInfo
        {
            set
            {
                _AppHomeInfo = value;
                OnPropertyChanged(nameof(AppHomeInfo));
            }
            get
            {
                return _AppHomeInfo;
            }
        }




        bool isBusy;

        /// <summary>
        ///  刷新注释;
        /// </summary>
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                // Notifies only on a real change. ExecuteRefreshCommand reads this flag, but
                // nothing in this class sets it, so it is controlled from outside the class.
                if (isBusy == value)
                    return;
                isBusy = value;

                OnPropertyChanged(nameof(IsBusy));
            }
        }



        //刷新命令;
        ICommand refreshCommand;
        /// <summary>
        /// 刷新注释;
        /// </summary>
        /// <value>The refresh command.</value>
        public ICommand RefreshCommand
        {
            get
            {
                // Built on first read and cached, so every binding gets the same Command instance.
                return refreshCommand ?? (refreshCommand = new Command(async () =>
                {
                    await ExecuteRefreshCommand();
                }));
            }
        }



        //搜索命令;
        ICommand searchbarCommand;
        /// <summary>
        /// 搜索命令;
        /// </summary>
        /// <value>The search bar command.</value>
        public ICommand SearchBarCommand
        {
            get
            {
                return searchbarCommand ?? (searchbarCommand = new Command(async () =>
                {
                    await ExecuteSearchBarCommand();
                }));
            }
        }


        /// <summary>
        /// 搜索命令;
        /// </summary>
        /// <returns>The search bar command.</returns>
        async Task ExecuteSearchBarCommand()
        {
            // Pushes a new CustomScanPage onto the navigation stack of page.
            await page.Navigation.PushAsync(new CustomScanPage());

        }



        /// <summary>
        /// 刷新命令;
        /// </summary>
        /// <returns>The refresh command.</returns>
        async Task ExecuteRefreshCommand()
        {
            // While IsBusy is true, a refresh request is dropped rather than queued, so repeated
            // pulls during a load raise no extra OnRefresh.
            if (IsBusy)
            {
                return;
            }

            //开始刷新;
            OnRefresh?.Invoke(this, new EventArgs());
        }


        /// <summary>
        /// 定义刷新事件;
        /// </summary>
        public event EventHandler OnRefresh;


        #endregion




        #region 用户相关逻辑


        string _username = string.Empty;
        public string UserName
        {
            set
            {
                // Equals(null) is false, so setting null when the name is already empty still
                // stores an empty string and raises a change. Any equal non-null string returns
                // early.
                if (_username.Equals(value, StringComparison.Ordinal))
                { return; }

                _username = value ?? string.Empty;
                OnPropertyChanged(nameof(UserName));
            }
            get { return _username; }
        }



        string _roleString = string.Empty;
        /// <summary>
        /// 当前角色字符串;
        /// </summary>
        public string RoleString
        {
            set
            {
                if (_roleString.Equals(value, StringComparison.Ordinal))
                { return; }

                _roleString = value ?? string.Empty;
                OnPropertyChanged(nameof(RoleString));
            }
            get { return _roleString; }
        }


        string _userImgSource = string.Empty;
        /// <summary>
        /// 用户头像;
        /// </summary>
        public string UserImgSource
        {
            set
            {
                if (_userImgSource.Equals(value, StringComparison.Ordinal))
                { return; }

                _userImgSource = value ?? string.Empty;
                OnPropertyChanged(nameof(UserImgSource));
            }
            get { return _userImgSource; }
        }



        /// <summary>
        /// Can be set only from inside this assembly, and raises no change notification, so a
        /// binding keeps the value it first read.
        /// </summary>
        public string FullName { internal set; get; }




        #endregion





        #region 更新提示窗口相关;

        /// <summary>
        /// 版本对比完成事件;
        /// </summary>
        public event EventHandler<CheckVersionEventArgs> OnCheckVersionCompleted;

        /// <summary>
        /// 检查更新窗口关闭事件;
        /// </summary>
        public event EventHandler OnCheckVersionPanelClosed;

        /// <summary>
        /// 更新结果;
        /// </summary>
        AppCheckResultModel _AppCheckResult = new AppCheckResultModel();
        /// <summary>
        /// Starts as an empty AppCheckResultModel and is replaced by CheckAppVersion. The setter
        /// raises a change on every assignment.
        /// </summary>
        public AppCheckResultModel AppCheckResult
        {
            set
            {
                _AppCheckResult = value;
                OnPropertyChanged(nameof(AppCheckResult));
            }
            get
            {
                return _AppCheckResult;
            }
        }



        ICommand checkVer_Close_Command;
        /// <summary>
        /// 检查更新窗口;
        /// </summary>
        public ICommand CheckVerCloseCommand
        {
            get
            {
                // The lambda awaits nothing. It marks the panel closed before raising the event,
                // and passes null event arguments, so handlers must not read them.
                return checkVer_Close_Command ?? (checkVer_Close_Command = new Command(async () =>
                {
                    //关闭窗口;
                    _IsCheckVersionPanelClosed = true;
                    //完成检查;
                    OnCheckVersionPanelClosed?.Invoke(this, null);
                }));
            }
        }


        bool _IsCheckVersionPanelClosed = false;


        /// <summary>
        /// 检查APP版本信息, 与服务器对比;
        /// </summary>
        public async void CheckAppVersion()
        {
            // Once CheckVerCloseCommand has run, this whole check is skipped for the life of this
            // view model.
            if (!_IsCheckVersionPanelClosed)
            {

                //开始检查;
                this.AppCheckResult = await new AppVersionHelper().Check();

                CheckVersionEventArgs arg = new CheckVersionEventArgs();
                arg.AppCheckResult = _AppCheckResult;

                //主版本不匹配, 强制更新;
                if (!_AppCheckResult.IsOk)
                {
                    // IsNeedUpdata is true only when the check is not ok, LastVersion.IsOk holds,
                    // and ResultType is Ni主版号低, Ni次版号低 or App版号低. For example, a check that is not
                    // ok and has a LastVersion that is not ok gives false, whatever its
                    // ResultType.
                    if (_AppCheckResult.LastVersion.IsOk)
                    {
                        if ((_AppCheckResult.ResultType == AppCheckResultMessageType.Ni主版号低)
                      || AppCheckResult.ResultType == AppCheckResultMessageType.Ni次版号低
                      || AppCheckResult.ResultType == AppCheckResultMessageType.App版号低
                     )
                        {
                            arg.IsNeedUpdata = true;
                        }
                        else
                        {
                            arg.IsNeedUpdata = false;
                        }
                    }
                    else
                    {
                        arg.IsNeedUpdata = false;
                    }

                }
                else
                {
                    arg.IsNeedUpdata = false;
                }


                //版本对比完成;
                OnCheckVersionCompleted?.Invoke(this, arg);

            }

        }



        #endregion




        #region 内部界面振兴信息修改



        /// <summary>
        /// Does its own reply checks. The parsed reply is cast to JObject, so a non-object reply
        /// throws. Each member read below must be present, or reading it throws.
        /// </summary>
        public async Task GetWeixinHomeInfo()
        {

            try
            {
                HttpHelper http = new HttpHelper();
                string url = @"WeixinHome/GetWeixinHomeInfo";

                HttpResult re = await http.GetObjectWithProxy(url, NiAppBase.CurrentUser);



                if (re.IsSuccessStatusCode)
                {
                    re.Result = re.Result ?? NiAppBase.Default_Http_NoResult_Message;

                    var obj = (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(re.Result);


                    if (!(obj["ErrorMessage"] ?? string.Empty).CheckStringIsNone())
                    {
                        throw new Exception(obj["ErrorMessage"].ToString());
                    }
                    if (!(obj["AlarmMessage"] ?? string.Empty).CheckStringIsNone())
                    {
                        throw new Exception(obj["AlarmMessage"].ToString());
                    }

                    // xCountEvent comes from xBillInfo.CountEvent, not from a top-level member.
                    // Percentages are parsed as decimal, counts as int.
                    this.AppHomeInfo = new AppHomeInfo()
                    {
                        xDeviceTotalCount = Convert.ToInt32(obj["xDeviceTotalCount"].ToString()),
                        xDeviceCanMonitorCount = Convert.ToInt32(obj["xDeviceCanMonitorCount"].ToString()),
                        xDeviceCanMonitorPrecent = Convert.ToDecimal(obj["xDeviceCanMonitorPrecent"].ToString()),
                        xFileCount = Convert.ToInt32(obj["xFileCount"].ToString()),
                        xCountEvent = Convert.ToInt32(obj["xBillInfo"]["CountEvent"].ToString()),
                        xEventTotalCount = Convert.ToInt32(obj["xEventTotalCount"].ToString()),
                        xEventComplatePrecent = Convert.ToDecimal(obj["xEventComplatePrecent"].ToString()),
                        xEventComplateCount = Convert.ToInt32(obj["xEventComplateCount"].ToString()),
                    };



                    // All five counts come from the nested xBillInfo object of the reply.
                    this.xBillInfo = new AdminHeaderModel()
                    {
                        CountChange = Convert.ToInt32(Convert.ToInt32(obj["xBillInfo"]["CountChange"].ToString())),
                        CountIncident = Convert.ToInt32(Convert.ToInt32(obj["xBillInfo"]["CountIncident"].ToString())),
                        CountProblem = Convert.ToInt32(Convert.ToInt32(obj["xBillInfo"]["CountProblem"].ToString())),
                        CountRequirement = Convert.ToInt32(Convert.ToInt32(obj["xBillInfo"]["CountRequirement"].ToString())),
                        CountDefect = Convert.ToInt32(Convert.ToInt32(obj["xBillInfo"]["CountDefect"].ToString())),


                    };

                    // A negative event count is shown as zero, so -2 becomes 0. This runs after
                    // AppHomeInfo is assigned, so it changes the existing instance without going
                    // through the AppHomeInfo setter.
                    if(AppHomeInfo.xCountEvent < 0)
                    {
                        AppHomeInfo.xCountEvent = 0;
                    }

                }
                else
                {
                    #region 请求错误

                    // On failure, a transport exception is rethrown as it is. Otherwise the
                    // message includes ErrorMsg when that is not empty.
                    if (re.Exception != null)
                    {
                        throw re.Exception;
                    }

                    if (re.ErrorMsg.Length > 0)
                    {
                        throw new Exception("连接服务器出错;(" + re.ErrorMsg + ")");
                    }
                    else
                    {
                        throw new Exception("连接服务器出错");
                    }

                    #endregion
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }



        }





        #endregion


        /// <summary>
        /// Passes the page to ViewModeBase. Nothing else is set up here, so every property starts
        /// at its field default.
        /// </summary>
        public MainPageViewModel(Page _page) : base(_page)
        {

        }

    }
}
