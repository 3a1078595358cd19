/*
 * Loads data for the id passed in and shows it on this page. The constructor binds a view model
 * holding that id and starts the load at once, while a loading indicator is shown. Any error is
 * reported in an alert. When the view model signals that reading is complete, the id is passed to
 * the embedded control. Back returns to the navigation root, and a toolbar item opens a scan page.
 */
using System;
using System.Threading.Tasks;
using IxsaVik.Control;
using IxsaVik.CustomControls;
using IxsaVik.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

namespace IxsaVik
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceOneNonterminal : CoolContentPage
    {
        /// <summary>
        /// The constructor starts this load without awaiting it, so the page can appear while the
        /// load is still running.
        /// </summary>
        private Task apiCallTask;
        public DeviceOneNonterminal(string itcomp)
        {
            DeviceOneNonterminalViewModel obj = new DeviceOneNonterminalViewModel(this);
            obj.ItCompId = itcomp;
            // The handler is attached before the load starts, so a completion that happens during
            // the load is not missed.
            obj.OnViewOneDataReadComplated += Obj_OnViewOneDataReadComplated;
            BindingContext = obj;
            InitializeComponent();
            this.apiCallTask = this.ToLoadData();

            // override behavior of BACK button on back button click
            if (EnableBackButtonOverride)
            {
                // This returns to the root page rather than going back one page.
                this.CustomBackButtonAction = async () =>
                {
                    await this.Navigation.PopToRootAsync();
                };
            }

        }

        private void Obj_OnViewOneDataReadComplated(object sender, EventArgs e)
        {
            var obj = this.BindingContext as DeviceOneNonterminalViewModel;

            // The embedded control gets the id only after the read has finished.
            this.viewoneCtl.ItCompId = obj.ItCompId;

        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();


        }

        private async Task ToLoadData()
        {
            var obj = this.BindingContext as DeviceOneNonterminalViewModel;
            // The indicator is hidden on both success and failure, so it cannot stay on screen
            // after an error.
            try
            {
                App.ShowLoading(true);
                await obj.GetDeviceOne();

                App.ShowLoading(false);
            }
            catch (Exception ex)
            {
                App.ShowLoading(false);
                await DisplayAlert(Entity.DialogTitle.信息.ToString(), ex.Message, Entity.DialogButtonText.确定.ToString());
            }
        }

        //扫一扫
        private async void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            CustomScanPage page = new CustomScanPage();
            await this.Navigation.PushAsync(page);

        }

    }
}
