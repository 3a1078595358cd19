using System.Collections.Generic;

namespace IxsaVik.ViewModel.ModelDefine
{
    /// <summary>
    /// 用户留言对象
    /// UserComment
    /// </summary>
    public class UserComment
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public UserComment()
        {
            // Both flags start false and xTag starts empty rather than null. AttentionDutyUsers is
            // not created here and stays null until assigned. Duration is in seconds and FileSize
            // in bytes, so a 15-second clip has Duration 15. DurationPercent is a whole-number
            // share of playback, 0 to 100.
            xIsGood = false;
            xDownloadingFromWeixin = false;
            xTag = "";
        }

        /// <summary>
        /// 主键
        /// </summary>
        public string xGuid { get; set; }

        /// <summary>
        /// 用户名称
        /// </summary>
        public string UserFullName { get; set; }

        /// <summary>
        /// 留言内容
        /// </summary>
        public string ContentText { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateTime { get; set; }

        /// <summary>
        /// 父项，为空时则不是追加留言，取地址用
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// 代码层次，取地址用
        /// </summary>
        public int GradeCode { get; set; }

        /// <summary>
        /// 周期
        /// </summary>
        public string FlowId { get; set; }

        /// <summary>
        /// 创建用户主键
        /// </summary>
        public string CreateUserId { get; set; }

        /// <summary>
        /// 是否精华
        /// </summary>
        public bool xIsGood { get; set; }

        /// <summary>
        /// 附件路径
        /// </summary>
        public string xPath { get; set; }

        /// <summary>
        /// 语音文件的时间长度 单位秒
        /// </summary>
        public long Duration { get; set; }

        /// <summary>
        /// 语音文件的大小 单位字节
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        /// 单据Id（IncidentId，，ChangeId）
        /// </summary>
        public string xBillId { get; set; }

        /// <summary>
        /// 单据的FlowType（IncidentManagement，ChangeManagement，）
        /// bpm_form_model 的 flowType字段
        /// </summary>
        public string xFlowType { get; set; }

        /// <summary>
        /// 语音文件 已播放进度百分比
        /// </summary>
        public int DurationPercent { get; set; }

        /// <summary>
        /// 关注该留言的用户列表
        /// </summary>
        public List<string> AttentionDutyUsers { get; set; }

        /// <summary>
        /// 是否正在从微信下载
        /// </summary>
        public bool xDownloadingFromWeixin { get; set; }

        /// <summary>
        /// 标记
        /// </summary>
        public string xTag { get; set; }
    }
}
