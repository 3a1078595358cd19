using System.Windows.Input;
using Xamarin.Forms;

namespace IxsaVik.CustomControls
{
    /// <summary>
    /// 可点击的标签：点击时以 CommandParameter 执行 Command
    /// </summary>
    public class CustomLabel : Label
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(CustomLabel), default(ICommand));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(CustomLabel), default(object));

        public CustomLabel()
        {
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Command?.Execute(CommandParameter)) });
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }
    }
}
