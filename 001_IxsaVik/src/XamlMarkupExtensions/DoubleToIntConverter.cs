/*
 * Scales a bound double by an optional factor and rounds the result to an int. Converting back
 * divides by the same factor.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik.XamlMarkupExtensions
{
    public class DoubleToIntConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Math.Round rounds halves to even, so 2.25 with parameter "2" gives 4.5 and then 4.
            return (int)System.Math.Round((double)value * GetParameter(parameter));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The result is a double, not an int: 5 with parameter "2" gives 2.5.
            return ((int)value) / GetParameter(parameter);
        }

        private double GetParameter(object parameter)
        {
            if (parameter is double)
                return (double)parameter;
            if (parameter is int)
                return (int)parameter;
            // Strings are parsed with the invariant culture, so "0.5" works whatever the device
            // language. Any other parameter, null included, means a factor of 1.
            if (parameter is string)
                return Double.Parse((string)parameter, CultureInfo.InvariantCulture);

            return 1;
        }
    }
}
