/*
 * Drives the app's home page. The constructor builds the view model and bottom-menu taps through
 * BindButtomButtonEvent, then adds taps that open the device and event lists, then starts loading
 * home data under a loading overlay. LoadData asks the view model for home info and then runs
 * ExPushAvaible. ExPushAvaible opens a detail page for a pending push message and then clears that
 * message. OnAppearing starts a version check, and the view-model events that follow show or hide
 * a banner row. G_BindingObj is shared by every handler and must exist before any load runs.
 */
using System;
using System.Threading.Tasks;
using System.Web;
using IxsaVik.Entity;
using IxsaVik.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

using IxsaVik.Core;
using IxsaVik.CustomControls;
using Splat;

namespace IxsaVik
{
    /// <summary>
    /// 主页面构造
    /// </summary>
    public partial class MainPage : ContentPage
    {
        #region 字段
        /// <summary>
        /// 绑定在前台的对象
        /// </summary>
        private MainPageViewModel G_BindingObj;
        /// <summary>
        /// 主页面加载的任务对象
        /// </summary>
        private Task apiCallTask;

        /// <summary>
        /// 二维码扫描页面
        /// </summary>
        private ZXingScannerPage scanPage;
        #endregion


        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public MainPage()
        {
            // InitializeComponent must run first, because it creates the named elements
            // (stackForDevice, btmHome, xGridContainer and the rest) that the code below attaches
            // handlers to.
            InitializeComponent();

            #region 设置按钮事件
            //设备
            this.stackForDevice.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => { this.ToDeviceListPage(); })
            });
            // Each count cell gets its own recognizer, so a tap on a number opens the same list as
            // a tap on the section heading.
            this.stackForDeviceCount01.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => { this.ToDeviceListPage(); })
            });
            this.stackForDeviceCount02.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => { this.ToDeviceListPage(); })
            });
            this.stackForDeviceCount03.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => { this.ToDeviceListPage(); })
            });

            //监控
            this.stackForEventList.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => { this.ToEventListPage(); })
            });
            this.stackForEventCount01.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => { this.ToEventListPage(); })
            });
            this.stackForEventCount02.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => { this.ToEventListPage(); })
            });
            this.stackForEventCount03.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => { this.ToEventListPage(); })
            });
            this.stackForEventCount04.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => { this.ToEventListPage(); })
            });
            #endregion

            #region 初始化底部菜单按钮
            // Creates G_BindingObj and sets BindingContext. It must come before the load below,
            // because LoadData calls G_BindingObj and would throw while the field is still null.
            BindButtomButtonEvent();
            #endregion

            #region 加载数据
            // LoadData is awaited inside, so the loading overlay stays until the data arrives and
            // errors thrown after its first await reach the catch and its alert.
            async Task LoadWithAlert()
            {
                try
                {
                    App.ShowLoading(true, false);
                    //执行请求
                    this.apiCallTask = LoadData();
                    await this.apiCallTask;
                    App.ShowLoading(false, false);
                }
                catch (Exception ex)
                {
                    // Hide the overlay here too, so a failed load does not leave it on screen.
                    App.ShowLoading(false, false);
                    await DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
                }
            }
            // The load is started without await, so the constructor returns at once and loading
            // goes on in the background. Its errors are handled inside LoadWithAlert and are not
            // raised from the constructor.
            LoadWithAlert();
            #endregion
        }

        /// <summary>
        /// 文档搜索框, 回车事件处理
        /// </summary>
        /// <param name="sender">事件的发起者</param>
        /// <param name="e">事件参数</param>
        private void XdocSearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
            // The search bar's current text is passed to DocumentList's constructor as it stands,
            // including when it is empty.
            var page = new DocumentList(this.xdocSearchBar.Text);
            this.Navigation.PushAsync(page);
        }

        /// <summary>
        /// 跳转到设备列表页
        /// </summary>
        private void ToDeviceListPage()
        {
            this.Navigation.PushAsync(new DeviceListPage());
        }

        /// <summary>
        /// 跳转到监控列表页
        /// </summary>
        private void ToEventListPage()
        {
            this.Navigation.PushAsync(new EventListPage());
        }

        /// <summary>
        /// Runs on every change of the text, not only on submit. Each change pushes a new
        /// CustomScanPage and does no filtering.
        /// </summary>
        private async void SearchBar_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            await Navigation.PushAsync(new CustomScanPage());
        }

        private async void OnSearchBarButtonPressed(object sender, EventArgs args)
        {
            await Navigation.PushAsync(new CustomScanPage());
        }

        public async void OnBtnToWorkListPageClicked(object sender, EventArgs e)
        {
            // The sender must be a BadgeButton2, or the cast throws InvalidCastException. Its
            // ClickParameter, turned into a string, goes to WorkListPage's constructor.
            var workListPage = new WorkListPage(((BadgeButton2) sender).ClickParameter.ToString());
            await Navigation.PushAsync(workListPage);
        }

        /// <summary>
        /// 加载首页显示所需数据
        /// </summary>
        /// <returns>异步任务</returns>
        async Task LoadData()
        {
            try
            {
                // Home info is fetched first and push data handled second, so a page opened from a
                // notification lands on top of an already loaded home page.
                await this.G_BindingObj.GetWeixinHomeInfo();
                await ExPushAvaible();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 处理从极光推送过来的数据
        /// </summary>
        /// <returns>异步任务</returns>
        async Task ExPushAvaible()
        {
            //更新极光推送Id
            string result = await App.UpdateJiGuangRegId();
            // The registration result is written to xDebug and the label is then hidden, so the
            // value is kept on the page but never shown.
            this.xDebug.Text = result;
            this.xDebug.IsVisible = false;

            // The switch runs only when both the pushed id and the pushed type are set, that is,
            // when push data is waiting to be handled.
            if (ObjectExtender.CheckStringIsNone(App.PushingId) == false && ObjectExtender.CheckStringIsNone(App.PushingType) == false)
            {
                switch (App.PushingType)
                {
                    // An "event" push opens EventOnePage for that id.
                    case "event":
                        var page = new EventOnePage();
                        page.id = App.PushingId;
                        await Navigation.PushAsync(page);
                        break;
                    // The empty case labels fall through to "trouble", so all seven bill types
                    // open ViewOnePage with the pushed type and id. Any other type opens nothing.
                    case "incident":
                      
                    case "change":
                      
                    case "defect":
                        
                    case "requirement":
                        
                    case "problem":
                        
                    case "development":
                        
                    case "trouble":
                        {
                            var viewOnePage = new ViewOnePage();
                            viewOnePage.flowType = App.PushingType;
                            viewOnePage.billId = App.PushingId;
                            await Navigation.PushAsync(viewOnePage);
                            break;
                        }
                }

                // Cleared after the switch, even for an unknown type. Because of this, a later
                // LoadData from the home button or a refresh does not open the same page again.
                App.ClearPushAvaible();
            }
        }
        #endregion

        /// <summary>
        /// 页面显示之前的事件
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                // Any exception thrown by this call is swallowed so the page still appears. The
                // outcome reaches the page through the OnCheckVersionCompleted handler wired in
                // BindButtomButtonEvent.
                this.G_BindingObj.CheckAppVersion();

            }
            catch
            {
                //升级检查不做处理
            }

            // base.OnAppearing runs after the check whether the check threw or not.
            base.OnAppearing();
        }

        #region 菜单栏的定义与事件处理
        private void BindButtomButtonEvent()
        {
            // The profile fields are copied from NiAppBase.CurrentUser. The avatar source is a URL
            // built from the unit number and the user id.
            G_BindingObj = new MainPageViewModel(this)
            {
                RoleString = IxsaVik.Entity.NiAppBase.CurrentUser.xRoleString,
                UserName = IxsaVik.Entity.NiAppBase.CurrentUser.xUserName,
                FullName = IxsaVik.Entity.NiAppBase.CurrentUser.xFullName,
                UserImgSource = string.Format("https://www.appcloud.example/w8/zo-aspx/weixin-api/contentimage.aspx?num={0}&userid={1}",
                IxsaVik.Entity.NiAppBase.UnitNumber,
                IxsaVik.Entity.NiAppBase.CurrentUser.xUserId)
            };

            // These subscriptions tie the view model to the page: a refresh reloads the data, and
            // the two version events open or collapse the banner row.
            this.G_BindingObj.OnRefresh += G_BindingObj_OnRefresh;
            this.G_BindingObj.OnCheckVersionCompleted += G_BindingObj_OnCheckVersionCompleted;
            this.G_BindingObj.OnCheckVersionPanelClosed += G_BindingObj_OnCheckVersionPanelClosed;
            this.BindingContext = G_BindingObj;

            //绑定按钮事件
            this.btmHome.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    try
                    {
                        // Uses the same overlay-and-alert pattern as the constructor load, so
                        // tapping the home button reloads all home data, including a pending push.
                        App.ShowLoading(true, false);
                        await LoadData();
                        App.ShowLoading(false, false);
                    }
                    catch (Exception ex)
                    {
                        App.ShowLoading(false, false);
                        await DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
                    }
                })
            });
            this.btmDiscuss.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    // PushAsync is not awaited here, so the tap command returns before the
                    // navigation finishes.
                    this.Navigation.PushAsync(new ProblemPage());
                })
            });
            this.btmIsMe.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    // Inserting My before this page and then popping this page replaces the home
                    // page in the stack, rather than stacking My on top of it.
                    this.Navigation.InsertPageBefore(new My(), this);
                    this.Navigation.PopAsync();
                })
            });
        }

        private void G_BindingObj_OnCheckVersionPanelClosed(object sender, EventArgs e)
        {
            // Row 0 of xGridContainer holds the update banner, and a height of 0 collapses it.
            this.xGridContainer.RowDefinitions[0].Height = 0;
        }

        private void G_BindingObj_OnCheckVersionCompleted(object sender, CheckVersionEventArgs e)
        {
            //检测到升级
            if (e.IsNeedUpdata)
            {
                var labelMsg = "";

                // Only Android and iOS get a message. On other platforms labelMsg stays empty, yet
                // the row below is still opened to 30.
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        labelMsg = "有新版本(ver:{0}),请至华为应用商城更新";
                        break;

                    case Device.iOS:
                        labelMsg = "有新版本(ver:{0}),请至AppStore更新";
                        break;
                }

                // For example, a LastVersion.Version of "2.1" fills the placeholder as
                // "(ver:2.1)". A row height of 30 then reveals the banner.
                this.xLabelUpdateMsg.Text = string.Format(labelMsg, e.AppCheckResult.LastVersion.Version);
                this.xGridContainer.RowDefinitions[0].Height = 30;
            }
            else
            {
                // When no update is needed, the banner row is collapsed, the same as when the
                // panel is closed.
                this.xGridContainer.RowDefinitions[0].Height = 0;
            }
        }

        private async void G_BindingObj_OnRefresh(object sender, EventArgs e)
        {
            try
            {
                // Shows progress through the view model's IsBusy flag instead of App.ShowLoading.
                // The finally block resets the flag whether the load succeeds or fails.
                this.G_BindingObj.IsBusy = true;
                await LoadData();
            }
            catch (Exception ex)
            {
                // Exceptions from LoadData, including those rethrown from GetWeixinHomeInfo or
                // ExPushAvaible, end up here as an alert.
                await this.DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
            }
            finally
            {
                this.G_BindingObj.IsBusy = false;
            }
        }

        /// <summary>
        /// 添加工单事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void onBtnToAddBillClicked(object sender, EventArgs e)
        {
            // Each click builds a new AddBillWizardPage2 and pushes it.
            var page = new AddBillWizardPage2();
            await Navigation.PushAsync(page);
        }

        /// <summary>
        /// 扫一扫功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void onBtnToQRCodeClicked(object sender, EventArgs e)
        {
            // Opens the same CustomScanPage as the two search-bar handlers above.
            var page = new CustomScanPage();
            await Navigation.PushAsync(page);
        }
        #endregion
    }
}
