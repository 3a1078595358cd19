/*
 * Takes the text of a scanned code, classifies it while a loading indicator is shown, and then
 * either opens a device page in its own place or shows a message and navigates back. ScanHandle
 * accepts only text that starts with NiAppBase.QR_CodeUrl, ignoring case, and hands it to
 * QRCodeParamViewModel, which decides whether it is a device, event or bill code. The only path
 * that leads to another page is a device code whose component check reports non-terminal; every
 * other path alerts and pops.
 */
using IxsaVik.Entity;
using IxsaVik.ViewModel;
using Plugin.Iconize;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanProxy : ContentPage
    {
        /// <summary>
        /// Set once by the constructor and read when the page appears.
        /// </summary>
        private String CodeText = string.Empty;

        public ScanProxy(String scanText)
        {
            CodeText = scanText;
            InitializeComponent();
        }

        /// <summary>
        /// Because this is async void, any exception from ScanHandle is caught here and shown as an
        /// alert, and the loading indicator is hidden on both the success and the failure path.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                App.ShowLoading(true);
                await ScanHandle(CodeText);
                App.ShowLoading(false);
            }
            catch (Exception ex)
            {
                App.ShowLoading(false);
                await DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
            }
        }
        /// <summary>
        /// 处理二维码入口
        /// </summary>
        private async Task ScanHandle(String scanCodeText)
        {
            // Both sides are lowercased, so the prefix match ignores case. A null scan text would
            // throw here, and OnAppearing's catch reports it.
            if (scanCodeText.ToLower().StartsWith(NiAppBase.QR_CodeUrl.ToLower()))
            {
                QRCodeParamViewModel _QRCodeParamModel = new QRCodeParamViewModel(scanCodeText, this);
                if (_QRCodeParamModel.IsDeviceCode)
                {
                    // Components that the check reports as terminal are not handled: the user is
                    // alerted and the page pops back.
                    if (await _QRCodeParamModel.CheckITCompIsTerminal())
                    {
                        await DisplayAlert(DialogTitle.信息.ToString(), "暂不支持", DialogButtonText.确定.ToString());
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        DeviceOneNonterminal oProxyNO = new DeviceOneNonterminal(_QRCodeParamModel.itcomp);
                        // The next page is pushed first and this page is removed afterwards, so
                        // Back skips this page and returns to the page before it.
                        await Navigation.PushAsync(oProxyNO);
                        Navigation.RemovePage(this);
                    }
                }
                else if (_QRCodeParamModel.IsEventCode)
                {
                    await DisplayAlert(DialogTitle.信息.ToString(), "暂不支持", DialogButtonText.确定.ToString());
                    await Navigation.PopAsync();
                }
                else if (_QRCodeParamModel.IsBillCode)
                {
                    await DisplayAlert(DialogTitle.信息.ToString(), "暂不支持", DialogButtonText.确定.ToString());
                    await Navigation.PopAsync();
                }
                else
                {
                    await DisplayAlert(DialogTitle.信息.ToString(), "暂不支持", DialogButtonText.确定.ToString());
                    await Navigation.PopAsync();
                }
            }
            else
            {
                // Text without the expected prefix is rejected with a prompt to scan a valid code.
                await DisplayAlert(DialogTitle.信息.ToString(), "请扫描正确的二维码", DialogButtonText.确定.ToString());
                await Navigation.PopAsync();
            }
        }
    }
}
