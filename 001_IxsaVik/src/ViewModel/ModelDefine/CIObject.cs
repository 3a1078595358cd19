/*
 * Two data shapes with no logic. CIObject describes one configuration item for reporting: ids,
 * code, title, the Ava and Cap snapshot, datum and update time strings with their monitor classes,
 * host details, a time range, chart size and chart type. CIChartItem pairs a title with a list
 * URL, a chart URL, codes and a data column for HTML5 chart display. CIReportObject combines one
 * CIObject with lists of both.
 */
using Newtonsoft.Json;
using IxsaVik.Model;

namespace IxsaVik.ViewModel.ModelDefine
{
    public class CIObject
    {
        public string xGuid { get; set; }
        public string xITCompId { get; set; }
        public string xCode { get; set; }
        public string xTitle { get; set; }
        public string xMemo { get; set; }
        public string xCIType { get; set; }
        public string xComAvaSnapshot { get; set; }
        public string xComAvaDatum { get; set; }
        public string xAvaUTime { get; set; }
        public string xComCapSnapshot { get; set; }
        public string xComCapDatum { get; set; }
        public string xCapUTime { get; set; }
        /// <summary>
        /// 可用性MonitorClass
        /// </summary>
        public string xAvaMClass { get; set; }
        public string xCapMClass { get; set; }
        public string xIP { get; set; }
        public string xHostName { get; set; }
        public string xBusinessName { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public string xBeginTime { get; set; }
        /// <summary>
        /// 截止时间
        /// </summary>
        public string xEndTime { get; set; }
        /// <summary>
        /// 时间类型
        /// </summary>
        public string xDateType { get; set; }
        /// <summary>
        /// Height and width are kept as strings, so any numeric use needs parsing by the reader.
        /// </summary>
        public string xHeigth { get; set; }
        public string xWidth { get; set; }
        /// <summary>
        /// The only property not typed as string; it comes from IxsaVik.Model.
        /// </summary>
        public ReportChartType xTendencyChartType { get; set; }
        public string xIcon { get; set; }
    }
    /// <summary>
    /// 用于Html5图表呈现
    /// </summary>
    public class CIChartItem
    {

        /// <summary>
        /// Each item pairs the list view URL with the chart URL for the same codes and data column.
        /// </summary>
        public string xTitle { get; set; }
        public string xListUrl { get; set; }
        public string xChartUrl { get; set; }
        public string xCodes { get; set; }
        public string xDataColumn { get; set; }

    }
}
