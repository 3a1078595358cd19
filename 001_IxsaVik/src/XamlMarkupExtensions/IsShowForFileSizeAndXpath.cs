using IxsaVik.ViewModel.ModelDefine;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace IxsaVik.XamlMarkupExtensions
{
    /// <summary>
    /// 评论是否带有附件（有文件大小和路径）
    /// </summary>
    public class IsShowForFileSizeAndXpath : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var comment = value as UserComment;
            // Gives false for null or a value that is not a UserComment. Both a positive FileSize
            // and a non-empty xPath are needed.
            return comment != null && comment.FileSize > 0 && !string.IsNullOrEmpty(comment.xPath);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
