using IxsaVik.Entity;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik.XamlMarkupExtensions
{
    [ContentProperty("Source")]
    public class NullValueBoolConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType,
              object parameter, CultureInfo culture)
        {
            // True only when the value has a non-empty string form, so a bound label shows only
            // with a value; e.g. null and "" give false, "0" gives true.
            if (string.IsNullOrEmpty(value?.ToString()))
                return false;
            else
                return true;
        }
        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returning itself lets XAML use it inline as {localConvert:NullValueBoolConverter}.
        /// </summary>
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

    }
}
