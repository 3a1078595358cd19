/*
 * Holds the bindable state of a QR scanning page: the top and bottom captions, whether the flash
 * button shows, the last scan result, and two flags that start true and are switched off once a
 * code is handled. QRScanResultCommand clears both flags, then on the main thread pops the page
 * from App.Navigation and raises OnComplated. A listener can therefore read Result after the scan
 * page has closed.
 */
using System;
using Xamarin.Forms;
using ZXing;

namespace IxsaVik.ViewModel
{
    public class ScanPageViewModel : ViewModeBase
    {
        public ScanPageViewModel(Page page) : base(page)
        {
        }

        /// <summary>
        /// Raised with empty EventArgs, and only after the page has been popped; nothing is raised
        /// when no handler is attached.
        /// </summary>
        public event EventHandler OnComplated;

        private String _topText = "扫描二维码";

        public String TopText
        {
            get { return _topText; }
            set
            {
                _topText = value; OnPropertyChanged("TopText");
            }
        }

        private String _bottomText = "自动扫描";

        public String BottomText
        {
            get { return _bottomText; }
            set
            {
                _bottomText = value;
                OnPropertyChanged("BottomText");
            }
        }

        private bool _flashButtonVisible = true;

        public bool ShowFlashButton
        {
            get { return _flashButtonVisible; }
            set
            {
                // Only a real change raises a notification, unlike the other setters in this
                // class, which notify on every assignment.
                if (!Equals(_flashButtonVisible, value))
                {
                    _flashButtonVisible = value;

                    OnPropertyChanged(nameof(ShowFlashButton));
                }
            }
        }

        private bool cameraFlashLightOn = true;

        public Result Result { get; set; }

        private bool _isAnalyzing = true;

        public bool IsAnalyzing
        {
            get { return _isAnalyzing; }
            set
            {
                _isAnalyzing = value;
                OnPropertyChanged("IsAnalyzing");
            }
        }

        private bool _isScanning = true;

        public bool IsScanning
        {
            get { return _isScanning; }
            set
            {
                _isScanning = value;
                OnPropertyChanged("IsScanning");
            }
        }

        public Command QRScanResultCommand
        {
            get
            {
                // Each read of this property builds a new Command instance. Both flags are cleared
                // at once, before the navigation work is queued to the main thread.
                return new Command(() =>
                {
                    IsAnalyzing = false;
                    IsScanning = false;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await App.Navigation.PopAsync();
                        IsAnalyzing = false;

                        if (OnComplated != null)
                        {
                            OnComplated(this, new EventArgs());
                        }

                    });
                });
            }
        }
    }
}
