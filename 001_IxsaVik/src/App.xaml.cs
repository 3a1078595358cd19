/*
 * Sets up the application: it registers the icon font, keeps a static reference to itself, and on
 * RunApp resets the home-screen badge and installs a navigation stack rooted at FirstPage. Static
 * helpers keep a badge count that mirrors the platform badge, link the signed-in user to a push
 * registration id through a server call, hold the id and type of a pending push, and show or hide
 * a shared loading indicator. The click handlers push pages onto the static Navigation, so RunApp
 * has to have run first or Navigation is still null.
 */
using Acr.UserDialogs;
using FFImageLoading;
using FFImageLoading.Cache;
using FFImageLoading.Work;
using IxsaVik.Core;
using IxsaVik.CustomControls;
using IxsaVik.Entity;
using IxsaVik.ViewModel;
using Plugin.Badge;
using Plugin.Badge.Abstractions;
using Plugin.Iconize.Fonts;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik
{
	public partial class App : Application
	{
        public static App MyApp;
        public static int ScreenHeight { get; set; }
        public static int ScreenWidth { get; set; }

        #region Badge
        /// <summary>
        /// This count is mirrored to the platform badge, and it changes even when the platform call
        /// fails, since those errors are swallowed.
        /// </summary>
        static int badge = 0;

        /// <summary>
        /// AddBadge
        /// </summary>
        public static void AddBadge()
        {
            badge = badge + 1;

            try
            {
                CrossBadge.Current.SetBadge(badge);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// SubtractBadge
        /// </summary>
        public static void SubtractBadge()
        {
            // Clamped at zero: from 1 it becomes 0 and the badge is cleared; from 0 it stays 0 and
            // the badge is cleared again.
            badge = Math.Max(badge - 1, 0);

            try
            {
                if (badge == 0)
                {
                    CrossBadge.Current.ClearBadge();
                }
                else
                {
                    CrossBadge.Current.SetBadge(badge);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region 极光id

        public static string JiGuangRegId = string.Empty;

        /// <summary>
        /// 在登录后,绑定app用户和 极光推送
        /// </summary>
        /// <returns></returns>
        public static async Task<string> UpdateJiGuangRegId()
        {
            try
            {
                // The request is sent only when the user, user id, registration id and unit number
                // are all present; the values go into the query string as entid, userid and
                // jiguangid.
                if (NiAppBase.CurrentUser != null &&
                    ObjectExtender.CheckStringIsNone(NiAppBase.CurrentUser.xUserId) == false && 
                    ObjectExtender.CheckStringIsNone(JiGuangRegId) == false && 
                    ObjectExtender.CheckStringIsNone(NiAppBase.UnitNumber) == false)
                {
                    var http = new Core.HttpHelper();
                    var apiUrl = "/w8/MonoProxy/UpdateJiGuangRegId?entid=" + NiAppBase.UnitNumber + "&userid=" + NiAppBase.CurrentUser.xUserId + "&jiguangid=" + JiGuangRegId + "&token=YOUR_API_TOKEN";
                    var result = await http.GetObject(NiServers.BaseURL + apiUrl);

                    if (result.IsSuccessStatusCode)
                    {
                        // On success, returns the registration id in brackets followed by the
                        // server's result text.
                        return "[" + JiGuangRegId + "]" + result.Result;
                    }
                }

                // Otherwise reports the first missing value; if all were present but the response
                // was not a success, none of these match and "##IDK" is returned.
                if (NiAppBase.CurrentUser == null)
                    return "##CurrentUser is null";
                if (ObjectExtender.CheckStringIsNone(NiAppBase.CurrentUser.xUserId))
                    return "##CurrentUser xUserId is null";
                if (ObjectExtender.CheckStringIsNone(JiGuangRegId))
                    return "##JiGuangRegId is null";
                if (ObjectExtender.CheckStringIsNone(NiAppBase.UnitNumber))
                    return "##UnitNumber is null";

                return "##IDK";
            }
            catch (Exception exc)
            {
                // Failures come back as the exception message, not as a thrown exception, so
                // callers get a string in every case.
                return exc.Message;
            }
        }


        #endregion

        #region 推送

        /// <summary>
        /// 推送类型, PushingId对应的记录, 类型
        /// </summary>
        public static string PushingType { get; set; }

        /// <summary>
        /// 当前待推送的记录ID;
        /// </summary>
        public static string PushingId { get; set; }

        /// <summary>
        /// 将要推送的内容清空;
        /// </summary>
        public static void ClearPushAvaible()
        {
            // Cleared to empty strings rather than null.
            PushingType = "";
            PushingId = "";
        }

        #endregion

        public Action<string, object> CallActivityAction;
        public Func<string, object, object> CallActivityFunc;

        public App()
        {
            InitializeComponent();

            Plugin.Iconize.Iconize.With(new FontAwesomeModule());

            // Static handle to the App instance, set after the XAML and icon module are ready.
            MyApp = this;
        }

        public static NavigationPage Navigation = null;
        public void RunApp()
        {
            try
            {
                // Badge reset and page setup are guarded separately, so a badge failure doesn't
                // stop the navigation stack from being built.
                badge = 0;
                CrossBadge.Current.ClearBadge();
            }
            catch (Exception)
            {
            } 

            try
            {
                // Replaces MainPage with a fresh stack rooted at FirstPage, dropping whatever was
                // shown before, and stores it in the static Navigation used by the click handlers.
                Navigation = new NavigationPage(new FirstPage());
                App.Current.MainPage = Navigation;
            }
            catch (Exception)
            {
            }
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }

        public async void OnScanClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CustomScanPage());
        }

        public async void OnFaqClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new FaqPage());
        }

        private async void OnChartTapGestureTap(object sender, EventArgs args)
        {
            await Navigation.PushAsync(new My());
        }

        /// <summary>
        /// 显示加载动画或隐藏加载动画
        /// </summary>
        /// <param name="isRunning">显示/隐藏</param>
        /// <param name="isCancel">是否可以取消</param>
        public static void ShowLoading(bool isRunning, bool isCancel = false)
        {
            if (isRunning == true)
            {
                // With isCancel the indicator gets a cancel action; without it, a plain indicator
                // shows and stays until ShowLoading(false) hides it.
                if (isCancel == true)
                {
                    // Cancelling pops a modal when one is on the stack, then hides the indicator.
                    UserDialogs.Instance.Loading("Loading", async () =>
                    {
                        //监听加载取消
                        if (App.Current.MainPage.Navigation.ModalStack.Count > 0)
                        {
                            await App.Current.MainPage.Navigation.PopModalAsync();
                        }
                        else
                        {
                            UserDialogs.Instance.Alert("Navigation: Can't pop modal without any modals pushed", DialogTitle.警告.ToString(), DialogButtonText.确定.ToString());
                        }

                        //隐藏动画
                        UserDialogs.Instance.Loading().Hide();
                    }, null, true);
                }
                else
                {
                    UserDialogs.Instance.Loading("Loading");
                }
            }
            else
            {
                UserDialogs.Instance.Loading().Hide();
            }
        }
    }
}
