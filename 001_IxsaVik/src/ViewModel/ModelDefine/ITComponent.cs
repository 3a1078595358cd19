/*
 * Holds one IT component for display: address, image, four classification codes, host and business
 * names, runtime and event times, slot counts, flags and barcode. It also holds lists of config
 * item groups, error items, service names and business system names. The constructor creates all
 * four lists empty, and CanEdit starts true while the other flags start false.
 */
using System.Collections.Generic;

namespace IxsaVik.ViewModel.ModelDefine
{
    /// <summary>
    /// 配置项定义
    /// </summary>
    public class ITComponent
    {

        public string IPAddress { get; set; }
        public string ImageUrl { get; set; }
        public int ITCompFunction { get; set; }
        public int ITCompCatalog { get; set; }
        public int ITCompManufacturer { get; set; }
        public int ITCompProductSeries { get; set; }
        public string xDefCompKey { get; set; }

        /// <summary>
        /// Defaults to true, unlike CanManage, CanMonitor and IsBackup, which start false.
        /// </summary>
        public bool CanEdit { get; set; } = true;
        /// <summary>
        /// Each group holds ConfigItems of one CI type; xErrorItems is a separate flat list of
        /// ConfigItem.
        /// </summary>
        public List<ConfigItemGroup> xGroups { get; set; }

        public List<ConfigItem> xErrorItems { get; set; }
        public string MonitorServerIP { get; set; }

        /// <summary>
        /// 业务标签
        /// </summary>
        public int xCIP_SlotCount { get; set; }
        /// <summary>
        /// 已经使用的业务标签数量
        /// </summary>
        public int xUsedSlotCount { get; set; }
        public string BusinessName { get; set; }
        public string Description { get; set; }
        public string HostName { get; set; }
        /// <summary>
        /// Times and spans here are strings, so any arithmetic on them needs parsing first.
        /// </summary>
        public string RuningTime { get; set; }
        public string LastEventTime { get; set; }
        public string NoErrorTimeSpan { get; set; }
        public bool CanManage { get; set; }
        public bool CanMonitor { get; set; }
        public bool IsBackup { get; set; }
        public string xBarcode { get; set; }

        public List<string> ServiceName { get; set; }
        public List<string> BusinessSystemName { get; set; }
        /// <summary>
        /// The four lists start empty so views and callers can iterate or add without a null check.
        /// </summary>
        public ITComponent()
        {
            xGroups = new List<ConfigItemGroup>();
            xErrorItems = new List<ConfigItem>();
            ServiceName = new List<string>();
            BusinessSystemName = new List<string>();
        }
    }

}
