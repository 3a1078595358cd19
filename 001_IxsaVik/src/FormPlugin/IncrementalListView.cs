using System.Collections;
using Xamarin.Forms;

namespace IxsaVik.FormPlugin
{
    /// <summary>
    /// 增量加载的列表：最后 PreloadCount 行之一出现时，执行绑定的 ISupportIncrementalLoading 的 LoadMoreItemsCommand
    /// </summary>
    public class IncrementalListView : ListView
    {
        public static readonly BindableProperty PreloadCountProperty = BindableProperty.Create(
            propertyName: "PreloadCount",
            returnType: typeof(int),
            declaringType: typeof(IncrementalListView), defaultValue: 0);

        /// <summary>
        /// 距末尾多少行时开始加载下一页
        /// </summary>
        public int PreloadCount
        {
            get { return (int)GetValue(PreloadCountProperty); }
            set { SetValue(PreloadCountProperty, value); }
        }

        public IncrementalListView() : base(ListViewCachingStrategy.RecycleElement)
        {
            ItemAppearing += OnItemAppearing;
        }

        private void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var items = ItemsSource as IList;
            var source = BindingContext as ISupportIncrementalLoading;
            if (items == null || source == null || !source.HasMoreItems || source.IsLoadingIncrementally)
            {
                return;
            }
            if (e.ItemIndex >= items.Count - PreloadCount - 1 && source.LoadMoreItemsCommand?.CanExecute(null) == true)
            {
                source.LoadMoreItemsCommand.Execute(null);
            }
        }
    }
}
