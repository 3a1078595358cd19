/*
 * A button that adds Pressed and Released events, raised only when something calls OnPressed or
 * OnReleased, which subclasses may override.
 */
using System;
using Xamarin.Forms;
namespace IxsaVik.Control
{
    public class NewButton : Button
    {
        public event EventHandler Pressed;
        public event EventHandler Released;
        public virtual void OnPressed() => Pressed?.Invoke(this, EventArgs.Empty);
        public virtual void OnReleased() => Released?.Invoke(this, EventArgs.Empty);
    }
}
