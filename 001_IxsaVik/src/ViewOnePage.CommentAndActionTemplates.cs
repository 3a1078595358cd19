/*
 * Builds the row templates for two lists on this page. The first is an uploaded-item cell with a
 * header line, an optional image, an optional voice area and a row of buttons. The second is an
 * action cell that holds a single badge button. Each template factory builds a fresh control tree
 * for every cell and binds it to the item's properties. Converters on the item's xPath decide
 * whether the media rows and the play button are shown. Clicks go to handlers on the page, and
 * each handler gets the item's value through a bound parameter.
 */
using Acr.UserDialogs;
using FFImageLoading.Forms;
using IxsaVik.Camera;
using IxsaVik.CustomControls;
using IxsaVik.Extensions;
using IxsaVik.FormPlugin;
using IxsaVik.XamlMarkupExtensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxsaVik
{
	public partial class ViewOnePage : ContentPage, ICameraCallback
    {
        
      
        IUserDialogs dialogs = UserDialogs.Instance;

        /// <summary>
        /// Static, so every cell uses the same colour, and both buttons in the upload template
        /// share it.
        /// </summary>
        static readonly Color ButtonBackColor = Color.FromHex("#3B5998");

        DataTemplate CreateUploadItemTemplate()
        {
            // The lambda runs once for each cell the list creates. The controls and the Clicked
            // subscriptions inside it therefore belong to that cell alone.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // Row 0 is a fixed 30-unit header, rows 1 and 2 size to the image and voice
                // content, and row 3 is a fixed 45-unit button bar.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });

                // The user name, time and content labels sit side by side in row 0, in that order.
                var headerLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(headerLayout, 0);

                var lblUser = new Label
                {
                    Margin = new Thickness(0, 0, 4, 0),
                    VerticalOptions = LayoutOptions.Center
                };
                lblUser.SetBinding(Label.TextProperty, "UserFullName");
                headerLayout.Children.Add(lblUser);

                var lblTime = new Label
                {
                    Margin = new Thickness(0, 0, 4, 0),
                    VerticalOptions = LayoutOptions.Center
                };
                lblTime.SetBinding(Label.TextProperty, "CreateTime");
                headerLayout.Children.Add(lblTime);

                var lblContent = new Label
                {
                    VerticalOptions = LayoutOptions.Center
                };
                lblContent.SetBinding(Label.TextProperty, "ContentText");
                headerLayout.Children.Add(lblContent);
                grid.Children.Add(headerLayout);

                // The image is requested at 100 by 100, and DownsampleToViewSize decodes it at
                // that size rather than at full resolution.
                var image = new CachedImage
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 100,
                    HeightRequest = 100,
                    DownsampleToViewSize = true,
                    ErrorPlaceholder = "png"
                };
                // One xPath feeds two bindings. One converter turns it into the image source and a
                // second converter sets the image's visibility.
                image.SetBinding(CachedImage.SourceProperty, new Binding("xPath", converter: new TransImgUrlConverter()));
                Grid.SetRow(image, 1);
                image.SetBinding(VisualElement.IsVisibleProperty, new Binding("xPath", converter: new TransUploadImgUrlConverter()));
                grid.Children.Add(image);

                var voiceLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Orientation = StackOrientation.Vertical
                };
                Grid.SetRow(voiceLayout, 2);
                // The voice area and the play button share the same visibility converter on xPath,
                // so they appear or hide together.
                voiceLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("xPath", converter: new TransUploadVoiceUrlConverter()));

                var lblVoice = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                    Text = "此处是语音文件"
                };
                voiceLayout.Children.Add(lblVoice);
                grid.Children.Add(voiceLayout);

                var buttonLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill
                };
                Grid.SetRow(buttonLayout, 3);

                var btnListen = new Button
                {
                    HorizontalOptions = LayoutOptions.Center,
                    BackgroundColor = ButtonBackColor,
                    TextColor = Color.White,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Button)),
                    Text = "播放"
                };
                // No Command is bound, so CommandParameter only carries the item's xPath as data
                // for the handler to read from the sending button.
                btnListen.Clicked += btnListenOneVoice;
                btnListen.SetBinding(Button.CommandParameterProperty, "xPath");
                btnListen.SetBinding(VisualElement.IsVisibleProperty, new Binding("xPath", converter: new TransUploadVoiceUrlConverter()));
                buttonLayout.Children.Add(btnListen);

                var btnDelete = new Button
                {
                    HorizontalOptions = LayoutOptions.Center,
                    BackgroundColor = ButtonBackColor,
                    TextColor = Color.White,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Button)),
                    Text = "删除"
                };
                btnDelete.Clicked += btnDeleteOneVoice;
                // Delete passes xGuid rather than the path. It has no visibility binding, so it
                // shows on every row.
                btnDelete.SetBinding(Button.CommandParameterProperty, "xGuid");
                buttonLayout.Children.Add(btnDelete);
                grid.Children.Add(buttonLayout);

                return new ViewCell { View = grid };
            });
        }

        DataTemplate CreateActionButtonTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();

                // The badge text shows the item's Title.
                var badgeButton = new BadgeButton3();
                badgeButton.SetBinding(BadgeButton3.BadgeTextProperty, "Title");
                // The path "." binds the whole item, so ShowOneActionUI receives the item itself
                // as the click parameter.
                badgeButton.SetBinding(BadgeButton3.ClickParameterProperty, ".");
                badgeButton.Margin = new Thickness(0, 0, 0, 0);
                badgeButton.Clicked += ShowOneActionUI;
                // SetValue gives a fixed white badge text colour rather than a binding.
                badgeButton.SetValue(BadgeButton3.BadgeTextColorProperty, Color.White);
                badgeButton.VerticalOptions = LayoutOptions.Center;
                badgeButton.BackgroundColor = Color.Transparent;
                grid.Children.Add(badgeButton);

                return new ViewCell { View = grid };
            });
        }
    }
}
