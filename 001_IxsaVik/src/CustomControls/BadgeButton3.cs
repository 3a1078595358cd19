using System;
using IxsaVik.XamlMarkupExtensions;
using Xamarin.Forms;

namespace IxsaVik.CustomControls
{
    /// <summary>
    /// 带角标文字的按钮；点击时把 ClickParameter 交给 Clicked 的处理者
    /// </summary>
    public class BadgeButton3 : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(BadgeButton3), default(string));
        public static readonly BindableProperty BadgeTextProperty = BindableProperty.Create("BadgeText", typeof(string), typeof(BadgeButton3), default(string));
        public static readonly BindableProperty BadgeTextColorProperty = BindableProperty.Create("BadgeTextColor", typeof(Color), typeof(BadgeButton3), Color.White);
        public static readonly BindableProperty ClickParameterProperty = BindableProperty.Create("ClickParameter", typeof(object), typeof(BadgeButton3), default(object));

        public event EventHandler Clicked;

        public BadgeButton3()
        {
            var button = new Button();
            button.SetBinding(Button.TextProperty, new Binding("Text", source: this));
            button.SetBinding(IsVisibleProperty, new Binding("Text", source: this, converter: new NullValueBoolConverter()));
            button.Clicked += (s, e) => Clicked?.Invoke(this, e);
            var badge = new Label { BackgroundColor = Color.FromHex("#FA3C4C"), HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start };
            badge.SetBinding(Label.TextProperty, new Binding("BadgeText", source: this));
            badge.SetBinding(Label.TextColorProperty, new Binding("BadgeTextColor", source: this));
            badge.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Clicked?.Invoke(this, EventArgs.Empty)) });
            Content = new Grid { Children = { button, badge } };
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string BadgeText
        {
            get { return (string)GetValue(BadgeTextProperty); }
            set { SetValue(BadgeTextProperty, value); }
        }

        public Color BadgeTextColor
        {
            get { return (Color)GetValue(BadgeTextColorProperty); }
            set { SetValue(BadgeTextColorProperty, value); }
        }

        public object ClickParameter
        {
            get { return GetValue(ClickParameterProperty); }
            set { SetValue(ClickParameterProperty, value); }
        }
    }

    /// <summary>
    /// 工作台的工单按钮：ClickParameter 为流程类型
    /// </summary>
    public class BadgeButton2 : BadgeButton3
    {
    }
}
