/*
 * Contract for loading items in pages, with a page size, two state flags and a command, all
 * settable.
 */
using System.Windows.Input;

namespace IxsaVik.FormPlugin
{
    public interface ISupportIncrementalLoading
    {
        int PageSize { get; set; }
        bool HasMoreItems { get; set; }
        bool IsLoadingIncrementally { get; set; }
        ICommand LoadMoreItemsCommand { get; set; }
    }
}
