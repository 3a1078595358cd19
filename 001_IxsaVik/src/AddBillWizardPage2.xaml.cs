/*
 * Shows the second step of the add-bill wizard: the constructor builds the view model, binds it
 * and starts the first load, and picking a template opens AddBillPage for that item. Every load
 * runs through one method that wraps the view model's Get in the loading indicator and an error
 * alert. The view model's refresh event re-enters that same method.
 */
using IxsaVik.CustomControls;
using IxsaVik.Entity;
using IxsaVik.ViewModel;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddBillWizardPage2 : ContentPage
	{
        public string FlowType { get; set; }

        /// <summary>
        /// A constructor can't await, so the first load runs on its own and its task is kept here.
        /// </summary>
        Task apiCallTask;
		public AddBillWizardPage2 (string flowType = null)
		{
            FlowType = flowType;
			InitializeComponent ();

            // FlowType is read here, before any object initializer on this page has run, so it
            // comes from the constructor's flowType and the view model gets it at construction time.
            AddBillWizardPage2ViewModel vm = new AddBillWizardPage2ViewModel(this) { xFlowTypeId = FlowType };
            vm.OnRefreshComplated += Vm_OnRefreshComplated;

            this.BindingContext = vm;

            apiCallTask = ToLoadData();
        }

        async Task ToLoadData()
        {
            // The view model is read back from BindingContext; if that has been replaced by
            // another type, vm is null, Get throws, and the catch shows the alert.
            var vm = this.BindingContext as AddBillWizardPage2ViewModel;

            try
            {
                App.ShowLoading(true);

                await vm.Get();

                App.ShowLoading(false);
            }
            catch (Exception exc)
            {
                // The indicator is hidden on failure too, before the alert, so it doesn't stay up
                // over the dialog.
                App.ShowLoading(false);
                await DisplayAlert(DialogTitle.信息.ToString(), String.Format("出错,请重试({0})", exc.Message), DialogButtonText.确定.ToString());
            }
        }

        protected override async void OnAppearing()
        {
            // Clears the template selection whenever the page shows, so a pick made before pushing
            // AddBillPage isn't still selected on return.
            billWizardTemplate.SelectedItem = null;

            base.OnAppearing();
        }

        private async void Vm_OnRefreshComplated(object sender, EventArgs e)
        {
            await ToLoadData();
        }

        private async void BillWizardTemplate_OnItemSelected(object sender, BillWizardTemplateSelectedItemEventArgs e)
        {
            try
            {
                var page = new AddBillPage(e.SelectedItem);
                await Navigation.PushAsync(page);
            }
            catch (Exception exc)
            {
                await DisplayAlert(DialogTitle.信息.ToString(), String.Format("出错,请重试({0})", exc.Message), DialogButtonText.确定.ToString());
            }
        }
    }
}
