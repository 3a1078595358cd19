/*
 * Shows devices through DeviceListPageViewModel, which gets this page in its constructor. Each
 * time the page appears it awaits GetStat and then GetDeviceList(1) behind the loading indicator,
 * and a selected row opens DeviceOnePage for that row's xGuid.
 */
using IxsaVik.Entity;
using IxsaVik.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceListPage : ContentPage
    {
        public DeviceListPage()
        {
            InitializeComponent();
            this.BindingContext = new DeviceListPageViewModel(this);
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                App.ShowLoading(true);
                var vm = (this.BindingContext as DeviceListPageViewModel);
                await vm.GetStat();
                await vm.GetDeviceList(1);
                App.ShowLoading(false);
            }
            catch (Exception ex)
            {
                // The indicator is hidden on both paths, so a failed load ends with its message in
                // an alert instead of leaving the loading indicator up.
                App.ShowLoading(false);
                await DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
            }
        }

        async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ViewModel.DeviceListRowModel selectItem = (ViewModel.DeviceListRowModel)e.SelectedItem;
            await Navigation.PushAsync(new DeviceOnePage(selectItem.xGuid));
        }
    }
}
