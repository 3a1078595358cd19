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
            // True only when the value is null or its string form is empty; e.g. null and "" give
            // true, "0" gives false.
            if (string.IsNullOrEmpty(value?.ToString()))
                return true;
            else
                return false;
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
