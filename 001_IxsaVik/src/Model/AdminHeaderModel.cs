namespace IxsaVik.Model
{
    /// <summary>
    /// AdminHeaderModel
    /// 首页用
    /// </summary>
    public class AdminHeaderModel
    {
        /// <summary>
        /// 事件数量
        /// </summary>
        public int CountIncident { get; set; }

        /// <summary>
        /// 变更数量
        /// </summary>
        public int CountChange { get; set; }

        /// <summary>
        /// 问题数量
        /// </summary>
        public int CountProblem { get; set; }

        /// <summary>
        /// 缺陷数量
        /// </summary>
        public int CountDefect { get; set; }

        /// <summary>
        /// 需求数量
        /// </summary>
        public int CountRequirement { get; set; }
    }
}
