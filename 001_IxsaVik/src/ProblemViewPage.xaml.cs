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
        /// Holds only the comment-list task; the LoadData task assigned first is overwritten and
        /// never observed.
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

            try
            {
                App.ShowLoading(true, false);
                apiCallTask = vm.LoadData();
                apiCallTask = vm.LoadCommentList();
                // The tasks are not awaited, so loading hides before data arrives and the catch
                // only sees synchronous throws.
                App.ShowLoading(false, false);
            }
            catch (Exception ex)
            {
                App.ShowLoading(false, false);
                DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
            }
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
