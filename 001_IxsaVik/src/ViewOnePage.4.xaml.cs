using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxsaVik.Models;
using IxsaVik.Camera;
using Acr.UserDialogs;

namespace IxsaVik
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewOnePage : ContentPage, ICameraCallback
    {
    }
}
