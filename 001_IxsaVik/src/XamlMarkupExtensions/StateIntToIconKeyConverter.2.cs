using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Iconize;

namespace IxsaVik.XamlMarkupExtensions
{
    /// <summary>
    /// Maps a run state number to an icon key; unlisted states return null so no icon shows.
    /// </summary>
    public class StateIntToIconKeyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed int; a null or another numeric type throws on unboxing.
            switch ((int)value)
            {
                case (int)Entity.RunStateType.Successed:
                    return "fa-check-circle";
                case (int)Entity.RunStateType.Busy:
                    return "fa-info-circle";
                    case (int)Entity.RunStateType.Error:
                    return "fa-times-circle";
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
