/*
 * Checks an entered unit number with the server before moving on to login. The button handler
 * clears cookies, rejects blank input with an alert, and shows a loading indicator while
 * LoginHelper.ToCheckUnitNumber runs. On success it stores the number in NiAppBase and swaps this
 * page for Login in the navigation stack. On a failed or null result it clears the shared
 * NiAppBase fields, and any exception from the check is shown as an alert.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using IxsaVik.Core;
using IxsaVik.DependencyServiceModel;
using IxsaVik.Entity;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckUnitNumberPage : ContentPage
    {
        /// <summary>
        /// Asks the platform service for the version on every read rather than caching it.
        /// </summary>
        public string Version { get { return DependencyService.Get<IGetVersion>().GetVersion(); } }

        public CheckUnitNumberPage()
        {
            InitializeComponent();
            // Binding to the page itself is what lets the XAML bind to Version.
            BindingContext = this;
        }

        private async void OnCheck(object sender, EventArgs e)
        {
            //清除Cookie
            CookieHelper.ClearAllCookies();

            // Null text counts as empty, and trimming means input such as "   " ends up with
            // length 0 and gets the alert.
            string _number = (txtNumber.Text ?? string.Empty).Trim();
            if (_number.Length == 0)
            {
                //提示
                await UserDialogs.Instance.AlertAsync("请输入企业码", DialogTitle.信息.ToString(), DialogButtonText.确定.ToString());
                return;
            }
            try
            {
                ResultModel result = null;
                App.ShowLoading(true);
                try
                {
                    result = await LoginHelper.ToCheckUnitNumber(_number);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    // Running in finally hides the indicator whether the check returns or throws,
                    // before the outer catch shows its alert.
                    App.ShowLoading(false);
                }

                if (result != null)
                {
                    //返回结果,检测为企业码成功时
                    if (result.ResultType == ResultType.Success)
                    {
                        NiAppBase.UnitNumber = _number;

                        // Inserting Login below this page and then popping it leaves Login where
                        // this page was, so going back from Login skips the check page.
                        Navigation.InsertPageBefore(new Login(), this);
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        await UserDialogs.Instance.AlertAsync(result.Message, DialogTitle.信息.ToString(), DialogButtonText.确定.ToString());
                        // Cookies are cleared again after a failed check, and the stored number is
                        // blanked so no rejected value stays in NiAppBase.
                        CookieHelper.ClearAllCookies();
                        NiAppBase.IsExistsForUnitNumber = false;
                        NiAppBase.UnitNumber = "";
                    }
                }
                else
                {
                    // A null result resets the same state but shows no message.
                    NiAppBase.IsExistsForUnitNumber = false;
                    NiAppBase.UnitNumber = "";
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
            }
        }
    }

}
