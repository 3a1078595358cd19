/*
 * Shows a workflow history list for the object bound to SourceData: each time that property
 * changes, its WorkflowHistory becomes the items source of the xListWorkFlowHistory list.
 */
using IxsaVik.ViewModel.ModelDefine;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkflowHistoryTemplate : ContentView
    {
        /// <summary>
        /// One-way bindable property with a null default; setting it raises OnPropertyChanged with
        /// its name, which refreshes the list.
        /// </summary>
        public static readonly BindableProperty SourceDataProperty = BindableProperty.Create("SourceData",
               typeof(OneObjectWithFlowInfo),
               typeof(WorkflowHistoryTemplate),
               null, BindingMode.OneWay);
        public WorkflowHistoryTemplate()
        {
            InitializeComponent();
        }

        public OneObjectWithFlowInfo SourceData
        {
            get { return (OneObjectWithFlowInfo)GetValue(SourceDataProperty); }
            set { SetValue(SourceDataProperty, value); }
        }
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            //工作流
            if (propertyName == SourceDataProperty.PropertyName)
            {
                // A null SourceData empties the list.
                this.xListWorkFlowHistory.ItemsSource = this.SourceData?.WorkflowHistory;
            }
        }
    }
}
