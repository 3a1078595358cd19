using System;

namespace IxsaVik.ViewModel.ModelDefine
{
    /// <summary>
    /// One monitoring event, carrying its text, timing, owning team and user, severity, the
    /// configuration item involved, and SLA data.
    /// </summary>
    public class EventOne
    {
        /// <summary>
        /// 系统名称
        /// </summary>
        public string ITCompBusinessName { get; set; }
        /// <summary>
        /// 服务器名称
        /// </summary>
        public string ITCompHostName { get; set; }
        
        /// <summary>
        /// 是否1小时内时间
        /// </summary>
        public bool xTimeInOneHour = false;
        /// <summary>
        /// /告警提醒接收人的手机号（多个人用英文逗号分割）
        /// </summary>
        public string xUserMobil { get; set; }
        /// <summary>
        /// /事件Guid
        /// </summary>
        public string xGuid { get; set; }

        /// <summary>
        /// /工单编号
        /// </summary>
        public Int64 xNumber { get; set; }
        /// <summary>
        /// /事件标题（标题栏显示文字）
        /// </summary>
        public string xTitle { get; set; }
        /// <summary>
        /// /事件标题Memo1（标题栏显示的第二行文字）
        /// </summary>
        public string xMemo { get; set; }
        /// <summary>
        /// /事件描述（主要显示模块）
        /// </summary>
        public string xDetail { get; set; }
        /// <summary>
        /// /固定事件描述繁体
        /// </summary>
        public string xDetail_F { get; set; }
        /// <summary>
        /// /固定事件描述简体
        /// </summary>
        public string xDetail_C { get; set; }
        /// <summary>
        /// /真实事件描述（-->事件描述。xDetail）（内部逻辑参考）
        /// </summary>
        public string xRealError { get; set; }
        /// <summary>
        /// /事件开始时间
        /// </summary>
        public string xStartTime { get; set; }
        /// <summary>
        /// /事件更新时间
        /// </summary>
        public string xUpdateTime { get; set; }
        /// <summary>
        /// /事件解决时间
        /// </summary>
        public string xEndTime { get; set; }
        public string xOwner { get; set; }
        /// <summary>
        /// /事件责任团队
        /// </summary>
        public string xDutyRoleId { get; set; }

        /// <summary>
        /// //事件责任人
        /// </summary>
        public string xDutyUserId { get; set; }
        /// <summary>
        /// ////事件责任团队
        /// </summary>
        public string xDutyRoleText { get; set; }
        /// <summary>
        /// //事件责任人
        /// </summary>
        public string xDutyUserText { get; set; }
        /// <summary>
        /// ////事件状态
        /// </summary>
        public int xFlowState { get; set; }
        /// <summary>
        /// ////事件状态
        /// </summary>
        public string xFlowStateText { get; set; }
        /// <summary>
        /// ///事件类别（可监控信息、健康度信息、监控基础等等...）
        /// </summary>
        public string xBSMType { get; set; }
        /// <summary>
        /// ///事件类别文本（可监控信息、健康度信息、监控基础等等...）
        /// </summary>
        public string xBSMTypeText { get; set; }
        /// <summary>
        /// ///(关键|致命|警告|轻微)
        /// </summary>
        public string xUrgency { get; set; }

        /// <summary>
        /// ///(关键|致命|警告|轻微)
        /// </summary>
        public string xAffect { get; set; }

        /// <summary>
        /// Priority is kept as a string here, but as an int in FlowObjectBase.
        /// </summary>
        public string xPri { get; set; }

        /// <summary>
        /// Monitoring state kept as free text.
        /// </summary>
        public string xMonitorState { get; set; }

        /// <summary>
        /// //事件处理人
        /// </summary>
        public string xOPUser { get; set; }
        /// <summary>
        /// 事件标题XSS脚本验证
        /// </summary>
        public string xTitleConfirm { get; set; }
        /// <summary>
        /// 事件内容XSS脚本验证
        /// </summary>
        public string xDetailConfirm { get; set; }
        /// <summary>
        /// 配置项id
        /// </summary>
        public string xITCompId { get; set; }
        /// <summary>
        /// 配置项的配置ID
        /// </summary>
        public string xCIId { get; set; }

        /// <summary>
        /// 配置项的类型
        /// </summary>
        public string xCIType { get; set; }
        /// <summary>
        /// 配置项列表图标
        /// </summary>
        public string xITCompIconUrl { get; set; }
        /// <summary>
        /// 可否线上监控:1是0否
        /// </summary>
        public int xCanMonitor { get; set; }
        /// <summary>
        /// 控制台访问地址/url
        /// </summary>
        public string xControlAdderss { get; set; }
        /// <summary>
        /// 服务提供商
        /// </summary>
        public string xServiceProvider { get; set; }
        /// <summary>
        /// 联系人
        /// </summary>
        public string xContact { get; set; }
        /// <summary>
        /// 联系方式
        /// </summary>
        public string xContactTel { get; set; }
        /// <summary>
        /// 日处理时效
        /// </summary>
        public string xTimeSpanByDay { get; set; }
        /// <summary>
        /// 转化为分钟后的时效
        /// </summary>
        public string xTimeSpanByMinute { get; set; }
        /// <summary>
        /// SLA解决时效
        /// </summary>
        public string xSLA_SoluteTimeSpan { get; set; }
        /// <summary>
        /// 汇报时间
        /// </summary>
        public string xReportTime { get; set; }
        /// <summary>
        /// 是否汇报
        /// </summary>
        public bool xIsReport { get; set; }
        /// <summary>
        /// 当前链接管理员可用权限
        /// </summary>
        public string xComRole { get; set; }
        /// <summary>
        /// 通道状态
        /// </summary>
        public string xChannelModule { get; set; }
        /// <summary>
        /// Share of the SLA time elapsed, used together with xSLAHours and xSLAColor.
        /// </summary>
        public double xTimeSpanPercent { get; set; }
        public string xSLAHours { get; set; }
        public string xSLAColor { get; set; }
        /// <summary>
        ///配置项的图标URL
        /// </summary>
        public string ITCompIconUrl { get; set; }
        /// <summary>
        /// //事件处理记录数
        /// </summary>
        public int xOPTimes { get; set; }
        /// <summary>
        ///配置项描述
        /// </summary>
        public string ITCompDescr { get; set; }
        /// <summary>
        ///配置项的名称
        /// </summary>
        public string xCITitle { get; set; }
        /// <summary>
        /// Event definitions are held as a single string.
        /// </summary>
        public string xEventDefines { get; set; }
    }
}
