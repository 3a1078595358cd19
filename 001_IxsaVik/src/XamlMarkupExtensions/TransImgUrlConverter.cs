/*
 * Turns an image path into a cached snapshot key for binding. It returns "probe" when the path is
 * empty, when its first dot is past index 0, or when the built URL has no entry in
 * Files.dicSnapshotCache.
 */
using IxsaVik.Entity;
using IxsaVik.ViewModel;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik.XamlMarkupExtensions
{
    /// <summary>
    /// 将String转为ImageSource
    /// </summary>
    [ContentProperty("Source")]
    public class TransImgUrlConverter : IValueConverter
    {
        public object Convert(object obj, Type targetType, object parameter, CultureInfo culture)
        {
            string param = (string)obj;
            if (string.IsNullOrEmpty(param))
                return "probe";


            int firstIndex = param.IndexOf(".");
            // Only the first dot counts: "a.png" returns "probe", while ".png" or "abc" go on to
            // the lookup.
            if (firstIndex > 0)
                return "probe";


            // Cache entries must be stored under this full URL form, starting with
            // NiServers.BaseURL, or the lookup misses.
            string url = NiServers.BaseURL + "/api/Files/GetImgStream?imgPath=" + param;
            
            string snapshotKey = Files.dicSnapshotCache.ContainsKey(url) ? Files.dicSnapshotCache[url] : "probe";
            return snapshotKey;
        }

        public object ConvertBack(object obj, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
