/*
 * A content page that holds a settable action and a bindable boolean flag, false by default and
 * bound one-way; nothing in this class reads either of them.
 */
using System;
using Xamarin.Forms;

namespace IxsaVik.Control
{
    public class CoolContentPage : ContentPage
    {
        public Action CustomBackButtonAction { get; set; }

        public static readonly BindableProperty EnableBackButtonOverrideProperty =
            BindableProperty.Create(nameof(EnableBackButtonOverride), typeof(bool),
                typeof(CoolContentPage), false, BindingMode.OneWay);

        public bool EnableBackButtonOverride
        {
            get { return (bool)GetValue(EnableBackButtonOverrideProperty); }
            set { SetValue(EnableBackButtonOverrideProperty, value); }
        }
    }
}
