/*
 * Signs a user in from a Xamarin.Forms page. Blank fields and the admin account are refused before
 * LoginHelper.ToLogin runs behind a loading indicator. On success the page swaps itself for
 * MainPage. A failed result, null result or exception sets NiAppBase.IsUserLoggedIn to false and
 * saves an empty login cookie. The sign-up button clears cookies and the current user, then swaps
 * to CheckUnitNumberPage.
 */
using System;
using IxsaVik.DependencyServiceModel;
using IxsaVik.Core;
using IxsaVik.Entity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;

namespace IxsaVik
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Login : ContentPage
	{
		public Login()
		{
			InitializeComponent();
			// Bindings on this page resolve against the page's own properties.
			BindingContext = this;
		}

		public string Version => DependencyService.Get<IGetVersion>().GetVersion();

		async void OnSignUpButtonClicked(object sender, EventArgs e)
		{
			CookieHelper.ClearAllCookies();//清除cookid
			NiAppBase.CurrentUser = null;
			// Inserting the new page below this one and then popping replaces the login page, so
			// Back does not return to it.
			Navigation.InsertPageBefore(new CheckUnitNumberPage(), this);
			await Navigation.PopAsync();
		}

		/// <summary>
		/// 用户登录
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		async void OnLogin(object sender, EventArgs e)
		{
			string userName = txtUserName.Text ?? String.Empty;
			string password = txtPassword.Text ?? String.Empty;

			if (userName.Length == 0)
			{
				await this.DisplayAlert(DialogTitle.信息.ToString(), "请输入用户名", DialogButtonText.确定.ToString());
				return;
			}

			if (password.Length == 0)
			{
				await this.DisplayAlert(DialogTitle.信息.ToString(), "请输入密码", DialogButtonText.确定.ToString());
				return;
			}
			// The match is trimmed and case-insensitive, so " Admin " is refused too, and both
			// fields are cleared.
			if (string.Equals(userName.Trim(),"admin",StringComparison.CurrentCultureIgnoreCase))
			{
				await this.DisplayAlert(DialogTitle.信息.ToString(), "admin用户不允许登录，请使用PC客户端!", DialogButtonText.确定.ToString());
				txtUserName.Text = "";
				txtPassword.Text = "";
				return;
			}
			try
			{
				ResultModel result = null;
				App.ShowLoading(true);
				try
				{
					result = await LoginHelper.ToLogin(userName, password);//用户登录接口
				}
				catch (Exception ex)
				{
					throw ex;
				}
				finally
				{
					// This runs whether the call returns or throws, so the indicator is hidden
					// before any alert below.
					App.ShowLoading(false);
				}
				if (result != null)
				{
					if (result.ResultType != ResultType.Success)
					{
						await UserDialogs.Instance.AlertAsync(result.Message, DialogTitle.信息.ToString(), DialogButtonText.确定.ToString());
						NiAppBase.IsUserLoggedIn = false;
						//登录不成功，退回登录画面
						CookieHelper.SaveCookie(CookieNameSetting.CookieNames["lorvitraApp_userlogin"], "");
					}
					else
					{
						NiAppBase.IsUserLoggedIn = true;
						//登陆成功
						Navigation.InsertPageBefore(new MainPage(), this);
						await Navigation.PopAsync();
					}
				}
				else
				{
					NiAppBase.IsUserLoggedIn = false;
					//登录不成功，退回登录画面
					CookieHelper.SaveCookie(CookieNameSetting.CookieNames["lorvitraApp_userlogin"], "");
					// A null result inserts a fresh Login below this page without popping.
					Navigation.InsertPageBefore(new Login(), this);
				}
			}
			catch (Exception ex)
			{
				await UserDialogs.Instance.AlertAsync(ex.Message, DialogTitle.信息.ToString(), DialogButtonText.确定.ToString());
				NiAppBase.IsUserLoggedIn = false;
				//登录不成功，退回登录画面
				CookieHelper.SaveCookie(CookieNameSetting.CookieNames["lorvitraApp_userlogin"], "");
			}
		}
	}
}
