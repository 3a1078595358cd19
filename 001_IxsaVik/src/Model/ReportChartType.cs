/*
 * Sub-kinds of 趋势图 (2) use that value as their leading digit: 21 and 22.
 */
namespace IxsaVik.Model
{
    /// <summary>
    ///     报表的显示类型
    /// </summary>
    public enum ReportChartType
    {
        状态图 = 1,
        趋势图 = 2,
        趋势图_柱状图 = 21,
        趋势图_折线图 = 22
    }
}
