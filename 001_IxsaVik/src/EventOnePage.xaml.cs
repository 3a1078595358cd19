/*
 * Shows one event, chosen by id, through a view model that the page keeps for its whole life. The
 * event is loaded when the page appears, and again after an accept or complete action. Each of
 * these paths shows the loading indicator, awaits the view model, reloads the event and hides the
 * indicator. On any exception it hides the indicator and shows the exception message in an alert.
 */
using Acr.UserDialogs;
using IxsaVik.Entity;
using IxsaVik.ViewModel;
using System;
using System.CodeDom.Compiler;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventOnePage : ContentPage
    {
        /// <summary>
        /// Passed to every view-model call, so it must be set before the page appears.
        /// </summary>
        public String id { get; set; }

        private EventListPageViewModel model = new ViewModel.EventListPageViewModel();

        public EventOnePage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                App.ShowLoading(true);
                await DoFirstLoad();
                App.ShowLoading(false);
            }
            catch (Exception ex)
            {
                // The indicator is hidden before the alert, because the successful path's hide
                // call is skipped when an exception is thrown.
                App.ShowLoading(false);
                await UserDialogs.Instance.AlertAsync(ex.Message, Entity.DialogTitle.信息.ToString(), Entity.DialogButtonText.确定.ToString());
            }           
        }

        private async void AcceptClick(object sender, EventArgs e)
        {
            try
            {              
                App.ShowLoading(true);
                // The event is reloaded after the accept so that the bound view shows the updated
                // event.
                await model.AcceptOne(id);
                await DoFirstLoad();
                App.ShowLoading(false);                
            }
            catch (Exception ex)
            {
                App.ShowLoading(false);
                await UserDialogs.Instance.AlertAsync(ex.Message, Entity.DialogTitle.信息.ToString(), Entity.DialogButtonText.确定.ToString());
            }            
        }

        private async void ComplateClick(object sender, EventArgs e)
        {
            try
            {               
                App.ShowLoading(true);
                await model.ComplateOne(id);
                await DoFirstLoad();
                App.ShowLoading(false);              
            }
            catch (Exception ex)
            {
                App.ShowLoading(false);
                await UserDialogs.Instance.AlertAsync(ex.Message, Entity.DialogTitle.信息.ToString(), Entity.DialogButtonText.确定.ToString());
            }              
        }

        private async Task DoFirstLoad()
        {
            try
            {
                await model.LoadOne(id);
                // The binding context is set again on each load, so the bindings follow the
                // freshly loaded event.
                this.BindingContext = model.xEventOne;
                // When the flow state equals 6, the action panel is hidden; no code on this page
                // makes it visible again.
                if(model.xEventOne.xFlowState == 6)
                {
                    ActionPanel.IsVisible = false;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
