#region USING

using IxsaVik.Camera;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace IxsaVik
{
    public partial class ViewOnePage : ContentPage, ICameraCallback
    {
    }
}
