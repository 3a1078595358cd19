/*
 * Receives a document address at construction, hands it to a view model and makes that view model
 * the page's binding context. The view model keeps the address and an error flag that is set
 * whenever a blank address is assigned, and it raises change notifications so bound controls
 * follow both values.
 */
using IxsaVik.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocViewPage : ContentPage
    {
        //-------------------------------------------------------------------
        public DocViewPage(string docUrl)
        {
            InitializeComponent();

            var viewModel = new DocViewPageViewModel(this);
            // Assigning through the property, rather than the field, runs the setter's blank
            // check, so the error flag is already set before the page binds to the view model.
            viewModel.Url = docUrl;

            this.BindingContext = viewModel;
        }

        //-------------------------------------------------------------------  
        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }
    }

    //----------------------------------------------------------------------
    public class DocViewPageViewModel : ViewModeBase
    {
        //---------------------------------------------------------
        public DocViewPageViewModel(Page page) : base(page)
        {
        }

        //---------------------------------------------------------
        bool _IsErrorMessageShow;
        public bool IsErrorMessageShow
        {
            get
            {
                return _IsErrorMessageShow;
            }
        }

        //---------------------------------------------------------
        string _Url = string.Empty;
        public string Url
        {
            get
            {
                return _Url;
            }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    // A blank value leaves _Url at its previous value (initially empty) and raises
                    // no Url notification.
                    _IsErrorMessageShow = true;
                }
                else
                {
                    _IsErrorMessageShow = false;
                    _Url = value;
                    OnPropertyChanged(nameof(Url));
                }

                // Raised on both branches, because IsErrorMessageShow has no setter and bound
                // views learn of its change only through this call.
                OnPropertyChanged(nameof(IsErrorMessageShow));
            }
        }

    }
}
