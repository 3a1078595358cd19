/*
 * Replaces the background of every Xamarin.Forms Frame with a white rounded rectangle that has a
 * soft shadow.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using IxsaVik;
using IxsaVik.Droid;
[assembly: ExportRenderer(typeof(Frame), typeof(MyFrameRenderer))]

namespace IxsaVik
{
	public class MyFrameRenderer : FrameRenderer
	{
		public MyFrameRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
		{
			base.OnElementChanged(e);

			// Eight radii, an x and y pair for each corner, give 8-pixel rounded corners.
			ShapeDrawable shape = new ShapeDrawable(new RoundRectShape(new float[] { 8, 8, 8, 8, 8, 8, 8, 8 }, null, null));
			shape.Paint.AntiAlias = true;
			shape.Paint.SetStyle(Paint.Style.Fill);

			// 设置投影颜色
			shape.Paint.Color = Android.Graphics.Color.White;
			// Blur radius 50 with no offset, in black at alpha 40 out of 255.
			shape.Paint.SetShadowLayer(50, 0, 0, Android.Graphics.Color.Argb(40, 0, 0, 0));

			// 设置软件渲染以支持投影
			SetLayerType(Android.Views.LayerType.Software, null);

			// The 20-pixel inset on each side leaves room around the shape for the shadow to be
			// drawn.
			LayerDrawable drawable = new LayerDrawable(new Drawable[] { shape });
			// InsetX、InsetY，默认的shadow为非对称，所以加上了小小的偏移量使得左右上下一致，视觉效果的左右列对称
			drawable.SetLayerInset(0, 20, 20, 20, 20);

			// Assigning Background replaces whatever the base Frame renderer drew as the
			// background.
			Background = drawable;
		}
	}
}
