/*
 * Shows a full-screen QR-code scanner and hands the first decoded text to a ScanProxy page. The
 * constructor builds a scanner view limited to QR codes and a default overlay with an extra torch
 * button. It stacks both in a Grid and wires the scan handler. The camera runs only between
 * OnAppearing and OnDisappearing. When a code is read, the handler moves to the main thread, stops
 * analysis, pushes ScanProxy and then removes this page from the stack, so going back from the
 * result skips the scanner.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using ZXing.Mobile;
using Xamarin.Forms.Xaml;
using ZXing;

namespace IxsaVik
{
    public class CustomScanPage : ContentPage
    {
        ZXingScannerView zxing;

        ZXingDefaultOverlay overlay;
        public CustomScanPage()
        {
            // TryHarder and TryInverted make each frame slower to decode in exchange for reading
            // harder codes, including light-on-dark ones.
            zxing = new ZXingScannerView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "zxingScannerView",
                Options = new MobileBarcodeScanningOptions
                {
                    AutoRotate = true,
                    UseFrontCameraIfAvailable = false,
                    TryInverted = true,
                    TryHarder = true,
                    PossibleFormats = new List<BarcodeFormat>
                    {
                        ZXing.BarcodeFormat.QR_CODE
                    }
                },

            };

            // The result can arrive off the UI thread, and navigation has to run on it, so the
            // work is marshalled there.
            zxing.OnScanResult += (result) =>
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Analysis stops before navigating so repeated detections of the same code do
                    // not push more pages; detections already queued before that find it stopped.
                    if (!zxing.IsAnalyzing)
                        return;
                    zxing.IsAnalyzing = false;

                    //关闭弹窗页面
                    await Navigation.PushAsync(new ScanProxy(result.Text));
                    // The removal happens after the push completes, when this page is no longer on
                    // top of the stack.
                    Navigation.RemovePage(this);
                });

            //创建默认布局
            overlay = new ZXingDefaultOverlay()
            {
                TopText = "扫一扫",
                BottomText = "将二维码放入框内，即可自动扫描",
                ShowFlashButton = false,
                AutomationId = "zxingDefaultOverlay"
            };
            // The overlay's own flash button is hidden by ShowFlashButton = false, so the button
            // added below is the visible torch control.
            overlay.FlashButtonClicked += (Xamarin.Forms.Button sender, EventArgs e) =>
            {
                zxing.IsTorchOn = !zxing.IsTorchOn;
            };

            //添加自定义样式
            Xamarin.Forms.Button button = new Xamarin.Forms.Button
            {
                Text = "照亮",
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Xamarin.Forms.Color.FromHex("#fa3c4c"),
                TextColor = Color.White
            };

            button.Clicked += (object sender, EventArgs e) =>
            {

                // Each tap flips the torch, so the same button both turns it on and turns it off.
                zxing.IsTorchOn = !zxing.IsTorchOn;
            };

            // The button goes into the overlay so it is drawn over the camera preview, and
            // VerticalOptions.Start pins it to the top.
            overlay.Children.Add(button);

            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Later Grid children are drawn on top, so the scanner must be added before the
            // overlay.
            grid.Children.Add(zxing);
            grid.Children.Add(overlay);

            Content = grid;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The camera starts each time the page becomes visible.
            zxing.IsScanning = true;
        }

        protected override void OnDisappearing()
        {
            // The camera stops when another page covers this one.
            zxing.IsScanning = false;
            base.OnDisappearing();
        }
    }
}
