using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using IxsaVik.Control;

[assembly: ExportRenderer(typeof(NewButton), typeof(IxsaVik.Droid.NewButtonRenderer))]
namespace IxsaVik.Droid
{
	public class NewButtonRenderer : ButtonRenderer
	{
		public NewButtonRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
		{
			base.OnElementChanged(e);
			var button = e.NewElement as NewButton;
			// Down is forwarded as a press; Up, or a cancelled touch such as one taken over by a
			// scroll, as a release.
			Control.Touch += delegate (object sender, Android.Views.View.TouchEventArgs args)
			{
				//按下按钮触发
				if (args.Event.Action == MotionEventActions.Down)
				{
					button.OnPressed();
				}

				//释放按钮触发
				else if (args.Event.Action == MotionEventActions.Up || args.Event.Action == MotionEventActions.Cancel)
				{
					button.OnReleased();
				}
			};
		}
	}
}
