using System.Collections.ObjectModel;

namespace IxsaVik.ViewModel
{
    /// <summary>
    /// 可展开/收起的列表分组
    /// </summary>
    public class ListViewGroup<T> : ObservableCollection<T>
    {
        public ListViewGroup(string title, string shortName, bool expanded)
        {
            Title = title;
            ShortName = shortName;
            Expanded = expanded;
        }

        public string Title { get; }

        public string ShortName { get; }

        public bool Expanded { get; set; }

        /// <summary>
        /// 分组下的项数（收起时也保留）
        /// </summary>
        public int SubItemCount { get; set; }

        public string StateIcon => Expanded ? "expanded.png" : "collapsed.png";

        public string TitleWithItemCount => string.Format("{0} ({1})", Title, SubItemCount);
    }
}
