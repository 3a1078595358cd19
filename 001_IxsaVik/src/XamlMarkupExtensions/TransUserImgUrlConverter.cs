using IxsaVik.Entity;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace IxsaVik.XamlMarkupExtensions
{
    /// <summary>
    /// 用户ID转为用户头像地址
    /// </summary>
    public class TransUserImgUrlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The format takes UnitNumber as {0} and the bound value as {1}. A null value formats
            // as an empty string.
            return string.Format(NiAppBase.UserLogoUrl, NiAppBase.UnitNumber, value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
