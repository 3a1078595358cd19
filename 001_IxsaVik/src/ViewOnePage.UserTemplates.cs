/*
 * Builds the row templates for this page's lists: one for an already-chosen category row and one
 * for a drawing row. Each template's factory creates a fresh view tree per cell and gets its data
 * through bindings against that cell's item. The drawing row lays out a text column, a red prompt
 * badge that appears only when its flag is true, and a blue tag badge in a fixed-width column.
 */
using FFImageLoading;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using IxsaVik.Camera;
using IxsaVik.CustomControls;
using IxsaVik.Extensions;
using Xamarin.Forms;

namespace IxsaVik
{
    /// <summary>
    /// 全部图纸
    /// </summary>
    public partial class ViewOnePage : ContentPage, ICameraCallback
    {
        /// <summary>
        /// 已选择的分类行
        /// </summary>
        private DataTemplate CreateSelectedItemTemplate()
        {
            // Xamarin.Forms calls this factory for each cell it creates, so rows never share view
            // instances, and every binding below resolves against that row's item.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.Center
                };
                // The single star row and star column make the one child fill the grid, so the
                // 40-high coloured stack spans the full row width.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    BackgroundColor = Color.FromHex("#A3D1D1"),
                    HeightRequest = 40
                };
                Grid.SetColumn(stack, 0);

                var nameLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(10, 0, 0, 0)
                };
                // Path "." binds to the item itself rather than to a property, so the item's own
                // value is displayed.
                nameLabel.SetBinding(Label.TextProperty, ".");
                stack.Children.Add(nameLabel);

                var selectedLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(10, 0, 0, 0),
                    Text = "(已选择)"
                };
                // This label has fixed text and no binding, so every row built from this template
                // shows the same marker after the item name.
                stack.Children.Add(selectedLabel);

                grid.Children.Add(stack);

                return new ViewCell { View = grid };
            });
        }

        /// <summary>
        /// 图纸行
        /// </summary>
        private DataTemplate CreateDrawingItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0
                };
                // The text column takes whatever width the auto prompt column and the 100-wide tag
                // column leave: on a 360-wide row with a 40-wide badge, the text gets 220.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });

                var textLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(10, 0, 0, 0)
                };
                textLabel.SetBinding(Label.TextProperty, "xText");
                Grid.SetColumn(textLabel, 0);
                grid.Children.Add(textLabel);

                var promptFrame = new Frame
                {
                    CornerRadius = 12,
                    BackgroundColor = Color.FromHex("#E50520"),
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(5, 4, 5, 4)
                };
                Grid.SetColumn(promptFrame, 1);
                // The whole badge is hidden or shown through the item's IsVisiblePrompt value; its
                // text comes separately from xPrompt.
                promptFrame.SetBinding(VisualElement.IsVisibleProperty, "IsVisiblePrompt");

                var promptLabel = new Label
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    TextColor = Color.White,
                    FontSize = 10
                };
                Grid.SetColumn(promptLabel, 1);
                promptLabel.SetBinding(Label.TextProperty, "xPrompt");
                promptFrame.Content = promptLabel;
                grid.Children.Add(promptFrame);

                var tagFrame = new Frame
                {
                    CornerRadius = 12,
                    BackgroundColor = Color.FromHex("#008BEF"),
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(10, 4, 10, 4),
                    Margin = new Thickness(0, 0, 5, 0)
                };
                // Unlike the prompt badge, the tag badge has no visibility binding, so it is shown
                // on every row.
                Grid.SetColumn(tagFrame, 2);

                var tagLabel = new Label
                {
                    TextColor = Color.White,
                    FontSize = 10
                };
                tagLabel.SetBinding(Label.TextProperty, "xTag");
                tagFrame.Content = tagLabel;
                grid.Children.Add(tagFrame);

                // The grid is wrapped in a ViewCell because list templates must produce cells, not
                // bare views.
                return new ViewCell { View = grid };
            });
        }
    }
}
