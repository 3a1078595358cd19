/*
 * Shows a single image, taken either from base64 text or from a URI string, as chosen by the
 * isPath flag. The page stores the input, sets the view model as its binding context, and on
 * appearing passes the input to the matching view-model property. That property's setter converts
 * the input into an ImageSource and raises PropertyChanged for the input property and for Image.
 * Conversion errors surface from OnAppearing as an alert.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageViewPage : ContentPage
    {
        private bool _IsPath = false;
        private string _Base64Image = string.Empty;
        private string _ImagePath = string.Empty;

        /// <summary>
        /// When isPath is true, base64picture holds a URI string, otherwise base64 text. Only one
        /// of the two fields is filled.
        /// </summary>
        public ImageViewPage(string base64picture, bool isPath = false)
        {
            if (!isPath)
            {
                _Base64Image = base64picture;
            }
            else
            {
                _ImagePath = base64picture;
            }

            _IsPath = isPath;
            // The binding context is set before InitializeComponent, so the markup's bindings
            // already have the view model when they load.
            this.BindingContext = new ImageFullViewPageViewModel();

            InitializeComponent();
        }

        protected async override void OnAppearing()
        {
            // Invalid base64 text or a malformed URI makes the setter throw. The exception is
            // caught here and shown as an alert, and Image keeps its previous value.
            try
            {
                var viewModel = (ImageFullViewPageViewModel)this.BindingContext;
                if (!_IsPath)
                {
                    viewModel.Base64Image = _Base64Image;
                }
                else
                {
                    viewModel.ImagePath = _ImagePath;
                }
            }
            catch (Exception ex)
            {
                await UserDialogs.Instance.AlertAsync(ex.Message, "提示", "确定");
            }
        }
    }

    public class ImageFullViewPageViewModel : INotifyPropertyChanged
    {
        private string imagePath = string.Empty;
        private string _Base64Image = string.Empty;
        private ImageSource image;
        public ImageFullViewPageViewModel()
        {
        }

        public string ImagePath
        {
            get
            {
                return imagePath;
            }
            set
            {
                imagePath = value;
                OnPropertyChanged("ImagePath");
                // new Uri accepts only an absolute URI, so an empty or relative path throws here
                // before Image changes.
                Image = ImageSource.FromUri(new Uri(imagePath));
            }
        }

        public string Base64Image
        {
            get
            {
                return _Base64Image;
            }
            set
            {
                _Base64Image = value;
                OnPropertyChanged("Base64Image");
                // Invalid base64 throws FormatException here, after Base64Image has already been
                // updated and announced but before Image changes.
                var imageBytes = Convert.FromBase64String(_Base64Image);
                // Each load of the source gets a fresh stream over the same bytes.
                Image = ImageSource.FromStream(() => new MemoryStream(imageBytes));
            }
        }

        /// <summary>
        /// Image is the property the view displays. Both input setters replace it, and its own
        /// setter raises the notification that makes bound views reload.
        /// </summary>
        public ImageSource Image
        {
            get
            {
                return image;
            }
            set
            {
                image = value;
                OnPropertyChanged("Image");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Prop Changed Notify.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate to a local first means that if the last handler unsubscribes
            // between the check and the call, the call cannot hit null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));                
            }
        }
    }
}
