/*
 * Maps a file extension or file kind, bound from XAML, to a Font Awesome icon class name. Matching
 * ignores case, so "PDF" and "pdf" both give fa-file-pdf-o. The text must be bare, since ".pdf"
 * falls to the default. Null, "unknow" and every unlisted value give the generic fa-file-o.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik.XamlMarkupExtensions
{
    public class FileIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // Any non-null value is first turned into text and lowercased with the current
                // culture, so a number such as 7 simply falls to the default.
                switch (System.Convert.ToString(value).ToLower())
                {
                    case "doc":
                    case "docx":
                    case "rtf":
                        return "fa-file-word-o";

                    case "ppt":
                    case "pptx":
                        return "fa-file-powerpoint-o";

                    case "pdf":
                        return "fa-file-pdf-o";

                    case "xls":
                    case "xlsx":
                        return "fa-file-excel-o";

                    case "bmp":
                    case "gif":
                    case "jpg":
                    case "png":
                    case "tif":
                    case "tiff":
                        return "fa-file-image-o";

                    case "rar":
                    case "zip":
                        return "fa-file-archive-o";

                    case "asp":
                    case "aspx":
                    case "cs":
                    case "htm":
                    case "html":
                    case "js":
                    case "json":
                    case "sql":
                    case "xml":
                    case "vb":
                        return "fa-file-code-o";

                    // Executables and libraries share the archive icon with rar and zip.
                    case "dll":
                    case "exe":
                        return "fa-file-archive-o";

                    case "ini":
                    case "txt":
                        return "fa-file-text";
                    
                    // "manual" and "video" are kinds rather than extensions, and they get the
                    // pencil and video icons.
                    case "manual":
                        return "fa-pencil-square-o";

                    case "video":
                        return "fa-file-video-o";
                    case "unknow":
                        return "fa-file-o";
                    default:
                        return "fa-file-o";
                }
            }

            return "fa-file-o";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Display only: converting an icon name back is not supported.
            throw new NotSupportedException();
        }
    }
}
