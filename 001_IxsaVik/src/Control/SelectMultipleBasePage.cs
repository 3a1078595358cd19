/*
 * Wraps each given item in its own selection flag, copied from the item's IsSelected, and shows
 * the wrappers in a list where a tap flips that item's flag. Two toolbar buttons set every flag on
 * or off. Each wrapper raises PropertyChanged so the cell's switch follows changes from taps and
 * toolbar alike. The page never writes flags back to the original items; callers read the chosen
 * items through GetSelection.
 */
using System.Collections.Generic;
using System.Linq;
using IxsaVik.ViewModel.ModelDefine;
using System.ComponentModel;

using Xamarin.Forms;

namespace IxsaVik.Control
{
    /// <summary>
    /// 用多选列表控件的正反面板的基础对象
    /// 用于系统参数中，关于多选内容的用户设置面板。
    /// </summary>
    /// <typeparam name="T">项目类型</typeparam>
    public class SelectMultipleBasePage<T> : ContentPage where T : ISelectMultipleSelect
    {
        /// <summary>
        /// 绑定于页面的list，用于页面显示
        /// </summary>
        public List<WrappedSelection<T>> WrappedItems = new List<WrappedSelection<T>>();
        /// <summary>
        /// items must not be null; an empty list gives an empty list view, and GetSelection then
        /// returns an empty list.
        /// </summary>
        public SelectMultipleBasePage(List<T> items)
        {
            // 初始化holder对象
            for (int i = 0; i < items.Count; i++)
            {
                // Only the starting state is copied; later toggles live in the wrapper, not in
                // items[i].IsSelected.
                WrappedItems.Add(new WrappedSelection<T>() { Item = items[i], IsSelected = items[i].IsSelected });
            }

            // 创建页面
            var listView = new ListView()
            {
                ItemsSource = WrappedItems,
                ItemTemplate = new DataTemplate(typeof(WrappedItemSelectionTemplate))
            };



            // Each tap toggles the tapped wrapper and then clears the list's selection, so tapping
            // the same row again raises ItemSelected again.
            listView.ItemSelected += (sender, e) =>
            {

                var item = (WrappedSelection<T>)e.SelectedItem;
                // Clearing SelectedItem at the end of this handler raises ItemSelected a second
                // time with a null item; this return keeps that call from toggling anything.
                if (item == null)  // 不处理重复点击的情况
                    return;
                // The flip raises PropertyChanged, which moves the bound switch in the row.
                item.IsSelected = !item.IsSelected;


                ((ListView)sender).SelectedItem = null;  // 清除点击的项目
            };

            // 将页面关联到ContentPage上
            Content = listView;

            // 2个 toolbar按钮分别用于处理全选
            ToolbarItems.Add(new ToolbarItem("全选", null, SelectAll, ToolbarItemOrder.Primary));
            // Both toolbar items call methods that loop over WrappedItems, so they act on every
            // row, visible or not.
            ToolbarItems.Add(new ToolbarItem("空选", null, SelectNone, ToolbarItemOrder.Primary));
        }

        /// <summary>
        /// 全选列表所有项目
        /// </summary>
        private void SelectAll()
        {
            // Rows already selected keep their value, and the setter raises no event for them.
            foreach (var item in WrappedItems)
            {
                item.IsSelected = true;
            }
        }

        /// <summary>
        /// 清空列表所有内容
        /// </summary>
        private void SelectNone()
        {
            foreach (var item in WrappedItems)
            {
                item.IsSelected = false;
            }
        }

        /// <summary>
        /// 获取已选择的复合内容
        /// </summary>
        /// <returns>已选择的复合内容T列表</returns>
        public List<T> GetSelection()
        {
            // Keeps the order of the list passed to the constructor; e.g. flags true, false, true
            // on items A, B, C give [A, C].
            return WrappedItems.Where(item => item.IsSelected).Select(wrappedItem => wrappedItem.Item).ToList();
        }

        /// <summary>
        /// 带选择框的项目临时包裹对象
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        public class WrappedSelection<T1> : INotifyPropertyChanged
        {
            /// <summary>
            /// Backing field for IsSelected; the setter compares against it so PropertyChanged
            /// fires only on a real change.
            /// </summary>
            private bool isSelected;

            public T1 Item { get; set; }

            /// <summary>
            /// 是否已被选中
            /// </summary>
            public bool IsSelected
            {
                get => isSelected;
                set
                {
                    if (isSelected != value)
                    {
                        isSelected = value;
                        // PropertyChanged starts with an empty handler, so Invoke here never meets
                        // a null delegate.
                        PropertyChanged.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
                    }
                }
            }
            public event PropertyChangedEventHandler PropertyChanged = (a, e) => { };
        }

        /// <summary>
        /// 复合项目单元格模板
        /// </summary>
        public class WrappedItemSelectionTemplate : ViewCell
        {
            public WrappedItemSelectionTemplate()
            {
                // first text label
                var label = new Label();
                // The label's text comes from the wrapped item's xFailureMode property, so T needs
                // that property for any text to appear.
                label.SetBinding(Label.TextProperty, new Binding("Item.xFailureMode"));



                // second switch
                var switchCell = new Switch { };
                // Two-way by default for IsToggled, so flipping the switch also sets the wrapper's
                // flag directly.
                switchCell.SetBinding(Switch.IsToggledProperty, new Binding("IsSelected"));

                // put them onto a relative layout
                var layout = new RelativeLayout();
                // The label starts at x=5 and is Width-60 wide, so it ends at Width-55; for a
                // 300-wide cell it spans 5 to 245.
                layout.Children.Add(label, Constraint.Constant(5), Constraint.Constant(5), Constraint.RelativeToParent((p) => p.Width - 60), Constraint.RelativeToParent((p) => p.Height - 10));
                // The switch starts at Width-55 with width 50, right where the label ends; for a
                // 300-wide cell it spans 245 to 295, leaving a 5-unit right margin.
                layout.Children.Add(switchCell, Constraint.RelativeToParent((p) => p.Width - 55), Constraint.Constant(5), Constraint.Constant(50), Constraint.RelativeToParent((p) => p.Height - 10));

                View = layout;
            }
        }
    }
}
