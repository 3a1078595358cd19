/*
 * Code-behind for a Xamarin.Forms content page; its constructor is empty, so creating the page
 * runs no setup.
 */
using ZXing.Net.Mobile.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using IxsaVik.Core;
using IxsaVik.ViewModel;

namespace IxsaVik
{
    public partial class ProblemViewPagexaml : ContentPage
    {
        public ProblemViewPagexaml()
        {
        }
    }
}
