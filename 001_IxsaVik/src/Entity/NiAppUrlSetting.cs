/*
 * Collects the server endpoint paths the client calls, grouped by area: login, home page, CI
 * monitoring, work orders and comments. Entries with {0}, {1} or {2} are string.Format patterns
 * whose arguments fill the query string, in the order the placeholders are numbered.
 * CheckEntryNumberUrl is the only one that begins with a slash and the w8 segment.
 * NiAppBase.GetUrl trims a leading slash, so both forms join to the base address the same way.
 */
using IxsaVik.Entity;

namespace IxsaVik.Entity
{
    /// <summary>
    /// Holds only const strings, so their values are compiled into each caller. Changing a path
    /// means rebuilding everything that uses it.
    /// </summary>
    public class NiAppUrlSetting
    {

        #region 登录-用户相关

        /// <summary>
        /// 检查企业码是否存在
        /// </summary>
        public const string CheckEntryNumberUrl = "/w8/MonoProxy/CheckEntryNumber";

        /// <summary>
        /// 无DES加密的登录原方法
        /// </summary>
        public const string PostCheckLoginNoDES = "Home/PostCheckLoginNoDES";

        #endregion

        /// <summary>
        /// 获取微信主页参数
        /// </summary>
        public const string GetWeixinHome = "WeixinHome/GetWeixinHomeInfo";

        #region CI监控

        /// <summary>
        /// 获取监控设备列表 - POST
        /// </summary>
        public const string LoadDeviceList = "MonitorDeviceList/LoadDeviceList";

        /// <summary>
        /// 获取监控树的节点状态 - POST
        /// </summary>
        public const string LoadTreeNodeRealtimeState = "MonitorTreeView/LoadTreeNodeRealtimeState";

        /// <summary>
        /// 获取实体信息 - GET
        /// </summary>
        public const string MonitorTreeView_GetOne = "MonitorTreeView/GetOne?id={0}";
        /// <summary>
        /// Formatted with the CI id first and the user id second, matching {0} and {1}.
        /// </summary>
        public const string MonitorTreeView_GetITCompWillMissionTasks = "MonitorTreeView/GetITCompWillMissionTasks?id={0}&userId={1}";

        /// <summary>
        /// A fixed path with no query placeholders, unlike its two GetOne-style neighbours, so it
        /// needs no string.Format call.
        /// </summary>
        public const string GetCIReportOne = "CIReport/GetCIReportOne";

        #endregion

        #region 工单相关接口
        /// <summary>
        /// 根据工单类型获取服务目录
        /// </summary>
        public const string WorkflowWzard_GetServiceCatalogByFlowType = "RequestWizard/GetServiceCatalogByFlowType?flowType={0}";
        /// <summary>
        /// 获取服务的扩展 - 工单创建页面使用的API接口
        /// </summary>
        public const string WorkflowWzard_GetOneBeforeAdd = "WorkflowWzard/GetOneBeforeAdd?id={0}&wizardId={1}&userId={2}";

        /// <summary>
        /// 获取常用字典值
        /// </summary>
        public const string SConfig_GetBatch = "SConfig/GetBatch";

        /// <summary>
        /// 加载转交人
        /// </summary>
        public const string Workflow_LoadTransferUsers = "Workflow/LoadTransferUsers";

        /// <summary>
        /// 转交工单
        /// </summary>
        public const string Workflow_DoWorkForward = "Workflow/DoWorkForward";

        /// <summary>
        /// 检查用户登录名是否已存在
        /// </summary>
        public const string User_CheckUserNameExistForRequest = "User/CheckUserNameExistForRequest?keyword={0}";

        /// <summary>
        /// 检查CI是否为终端
        /// </summary>
        public const string AutoCMDB_CheckITCompIsTerminal = "AutoCMDB/CheckITCompIsTerminal?id={0}";

        /// <summary>
        /// 检索工单
        /// </summary>
        public const string WorkflowHome_SearchWorks = "WorkflowHome/SearchWorks?worktype={0}&keywords={1}&includeStr={2}";

        /// <summary>
        /// 分页查询工单
        /// </summary>
        public const string WorkflowHome_SearchWorkPerpage = "WorkflowHome/SearchWorkPerpage?worktype={0}&keywords={1}&includeStr={2}";

        /// <summary>
        /// 获取工单可关联的问题
        /// </summary>
        public const string Workflow_GetCanInvokeProblems = "Workflow/GetCanInvokeProblems?flowId={0}&instanceid={1}";
        #endregion

        #region 评论专用接口
        /// <summary>
        /// 获取评论 - 微信专用API地址
        /// </summary>
        public const string Comment_wxGetUserCommits = "Comment/wxGetUserCommits?pid={0}";
        /// <summary>
        /// 发送评论
        /// </summary>
        public const string Comment_PostUserComment = "Comment/PostUserComment";
        /// <summary>
        /// 删除评论的参数 - id，单据ID:billid,类型:type
        /// </summary>
        public const string Comment_wxDeleteOne = "Comment/wxDeleteOne?id={0}&billid={1}&xtype={2}";
        #endregion

    }
}
