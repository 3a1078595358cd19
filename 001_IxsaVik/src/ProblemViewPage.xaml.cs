using IxsaVik.Entity;
using IxsaVik.FormPlugin;
using IxsaVik.ViewModel;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProblemViewPage : ContentPage
    {

        /// <summary>
        /// Holds the load running now: LoadData's task, then the comment list's.
        /// </summary>
        private Task apiCallTask;

        /// <summary>
        /// Null flowType or problemId becomes an empty string, so the view model and the work-order
        /// page never receive null ids.
        /// </summary>
        public ProblemViewPage(String flowType, String problemId)
        {
            ProblemViewPageViewModel vm = new ProblemViewPageViewModel(this)
            {
                FlowType = flowType == null?String.Empty: flowType,
                ProblemId = problemId == null ? String.Empty : problemId
            };
            // BindingContext is set before InitializeComponent so the XAML bindings resolve
            // against this view model when first applied.
            BindingContext = vm;
            InitializeComponent();

            // Both loads are awaited inside, so loading hides once the data is in and a failure
            // reaches the catch and its alert.
            async Task LoadWithAlert()
            {
                try
                {
                    App.ShowLoading(true, false);
                    apiCallTask = vm.LoadData();
                    await apiCallTask;
                    apiCallTask = vm.LoadCommentList();
                    await apiCallTask;
                    App.ShowLoading(false, false);
                }
                catch (Exception ex)
                {
                    App.ShowLoading(false, false);
                    await DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
                }
            }
            LoadWithAlert();
        }

        /// <summary>
        /// 查看工单
        /// </summary>
        private void Button_Clicked(object sender, EventArgs e)
        {
            ProblemViewPageViewModel vm = (ProblemViewPageViewModel)this.BindingContext;
            this.Navigation.PushAsync(new ViewOnePage()
            {
                billId = vm.ProblemId,
                flowType = vm.FlowType
            });
         }

    }
}
