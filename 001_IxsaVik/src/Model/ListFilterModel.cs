using System.Collections.Generic;

namespace IxsaVik.Model
{
    /// <summary>
    /// 后台的列情筛选模型
    /// ListFilterModel
    /// </summary>
    public class ListFilterModel
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public ListFilterModel()
        {
            // The three sort and query lists are created empty, so they can be filled without null
            // checks. xPageInfo is not created and stays null, so paging code needs a ListPageInfo
            // assigned first. The five spare parameters and the key strings also start null.
            xSortItems = new List<ListSortModel>();
            xSortOptions = new List<ListSortModel>();
            xQueryItems = new List<ListQueryItemModel>();
        }

        /// <summary>
        /// 表的名称 单据如：IncidentManagement 单据界面如： MyComment 项如 BillComment，IT设备时为：ITSet
        /// </summary>
        public string xModelKey { get; set; }

        /// <summary>
        /// 关键字搜索，传递过来的值就是这个
        /// </summary>
        public string xKeywords { get; set; }

        /// <summary>
        /// 页码对象
        /// </summary>
        public ListPageInfo xPageInfo { get; set; }

        /// <summary>
        /// 要排序的项
        /// </summary>
        public List<ListSortModel> xSortItems { get; set; }

        /// <summary>
        /// 排序的选项
        /// </summary>
        public List<ListSortModel> xSortOptions { get; set; }

        /// <summary>
        /// 查询的项
        /// </summary>
        public List<ListQueryItemModel> xQueryItems { get; set; }

        #region 备用参数

        /// <summary>
        /// 用于复杂搜索传递参数
        /// </summary>
        public string xPamaOne { get; set; }

        /// <summary>
        /// 用于复杂搜索传递参数
        /// </summary>
        public string xPamaTwo { get; set; }

        /// <summary>
        /// 用于复杂搜索传递参数
        /// </summary>
        public string xPamaThree { get; set; }

        /// <summary>
        /// 用于复杂搜索传递参数
        /// </summary>
        public string xPamaFour { get; set; }

        /// <summary>
        /// 用于复杂搜索传递参数
        /// </summary>
        public string xPamaFive { get; set; }

        #endregion

    }
}
