// Stand-in for ZXing.Net.Mobile (not served here): the scanner view, its overlay and options.
// The camera is a device: the camera stand-in hands what it sees to See(text), and the view raises
// OnScanResult with a ZXing.Net Result while it scans and analyses.
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public bool? AutoRotate { get; set; }
        public bool? UseFrontCameraIfAvailable { get; set; }
        public bool? TryInverted { get; set; }
        public bool? TryHarder { get; set; }
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
    }
}

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        public MobileBarcodeScanningOptions Options { get; set; }
        public bool IsScanning { get; set; }
        public bool IsAnalyzing { get; set; } = true;
        public bool IsTorchOn { get; set; }

        /// <summary>The camera sees a QR code with this text.</summary>
        public bool See(string text)
        {
            if (!IsScanning || !IsAnalyzing)
                return false;
            OnScanResult?.Invoke(new Result(text, null, null, BarcodeFormat.QR_CODE));
            return true;
        }
    }

    public delegate void FlashButtonClickedDelegate(Button sender, EventArgs e);

    public class ZXingDefaultOverlay : Grid
    {
        private readonly Label _top = new Label { HorizontalTextAlignment = TextAlignment.Center };
        private readonly Label _bottom = new Label { HorizontalTextAlignment = TextAlignment.Center };
        private readonly Button _flash = new Button { Text = "Flash", IsVisible = false };

        public event FlashButtonClickedDelegate FlashButtonClicked;

        public ZXingDefaultOverlay()
        {
            Children.Add(new StackLayout { Children = { _top, _flash, _bottom } });
            _flash.Clicked += (s, e) => FlashButtonClicked?.Invoke(_flash, e);
        }

        public string TopText { get => _top.Text; set => _top.Text = value; }
        public string BottomText { get => _bottom.Text; set => _bottom.Text = value; }
        public bool ShowFlashButton { get => _flash.IsVisible; set => _flash.IsVisible = value; }
    }

    public class ZXingScannerPage : ContentPage { }
}
