/*
 * Shows service wizard items in collapsible groups and opens an AddBillPage for the item the user
 * picks. ToLoadData fetches groups through the view model into _allGroups, and UpdateListContent
 * copies them into _expandedGroups, the bound list, where collapsed groups carry no items. Tapping
 * a group image flips its flag in _allGroups and rebuilds the list; each view model refresh
 * reloads everything.
 */
using IxsaVik.ViewModel;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;
using System.Collections.ObjectModel;
using ModelDefine = IxsaVik.ViewModel.ModelDefine;
namespace IxsaVik
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddBillWizardPage : ContentPage
    {
        /// <summary>
        /// Holds every group with all of its items and its Expanded flag; UpdateListContent
        /// rebuilds the display from it.
        /// </summary>
        ObservableCollection<ListViewGroup<ModelDefine.ServiceWizard>> _allGroups;
        /// <summary>
        /// Displayed copy in the same order as _allGroups, holding items only for expanded groups.
        /// </summary>
        ObservableCollection<ListViewGroup<ModelDefine.ServiceWizard>> _expandedGroups;
        /// <summary>
        /// The flow type is taken here, because the load below starts before an object
        /// initializer could set FlowType.
        /// </summary>
        public AddBillWizardPage(string flowType = null)
        {
            FlowType = flowType;
            InitializeComponent();


            // The view model gets the flow type before the first load starts.
            var vm = new AddBillWizardPageViewModel(this) { xFlowTypeId = FlowType };
            vm.OnRefreshComplated += Vm_OnRefreshComplated;
            this.BindingContext = vm;
           
            // Started without awaiting; ToLoadData catches its own errors and reports them in an
            // alert.
            _apiCallTask = ToLoadData();
        }
        async void Vm_OnRefreshComplated(object sender, EventArgs e)
        {
            await ToLoadData();
        }
        public string FlowType { get; set; }
        System.Threading.Tasks.Task _apiCallTask;
        protected async override void OnAppearing()
        {
            base.OnAppearing();
        }
        private async System.Threading.Tasks.Task ToLoadData()
        {
            var vm = (this.BindingContext as AddBillWizardPageViewModel);
         
            try
            {
                // The indicator is hidden on both the success and the failure path.
                App.ShowLoading(true, false);
                await vm.Get();
                var allGroups = new ObservableCollection<ListViewGroup<ModelDefine.ServiceWizard>>();
                foreach(var group in vm.ServiceWizardObject.Groups)
                {
                    // Every group starts expanded, so each reload resets any collapsing the user
                    // did.
                    var grp = new ListViewGroup<ModelDefine.ServiceWizard>(group.Text, group.Key, true);
                    // Stores the item count so a header can still show it while collapsed.
                    grp.SubItemCount=group.WizardItems.Count;
                    foreach (var item in group.WizardItems)
                    {
                        grp.Add(item);
                    }
                    allGroups.Add(grp);
                }
                _allGroups = allGroups;
                UpdateListContent();
                App.ShowLoading(false, false);
            }
            catch (Exception ex)
            {
                App.ShowLoading(false, false);
                await DisplayAlert("信息", string.Format("出错,请重试({0})", ex.Message), "确定");
                return;
            }
        }

        async void GroupedView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            Page newfPage = new AddBillPage(e.SelectedItem as ModelDefine.ServiceWizard);
            await Navigation.PushAsync(newfPage);
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var s = (Image)sender;
            var t = ((TapGestureRecognizer)s.GestureRecognizers[0]);
            var selectedItem = (ListViewGroup<ModelDefine.ServiceWizard>)t.CommandParameter;
            // The tapped parameter is a display group, so its index is found in _expandedGroups;
            // both lists share order, so index 2 (third header) flips _allGroups[2].
            int iselectedItem = _expandedGroups.IndexOf(selectedItem);
            _allGroups[iselectedItem].Expanded = !_allGroups[iselectedItem].Expanded;
            UpdateListContent();
        }
        void UpdateListContent()
        {
            _expandedGroups = new ObservableCollection<ListViewGroup<ModelDefine.ServiceWizard>>();
            foreach (var g in _allGroups)
            {
                var group = new ListViewGroup<ModelDefine.ServiceWizard>(g.Title, g.ShortName, g.Expanded);
                // Full count, since groups in _allGroups always hold all their items.
                group.SubItemCount = g.Count;
                if (g.Expanded)
                {
                    foreach (var c in g)
                    {
                        group.Add(c);
                    }
                }
                _expandedGroups.Add(group);
            }
            // A new collection is assigned instead of changing the bound one in place.
            GroupedView.ItemsSource = _expandedGroups;
        }
    }
}
