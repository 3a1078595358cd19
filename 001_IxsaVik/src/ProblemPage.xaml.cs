using IxsaVik.Entity;
using IxsaVik.ViewModel;
using IxsaVik.ViewModel.ModelDefine;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik
{
    /// <summary>
    /// 问题讨论列表
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProblemPage : ContentPage
    {
        public ProblemPage()
        {
            this.BindingContext = new ProblemPageViewModel(this);
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                App.ShowLoading(true);
                await ((ProblemPageViewModel)this.BindingContext).LoadMyWorkList();
                App.ShowLoading(false);
            }
            catch (Exception ex)
            {
                App.ShowLoading(false);
                await DisplayAlert(DialogTitle.信息.ToString(), ex.Message, DialogButtonText.确定.ToString());
            }
        }

        private async void XListShow_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var obj = e.SelectedItem as FlowObjectBase;
            if (obj == null)
            {
                return;
            }
            await this.Navigation.PushAsync(new ProblemViewPage(obj.WorkFlowName, obj.xGuid));
        }
    }
}
