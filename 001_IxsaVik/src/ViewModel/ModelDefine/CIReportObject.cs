/*
 * Groups one CIObject with its Ava and Cap property lists and Ava and Cap chart item lists, for
 * report display.
 */
using System.Collections.Generic;

namespace IxsaVik.ViewModel.ModelDefine
{
    public class CIReportObject
    {
        public CIObject CIReportObj { get; set; }
        public List<ConfigItemPearValue> AvaPropertyList { get; set; }
        public List<ConfigItemPearValue> CapPropertyList { get; set; }
        /// <summary>
        /// 用于 可用性列表和对应的HighChartUrl
        /// </summary>
         public List<CIChartItem> AvaChartItemList { get; set; }
        public List<CIChartItem> CapChartItemList { get; set; }
        /// <summary>
        /// The constructor leaves every list null, so callers must assign the lists before adding
        /// to them.
        /// </summary>
        public CIReportObject()
        {
        }
    }
}
