#region USING

using IxsaVik.Camera;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace IxsaVik
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewOnePage : ContentPage, ICameraCallback
    {
    }
}
