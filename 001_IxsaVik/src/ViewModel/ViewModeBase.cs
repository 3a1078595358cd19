/*
 * Base for the view models: keeps the page passed at construction and raises PropertyChanged,
 * using the caller's member name when no property name is given.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace IxsaVik.ViewModel
{
    public class ViewModeBase : INotifyPropertyChanged
    {
        protected Page page;

        public ViewModeBase(Page _page)
        {
            page = _page;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler changed = PropertyChanged;
            changed?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
