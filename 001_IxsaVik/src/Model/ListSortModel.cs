namespace IxsaVik.Model
{
    /// <summary>
    /// 后台的列情筛选模型
    /// ListSortModel
    /// </summary>
    public class ListSortModel
    {
        /// <summary>
        /// 列表的显示内容
        /// </summary>
        public string xSortText { get; set; }

        /// <summary>
        /// 不用修改的列名
        /// </summary>
        public string xSortExpress { get; set; }

        /// <summary>
        /// 修改前的列名
        /// </summary>
        public string xSortField { get; set; }

        /// <summary>
        /// 是否倒排
        /// </summary>
        public bool xIsDesc { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool xIsEnable { get; set; }

    }
}
