/*
 * Extends the Xamarin.Forms Editor with bindable border colour, border width, corner radius, a
 * curved-corner switch and placeholder text. Each value is a CLR property that wraps GetValue and
 * SetValue on its BindableProperty. The class only stores these values; nothing in it draws them.
 */
using Xamarin.Forms;

namespace IxsaVik.CustomControls
{
    public class CustomEditor : Editor
    {
        /// <summary>
        /// The border colour defaults to gray.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create("BorderColor", typeof(Color), typeof(CustomEntry), Color.Gray);

        /// <summary>
        /// Defaults to an empty string, so Placeholder reads as empty rather than null until it is
        /// set.
        /// </summary>
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create<CustomEditor, string>(view => view.Placeholder, string.Empty);

        /// <summary>
        /// Device.OnPlatform takes the iOS, Android and Windows Phone values in that order. The
        /// default width is therefore 1 on iOS and 2 on the other two.
        /// </summary>
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create("BorderWidth", typeof(int), typeof(CustomEntry), Device.OnPlatform<int>(1, 2, 2));

        /// <summary>
        /// In the same platform order, the default radius is 6 on iOS and 7 on Android and Windows
        /// Phone.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create("CornerRadius", typeof(double), typeof(CustomEntry), Device.OnPlatform<double>(6, 7, 7));

        /// <summary>
        /// Curved corners are on by default.
        /// </summary>
        public static readonly BindableProperty IsCurvedCornersEnabledProperty = BindableProperty.Create("IsCurvedCornersEnabled", typeof(bool), typeof(CustomEntry), true);

        public Color BorderColor
        {
            get
            {
                return (Color)GetValue(BorderColorProperty);
            }
            set
            {
                SetValue(BorderColorProperty, value);
            }
        }

        public int BorderWidth
        {
            get
            {
                return (int)GetValue(BorderWidthProperty);
            }
            set
            {
                SetValue(BorderWidthProperty, value);
            }
        }

        public double CornerRadius
        {
            get
            {
                return (double)GetValue(CornerRadiusProperty);
            }
            set
            {
                SetValue(CornerRadiusProperty, value);
            }
        }

        public bool IsCurvedCornersEnabled
        {
            get
            {
                return (bool)GetValue(IsCurvedCornersEnabledProperty);
            }
            set
            {
                SetValue(IsCurvedCornersEnabledProperty, value);
            }
        }

        public string Placeholder
        {
            get
            {
                return (string)GetValue(PlaceholderProperty);
            }
            set
            {
                SetValue(PlaceholderProperty, value);
            }
        }

    }
}
