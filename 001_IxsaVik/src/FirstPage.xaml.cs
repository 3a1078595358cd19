/*
 * Routes the app on start-up: when it appears, it works out which page should replace it in the
 * navigation stack, then removes itself. It checks the certificate first. If no unit number is
 * stored, it goes to the unit-number page. Otherwise it re-validates the unit number, then either
 * goes to login or replays the saved credentials, reaching MainPage only on a successful login.
 * The NiAppBase flags and the saved cookies are shared state here, and every failure path resets
 * them so the next launch starts from the right page.
 */
using Acr.UserDialogs;
using IxsaVik.Core;
using IxsaVik.Entity;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FirstPage : ContentPage
    {
        public FirstPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The override is async void, so the base call returns at once while routing carries on,
        /// and the page removes itself only when ToCheckCertificate finishes.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            await ToCheckCertificate();
        }

        private async Task ToCheckCertificate()
        {
            // This runs before the unit-number and login requests below.
            CookieHelper.CheckCertificate();

            if (!NiAppBase.IsExistsForUnitNumber)
            {
                // The new page goes in below this one, so it becomes visible once this page
                // removes itself at the end.
                this.Navigation.InsertPageBefore(new CheckUnitNumberPage(), this);
            }
            else
            {
                try
                {
                    ResultModel result = null;
                    // The loading indicator wraps only the network call, and the finally block
                    // hides it even when the call fails. The rethrown exception then reaches the
                    // outer catch.
                    App.ShowLoading(isRunning: true);
                    try
                    {
                        result = await LoginHelper.ToCheckUnitNumber(NiAppBase.UnitNumber);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        App.ShowLoading(isRunning: false);
                    }

                    // A null result only resets the unit number. A non-null failed result also
                    // clears the cookies. Both cases send the user back to the unit-number page.
                    if (result == null || result.ResultType != ResultType.Success)
                    {
                        if (result != null)
                        {
                            CookieHelper.ClearAllCookies();
                        }
                        NiAppBase.IsExistsForUnitNumber = false;
                        NiAppBase.UnitNumber = "";
                        this.Navigation.InsertPageBefore(new CheckUnitNumberPage(), this);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the unit-number check is shown as an alert, followed by
                    // the same full reset as a failed result.
                    await UserDialogs.Instance.AlertAsync(ex.Message, DialogTitle.信息.ToString(), DialogButtonText.确定.ToString());
                    CookieHelper.ClearAllCookies();
                    NiAppBase.IsExistsForUnitNumber = false;
                    NiAppBase.UnitNumber = "";
                    this.Navigation.InsertPageBefore(new CheckUnitNumberPage(), this);
                }

                // This runs after the check above. If that check cleared IsExistsForUnitNumber,
                // neither branch runs, and only the unit-number page was inserted.
                if (NiAppBase.IsExistsForUnitNumber && !NiAppBase.IsUserLoggedIn)
                {
                    this.Navigation.InsertPageBefore(new Login(), this);
                }
                else if (NiAppBase.IsExistsForUnitNumber)
                {
                    try
                    {
                        ResultModel result = null;
                        System.Net.Cookie cookie = null;
                        App.ShowLoading(isRunning: true);
                        try
                        {
                            // The cookie is read by its raw name, while the saves below look up
                            // the name through CookieNameSetting under the same key.
                            cookie = CookieHelper.GetCookieFromStore("lorvitraApp_userlogin");
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        finally
                        {
                            App.ShowLoading(isRunning: false);
                        }

                        string cVal = System.Web.HttpUtility.UrlDecode(cookie.Value ?? string.Empty);
                        // IndexOf returning 0 or less rejects empty values, values with no '|',
                        // and values that start with '|'. For example, "abc|xyz" gives index 3,
                        // and Split yields "abc" and "xyz", so cVals[1] always exists.
                        if (cVal.Length == 0 || cVal.IndexOf("|") <= 0)
                        {
                            NiAppBase.IsUserLoggedIn = false;
                            // Saving an empty value also makes later launches, which read the
                            // cookie again, skip the replay and go straight to login.
                            CookieHelper.SaveCookie(CookieNameSetting.CookieNames["lorvitraApp_userlogin"], "");
                            this.Navigation.InsertPageBefore(new Login(), this);
                        }
                        else
                        {
                            var cVals = cVal.Split('|');
                            result = await LoginHelper.ToLogin(cVals[0], cVals[1]);
                            if (result != null)
                            {
                                if (result.ResultType != ResultType.Success)
                                {
                                    await UserDialogs.Instance.AlertAsync(result.Message, DialogTitle.信息.ToString(), DialogButtonText.确定.ToString());
                                    NiAppBase.IsUserLoggedIn = false;
                                    CookieHelper.SaveCookie(CookieNameSetting.CookieNames["lorvitraApp_userlogin"], "");
                                    this.Navigation.InsertPageBefore(new Login(), this);
                                }
                                else
                                {
                                    this.Navigation.InsertPageBefore(new MainPage(), this);
                                }
                            }
                            else
                            {
                                NiAppBase.IsUserLoggedIn = false;
                                CookieHelper.SaveCookie(CookieNameSetting.CookieNames["lorvitraApp_userlogin"], "");
                                this.Navigation.InsertPageBefore(new Login(), this);
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // Any failure in this block, including the cookie read, clears the saved
                        // login and sends the user to the login page.
                        await UserDialogs.Instance.AlertAsync(ex.Message, DialogTitle.信息.ToString(), DialogButtonText.确定.ToString());
                        NiAppBase.IsUserLoggedIn = false;
                        CookieHelper.SaveCookie(CookieNameSetting.CookieNames["lorvitraApp_userlogin"], "");
                        this.Navigation.InsertPageBefore(new Login(), this);
                    }
                }
            }

            // Every path ends here, so this page never stays in the stack. The removal is posted
            // to the main thread after the chosen page has been inserted.
            Device.BeginInvokeOnMainThread(() =>
            {
                this.Navigation.RemovePage(this);
            });
        }

        private async void OnLogin(object sender, EventArgs e)
        {
        }

        private async void OnSignUpButtonClicked(object sender, EventArgs e)
        {
        }
    }
}
