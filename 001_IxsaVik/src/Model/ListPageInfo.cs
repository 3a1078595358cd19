/*
 * Holds the paging numbers for a list query and works out the page count plus the offset and size
 * used to fetch one page. GetStartLimit writes back to xPageIndex, raising it to 1 when it is
 * below 1.
 */
using System;

namespace IxsaVik.Model
{
    /// <summary>
    /// 后台的列情筛选模型
    /// ListPageInfo
    /// </summary>
    public class ListPageInfo
    {
        /// <summary>
        /// 总数
        /// </summary>
        public int xTotalNumbers { get; set; }

        /// <summary>
        /// 当前每页大小
        /// </summary>
        public int xPageSize { get; set; }

        /// <summary>
        /// 第几页
        /// </summary>
        public int xPageIndex { get; set; }

        /// <summary>
        /// 总页数
        /// </summary>
        public int xTotalPages
        {
            get
            {
                // Starts at 1, so zero records or a zero page size still report one page.
                decimal xTotalPages = 1;
                if (xTotalNumbers > 0 && xPageSize > 0)
                {
                    // Divides in decimal and then takes the ceiling, so a partial page counts as a
                    // full page: 45 records at 10 per page gives 4.5, which becomes 5 pages.
                    xTotalPages =
                      Math.Ceiling((Convert.ToDecimal(xTotalNumbers) / Convert.ToDecimal(xPageSize)));
                }
                return Convert.ToInt32(xTotalPages);
            }
        }

        /// <summary>
        /// 得到搜索的开始部分
        /// </summary>
        /// <returns>数值</returns>
        public int GetStartLimit()
        {
            if (xPageIndex < 1)
            {
                xPageIndex = 1;
            }
            // Gives the offset of the page's first record: page 3 with size 10 starts at 20.
            return (xPageIndex - 1) * xPageSize;
        }

        /// <summary>
        /// 得到搜索的结束部分
        /// </summary>
        /// <returns>数值</returns>
        public int GetEndLimit()
        {
            // The second limit is the row count, not an end position.
            return xPageSize;
        }

    }
}
