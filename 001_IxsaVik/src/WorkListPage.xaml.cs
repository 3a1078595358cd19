/*
 * Shows a list of work items for one flow type and opens a detail page for the item the user
 * picks. The constructor makes the view model, records the flow type on it and makes it the page's
 * binding context. Both appearing and search reload the list through the view model's
 * LoadMyWorkList. Each reload turns a loading indicator on and off, and any exception is shown in
 * an alert. Selecting an item pushes ViewOnePage with that item's xGuid and WorkFlowName.
 */
using System;
using IxsaVik.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using IxsaVik.ViewModel.ModelDefine;
using IxsaVik.Entity;
using IxsaVik.FormPlugin;

namespace IxsaVik
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkListPage : ContentPage
    {
        public WorkListPage(String flowType)
        {
            WorkListPageViewModel viewmodel = new WorkListPageViewModel(this);
            viewmodel.FlowType = flowType;
            this.BindingContext = viewmodel;
            InitializeComponent();
            string t = String.Empty;
            // The flow type is lowercased before the lookup, and a null flowType throws here. If
            // no entry matches, the page title is left unchanged.
            if (NiAppBase.FlowTypeText.TryGetValue(flowType.ToLower(), out t))
            {
                this.Title = t + "列表";
            }
        }

        private void XListShow_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            System.Console.Write(e.SelectedItem);
            FlowObjectBase obj = (FlowObjectBase)e.SelectedItem;
            // A cleared selection arrives as null and is ignored. The cast throws if the item is
            // not a FlowObjectBase.
            if (obj == null)
            {
                return;
            }
            ViewOnePage pv = new ViewOnePage();
            pv.billId = obj.xGuid;
            pv.flowType = obj.WorkFlowName;
            this.Navigation.PushAsync(pv);
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            WorkListPageViewModel vm = (WorkListPageViewModel)this.BindingContext;
            try
            {
                App.ShowLoading(true);
                // This runs on every appearance, including the return from ViewOnePage, with an
                // empty keyword.
                await vm.LoadMyWorkList(string.Empty);
                App.ShowLoading(false);
            }
            catch (Exception ex)
            {
                // The loading indicator is turned off before the alert, so it does not stay up
                // behind the message.
                App.ShowLoading(false);
                await UserDialogs.Instance.AlertAsync(ex.Message, DialogTitle.异常.ToString(), DialogButtonText.确定.ToString());
            }
        }

        async void xCallTextSearch(object sender, EventArgs e)
        {
            try
            {
                WorkListPageViewModel vm = (WorkListPageViewModel)this.BindingContext;
                App.ShowLoading(true);
                // Search runs the same load as appearing but passes the entry's text as the
                // keyword.
                await vm.LoadMyWorkList(this.txtSearhKeyWord.Text);
                App.ShowLoading(false);
            }
            catch (Exception ex)
            {
                App.ShowLoading(false);
                await UserDialogs.Instance.AlertAsync(ex.Message, DialogTitle.异常.ToString(), DialogButtonText.确定.ToString());
            }
        }
    }
}
