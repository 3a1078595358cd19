using System;
using System.Globalization;
using Xamarin.Forms;

namespace IxsaVik.XamlMarkupExtensions
{
    /// <summary>
    /// 数字是否大于0
    /// </summary>
    public class IntToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null gives false. Numbers and numeric strings work ("3" gives true); any other value
            // throws instead of giving false.
            return value != null && System.Convert.ToDecimal(value) > 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
