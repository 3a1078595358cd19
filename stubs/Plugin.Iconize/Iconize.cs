// Stand-in for Plugin.Iconize and Plugin.Iconize.Fonts (not served here): IconImage is a Forms
// Image that holds its icon key ("fa-...") and colour; the headless screen shows the key.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Plugin.Iconize
{
    public interface IIconModule { }

    public static class Iconize
    {
        public static readonly List<IIconModule> Modules = new List<IIconModule>();

        public static void With(IIconModule module) => Modules.Add(module);

        public static void Init(int toolbarResourceId = 0, int tabsResourceId = 0) { }
    }

    public class IconImage : Image
    {
        public static readonly BindableProperty IconProperty =
            BindableProperty.Create(nameof(Icon), typeof(string), typeof(IconImage));

        public static readonly BindableProperty IconColorProperty =
            BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(IconImage), Color.Default);

        public string Icon
        {
            get => (string)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public Color IconColor
        {
            get => (Color)GetValue(IconColorProperty);
            set => SetValue(IconColorProperty, value);
        }
    }
}

namespace Plugin.Iconize.Fonts
{
    public class FontAwesomeModule : IIconModule { }
}
