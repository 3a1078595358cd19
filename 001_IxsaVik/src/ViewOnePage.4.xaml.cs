using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxsaVik.Camera;
using Acr.UserDialogs;

namespace IxsaVik
{
    public partial class ViewOnePage : ContentPage, ICameraCallback
    {
    }
}
