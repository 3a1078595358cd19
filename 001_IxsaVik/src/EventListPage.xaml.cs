/*
 * Shows a list of events loaded through a single view model, reloading it whenever the page
 * appears or refresh is tapped, and opens a detail page for the chosen item. The accept action
 * accepts everything through the same view model, then reloads the list. Each load or accept shows
 * a busy indicator and reports any exception as an alert.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using IxsaVik.Entity;
using IxsaVik.ViewModel;
using IxsaVik.ViewModel.ModelDefine;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace IxsaVik
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventListPage : ContentPage
    {
        /// <summary>
        /// One view model lives as long as the page, so every reload fills the same list object.
        /// </summary>
        EventListPageViewModel model = new EventListPageViewModel();
        public EventListPage()
        {
            InitializeComponent ();
            xList.ItemSelected += XList_ItemSelected;
        }

        private void XList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var entity = (EventOne)e.SelectedItem;
            // A cleared selection raises this event with a null item, which is ignored.
            if (entity == null)
                return;
            var page = new EventOnePage();
            // The detail page receives only the item's identifier.
            page.id = entity.xGuid;
            Navigation.PushAsync(page);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await LoadList();
        }
        async void AcceptClick(object sender, EventArgs e)
        {
            try
            {
                App.ShowLoading(true);
                await model.AcceptAll();
                // Reloading afterwards shows the list as it stands after the accept.
                await LoadList();
                App.ShowLoading(false);
            }
            catch (Exception ex)
            {
                // The indicator is hidden on the failure path too, so it never stays up after an
                // error.
                App.ShowLoading(false);
                await UserDialogs.Instance.AlertAsync(ex.Message, DialogTitle.信息.ToString(), DialogButtonText.确定.ToString());
            }
        }

        async void RefreshClick(object sender, EventArgs e)
        {
            await LoadList();
        }
        private async Task LoadList()
        {
            try
            {
                BindingContext = model.xListItems;
                App.ShowLoading(true);
                await model.LoadEventList();
                // The items source is assigned only after loading finishes.
                xList.ItemsSource = model.xListItems;
                App.ShowLoading(false);
            }
            catch (Exception ex)
            {
                App.ShowLoading(false);
                await UserDialogs.Instance.AlertAsync(ex.Message, DialogTitle.信息.ToString(), DialogButtonText.确定.ToString());
            }
        }
    }
}
