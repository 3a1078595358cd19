using IxsaVik.Extensions;
using Xamarin.Forms;

namespace IxsaVik.FormPlugin
{
    /// <summary>
    /// 用捏合手势缩放、用拖动手势平移其内容
    /// </summary>
    public class PinchAndPanContainer : ContentView
    {
        double startScale = 1, xOffset, yOffset;

        public PinchAndPanContainer()
        {
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinch);
            var pan = new PanGestureRecognizer();
            pan.PanUpdated += OnPanUpdated;
            GestureRecognizers.Add(pan);
        }

        void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (e.Status == GestureStatus.Started)
            {
                startScale = Content.Scale;
            }
            else if (e.Status == GestureStatus.Running)
            {
                // 缩放在 1 到 4 倍之间
                Content.Scale = (Content.Scale + (e.Scale - 1) * startScale).Clamp(1, 4);
            }
        }

        void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            if (e.StatusType == GestureStatus.Running)
            {
                // 平移不超出放大后多出的部分
                Content.TranslationX = (xOffset + e.TotalX).Clamp(-Content.Width * (Content.Scale - 1), 0);
                Content.TranslationY = (yOffset + e.TotalY).Clamp(-Content.Height * (Content.Scale - 1), 0);
            }
            else if (e.StatusType == GestureStatus.Completed)
            {
                xOffset = Content.TranslationX;
                yOffset = Content.TranslationY;
            }
        }
    }
}
