/*
 * Tells bindings whether a user id equals the current user's id, ignoring case, so "ABC" matches
 * "abc". Null compares as an empty string and matches only an empty current id.
 */
using System;
using System.Globalization;
using IxsaVik.Entity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik.XamlMarkupExtensions
{
    public class IsCurrentUserConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((value ?? string.Empty) as string).Equals(NiAppBase.CurrentUser.xUserId, StringComparison.CurrentCultureIgnoreCase);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The reverse direction runs the same comparison and returns a bool.
            return ((value ?? string.Empty) as string).Equals(NiAppBase.CurrentUser.xUserId, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
