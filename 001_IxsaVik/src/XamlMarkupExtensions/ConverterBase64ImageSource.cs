/*
 * Turns a Base64 string bound from XAML into an image source, in one direction only. A null value
 * gives no image, a non-string value fails the cast, and malformed Base64 throws FormatException.
 */
using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik.XamlMarkupExtensions
{
    public class ConverterBase64ImageSource : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string imageString = (string)value;
            if (imageString == null)
            {
              return null;
            }

            byte[] imageBytes = System.Convert.FromBase64String(imageString);

            // The bytes are decoded once. The factory builds a fresh MemoryStream each time the
            // image source asks for one.
            return ImageSource.FromStream(() => new MemoryStream(imageBytes));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
