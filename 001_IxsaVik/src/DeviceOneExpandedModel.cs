/*
 * Groups an Expanded flag with two Xamarin.Forms StackLayouts, a title bar and a body.
 */
using Xamarin.Forms;

namespace IxsaVik
{
    public class DeviceOneExpandedModel
    {

        public bool Expanded { get; set; }

        public StackLayout TitleBar { get; set; }

        public StackLayout Body { get; set; }

    }
}
