/*
 * When the effect is attached, applies a ShadowEffect's radius, offsets and colour as a shadow
 * layer on the label's Android TextView. Any error is written to the console.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


namespace IxsaVik
{
	public class LabelShadowEffect : PlatformEffect
	{
		protected override void OnAttached()
		{
			try
			{
				// Uses the first ShadowEffect on the element; without one, nothing changes.
				var effect = (ShadowEffect)Element.Effects.FirstOrDefault(e => e is ShadowEffect);

				if (effect != null)
				{
					// If the control is not a TextView, the cast gives null, the call below
					// throws, and the catch logs it.
					var control = this.Control as Android.Widget.TextView;
					var radius = effect.Radius;
					var distanceX = effect.DistanceX;
					var distanceY = effect.DistanceY;
					Android.Graphics.Color color = effect.Color.ToAndroid();

					control.SetShadowLayer(radius, distanceX, distanceY, color);
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("Cannot set property on attached control. Error: {0}", ex.Message);
			}
		}

		protected override void OnDetached()
		{
		}
	}
}
