/*
 * Profile page that fills a fresh view model from the signed-in user each time it appears, then
 * rewires the bottom tab taps. Its two session handlers both set NiAppBase.CurrentUser to null,
 * insert an entry page under the navigation stack's root, remove every page above that, then pop.
 */
using IxsaVik.ViewModel;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class My : ContentPage
	{
        public My ()
		{
			InitializeComponent ();
		}

        protected override void OnAppearing()
        {
            // Reads NiAppBase.CurrentUser five times, so it must be non-null whenever this page
            // appears.
            BindingContext = new MyViewModel(this)
            {
                // 角色
                RoleString = Entity.NiAppBase.CurrentUser.xRoleString,
                // 账号
                UserName = Entity.NiAppBase.CurrentUser.xUserName,
                // 用户姓名
                FullName = Entity.NiAppBase.CurrentUser.xFullName,
                // 组织
                OrganName = Entity.NiAppBase.CurrentUser.xOrganName,
                // 头像
                UserImgSource = $"https://www.cloud-portal.example/w8/zo-aspx/weixin-api/contentimage.aspx?num={Entity.NiAppBase.UnitNumber}&userid={Entity.NiAppBase.CurrentUser.xUserId}"
            };
            base.OnAppearing();
            BindButtomButtonEvent();
        }
        /// <summary>
        /// 绑定底部按钮事件
        /// </summary>
        private void BindButtomButtonEvent()
        {
            // OnAppearing runs on every visit, so clearing first keeps one recognizer per button;
            // otherwise a single tap would push one page per earlier visit.
            btmHome.GestureRecognizers.Clear();
            btmDiscuss.GestureRecognizers.Clear();
            btmIsMe.GestureRecognizers.Clear();
            btmHome.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    // Each tap pushes a new MainPage instance without awaiting, so repeated taps
                    // stack several pages.
                    Navigation.PushAsync(new MainPage());
                })
            });
            btmDiscuss.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    Navigation.PushAsync(new ProblemPage());
                })
            });
            // The command is empty, so taps on btmIsMe do nothing.
            btmIsMe.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {

                })
            });
        }
        /// <summary>
        /// 重填企业码
        /// </summary>
        private async void OnSignUpButtonClicked(object sender, EventArgs e)
        {
            // Clears every cookie, while the logout handler blanks only the login cookie.
            Core.CookieHelper.ClearAllCookies();
            Entity.NiAppBase.CurrentUser = null;
            //清除当前栈所有页面
            Navigation.InsertPageBefore(new CheckUnitNumberPage(), Navigation.NavigationStack[0]);
            // The stack is copied because RemovePage changes NavigationStack during the loop;
            // starting at 1 keeps the page inserted at index 0.
            var remove = Navigation.NavigationStack.ToList();
            for (int i = 1; i < remove.Count; i++)
            {
                Navigation.RemovePage(remove[i]);
            }
            await Navigation.PopAsync();
        }
        /// <summary>
        /// 登出事件
        /// </summary>
        private async void OnLoginOutButtonClicked(object sender, EventArgs e)
        {
            // Only the login cookie is overwritten with an empty value, so other stored cookies
            // are kept.
            Core.CookieHelper.SaveCookie(Entity.CookieNameSetting.CookieNames["lorvitraApp_userlogin"], "");
            Entity.NiAppBase.CurrentUser = null;
            //清除当前栈所有页面
            Navigation.InsertPageBefore(new Login(), Navigation.NavigationStack[0]);
            var remove = Navigation.NavigationStack.ToList();
            for (int i = 1; i < remove.Count; i++)
            {
                Navigation.RemovePage(remove[i]);
            }
            await Navigation.PopAsync();
        }
    }
}
