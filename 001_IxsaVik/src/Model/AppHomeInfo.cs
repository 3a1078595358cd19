namespace IxsaVik.Model
{
    /// <summary>
    /// AppHomeInfo
    /// APP首页的标准信息对象
    /// </summary>
    public class AppHomeInfo
    {
        /// <summary>
        /// 设备总数
        /// </summary>
        public int xDeviceTotalCount { get; set; }

        /// <summary>
        /// 可监控的设备数量
        /// </summary>
        public int xDeviceCanMonitorCount { get; set; }

        /// <summary>
        /// 可监控的设备百分比
        /// </summary>
        public decimal xDeviceCanMonitorPrecent { get; set; }

        /// <summary>
        /// 事件数量
        /// </summary>
        public int xCountEvent { get; set; }

        /// <summary>
        /// 事件总数
        /// </summary>
        public int xEventTotalCount { get; set; }

        /// <summary>
        /// 已完成的事件数量
        /// </summary>
        public int xEventComplateCount { get; set; }

        /// <summary>
        /// 已完成的事件百分比
        /// </summary>
        public decimal xEventComplatePrecent { get; set; }

        /// <summary>
        /// 文件数量
        /// </summary>
        public int xFileCount { get; set; }

    }
}
