// Stand-in for Xam.Plugin.TabView (not served here): a row of tab headers over the selected tab's
// content; tapping a header shows its tab.
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Xam.Plugin.TabView
{
    public class TabItem
    {
        public TabItem(string headerText, View content)
        {
            HeaderText = headerText;
            Content = content;
        }

        public string HeaderText { get; }
        public View Content { get; }
    }

    public class TabViewControl : ContentView
    {
        private readonly IList<TabItem> _items;
        private readonly StackLayout _headers = new StackLayout { Orientation = StackOrientation.Horizontal };
        private readonly ContentView _body = new ContentView();

        public TabViewControl(IList<TabItem> items, int selectedTabIndex = 0)
        {
            _items = items;
            foreach (var item in items)
            {
                var header = new Button { Text = item.HeaderText };
                header.Clicked += (s, e) => SelectedTabIndex = _items.IndexOf(item);
                _headers.Children.Add(header);
            }
            Content = new StackLayout { Children = { _headers, _body } };
            SelectedTabIndex = selectedTabIndex;
        }

        public int SelectedTabIndex
        {
            get => _items.Select(i => i.Content).ToList().IndexOf(_body.Content);
            set => _body.Content = value >= 0 && value < _items.Count ? _items[value].Content : null;
        }

        public Color HeaderBackgroundColor { get => _headers.BackgroundColor; set => _headers.BackgroundColor = value; }
        /// <summary>
        /// Stored but never applied here; the plugin colours the header text with it and underlines
        /// the selected tab with the next one.
        /// </summary>
        public Color HeaderTabTextColor { get; set; }
        public Color HeaderSelectionUnderlineColor { get; set; }
    }
}
