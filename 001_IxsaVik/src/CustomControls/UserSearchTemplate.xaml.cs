/*
 * Provides a user-search view whose binding context is a UserSearchTemplateViewModel created in
 * the constructor. When the list selection changes, the handler copies the view model's selected
 * user into the bindable SelectedUser property and then raises OnSelected.
 */
using IxsaVik.ViewModel;
using IxsaVik.ViewModel.ModelDefine;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserSearchTemplate : ContentView
    {
        public UserSearchTemplate()
        {
            InitializeComponent();
            var parentPage = (Page)this.Parent;
            this.BindingContext = new UserSearchTemplateViewModel(parentPage);
        }

        public static readonly BindableProperty SelectedUserProperty =
             BindableProperty.Create("SelectedUser",
                 typeof(User),
                 typeof(UserSearchTemplate),
                 null, BindingMode.TwoWay);//双向绑定  


        public User SelectedUser
        {
            get { return (User)GetValue(SelectedUserProperty); }
            set { SetValue(SelectedUserProperty, value); }
        }

        public event EventHandler OnSelected;

        private void listViewForSearchUser_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var context = (UserSearchTemplateViewModel)this.BindingContext;
            // A null selection, as when the list is cleared, leaves SelectedUser unchanged and
            // raises no event.
            if(context.SelectedItem != null)
            {
                // This is set before OnSelected is raised so that handlers read the new user.
                this.SelectedUser = context.SelectedItem;
                OnSelected?.Invoke(this, new EventArgs());
            }
        }

    }
}
