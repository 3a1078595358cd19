using System;
using System.Globalization;
using Xamarin.Forms;

namespace IxsaVik.XamlMarkupExtensions
{
    /// <summary>
    /// 附件路径是否为图片（语音文件为 .mp3，其余附件为图片）
    /// </summary>
    public class TransUploadImgUrlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var path = value as string;
            // Null or empty gives false. The ".mp3" match is case-sensitive and can sit anywhere,
            // so "a.MP3" counts as an image.
            return !string.IsNullOrEmpty(path) && path.IndexOf(".mp3") == -1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
