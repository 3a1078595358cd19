/*
 * Shows one configuration item's report. The view model is created with the item id, and each time
 * the page appears it loads the report behind a loading indicator. It then opens on the
 * AvaChartItemList tab (index 0) if that list has entries, and otherwise on the CapChartItemList
 * tab (index 1). Any failure closes the indicator and shows the exception message in an alert.
 */
using System;
using System.Collections.ObjectModel;

using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using IxsaVik.Entity;
using IxsaVik.ViewModel;
using IxsaVik.ViewModel.ModelDefine;

namespace IxsaVik
{
    public partial class DeviceOneReportPage : ContentPage
    {
        public DeviceOneReportPage(string configItemId)
        {
            InitializeComponent();
            this.BindingContext = new DeviceOneReportViewModel(this) { xConfigItemId = configItemId };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            var vm = this.BindingContext as DeviceOneReportViewModel;
            
            try
            {
                App.ShowLoading(true);
                await vm.GetReport();
                // The list source is a fresh copy of the chosen list.
                if(vm.CIReport.AvaChartItemList.Count > 0)
                {
                    vm.xBottomBtnSelectedIndex = 0;
                    vm.xListSource = new ObservableCollection<CIChartItem>(vm.CIReport.AvaChartItemList);
                }
                else
                {
                    vm.xBottomBtnSelectedIndex = 1;
                    vm.xListSource = new ObservableCollection<CIChartItem>(vm.CIReport.CapChartItemList);
                }
                App.ShowLoading(false);
            }
            catch(Exception ex)
            {
                // The loading indicator must be hidden here too, or it stays up after an error.
                App.ShowLoading(false);
                await this.DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
            }
        }

        /// <summary>
        /// Clearing the selection lets the same row be tapped again.
        /// </summary>
        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
