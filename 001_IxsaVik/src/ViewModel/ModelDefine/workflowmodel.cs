/*
 * Data carriers for opening and submitting a workflow item. OneObjectWithFlowInfo gathers what one
 * item view needs: the WorkflowWzard being run, the next xState, the FlowObjectBase data object,
 * the current user, history lists, and SendInformation with up to three SendUser recipients.
 * WorkflowWzard carries the submitted field values as PostUpdateObjectItem column/value pairs,
 * along with service, location, project and failure-model choices. Constructors only set defaults;
 * nothing in these types checks that the pieces agree with one another.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using IxsaVik.Entity;

namespace IxsaVik.ViewModel.ModelDefine
{
    /// <summary>
    /// 工作流程实例数据对象打开描述实例
    /// </summary>
    public class OneObjectWithFlowInfo
    {
        /// <summary>
        /// xWizardId starts as an empty string rather than null, and xCanAction starts true, so an
        /// action is allowed until a caller clears it. reqUserInfos starts empty, while
        /// xCanTransUsers, WorkflowHistory, ApprovalHistory and every object reference stay null
        /// until assigned.
        /// </summary>
        public OneObjectWithFlowInfo()
        {
            xWizardId = String.Empty;
            xCanAction = true;
            this.reqUserInfos = new List<TitleAndValue>();
        }
        //点击执行是否可执行
        public bool xCanAction { get; set; }
        //操作如不满足是的提示消息
        public string xLableOfActionWarning { get; set; }
        public string xWizardId { get; set; }
        public WorkflowWzard xWizard { get; set; }
        public xState xNextState { get; set; }
        public FlowObjectBase xDataObject { get; set; }
        public CurrentUser xCurrentUser { get; set; }
        public bool HasRightInState { get; set; }
        public string HasRightInStateMsg { get; set; }
        public bool HasRightTransUser { get; set; }
        //可以转交的用户
        public List<ChooserResultItem> xCanTransUsers { get; set; }
        public string xWizardCmdbOper { get; set; }
        public string xCurrentStateType { get; set; }
        public List<WorkflowHisItem> WorkflowHistory { get; set; }
        public string xFlowType { get; set; }
        public bool IsBillOwner { get; set; }
        // 是否为流程处理人
        public string xDutyRoleId { get; set; }
        public SendInformation SendInfo { get; set; }
        public List<WorkFlowApprovalHisItem> ApprovalHistory { get; set; }
        /// <summary>
        /// 配置项关系来源个数(该配置项影响的数量)
        /// </summary>
        public int xItilRelationSourceCount { get; set; }
        /// <summary>
        /// 配置项关系目的个数(该配置项依赖的数量)
        /// </summary>
        public int xItilRelationTargetCount { get; set; }
        /// <summary>
        /// Starts as an empty list here, unlike WorkflowWzard.reqUserInfos, which the wizard
        /// constructor leaves null.
        /// </summary>
        public List<TitleAndValue> reqUserInfos { get; set; }

        public string xCurStaPara_APAsset { get; set; } 
    }


    /// <summary>
    /// One approval step record. All values, including the operation time and result code, are
    /// strings.
    /// </summary>
    public class WorkFlowApprovalHisItem
    {
        public string xGuid { get; set; }
        public string xHisId { get; set; }
        
        public string xRoleId { get; set; }
        public string xUserId { get; set; }
        public string xFullName { get; set; }
        public string xOPTime { get; set; }
        public string xStateName { get; set; }
        public string xApprovalResult { get; set; }
        public string xApprovalResultName { get; set; }
        public string xMemo { get; set; }

    }

    /// <summary>
    /// Each of the three recipients is null until assigned, since the class has no constructor.
    /// </summary>
    public class SendInformation
    {
        public SendUser CreateUserInfo { get; set; }
        public SendUser RequestUserInfo { get; set; }
        public SendUser AttationUserInfo { get; set; }
    }

    /// <summary>
    /// One recipient: an IsNotify flag, an id string, and contact and account strings, all set by
    /// callers.
    /// </summary>
    public class SendUser
    {
        public bool IsNotify { get; set; }
        public string P_Guid { get; set; }
        public string D_Mail { get; set; }
        public string D_Mobil { get; set; }
        public string D_Address { get; set; }
        public string D_DoorNumber { get; set; }
        public string D_Duty { get; set; }
        public string D_FullName { get; set; }
        public string D_Password { get; set; }
        public string D_PhoneInLine { get; set; }
        public string D_UserName { get; set; }
    }

    /// <summary>
    /// A generic title/value string pair, used for reqUserInfos on both OneObjectWithFlowInfo and
    /// WorkflowWzard.
    /// </summary>
    public class TitleAndValue
    {
        public string title { get; set; }
        public string value { get; set; }
    }

    public class PostUpdateObjectItem
    {
        /// <summary>
        /// xPostValue defaults to an empty string, so an item with only xColumnName set carries ""
        /// rather than null; xIsJson defaults to false.
        /// </summary>
        public PostUpdateObjectItem() {
            this.xPostValue = "";
            this.xIsJson = false;
        }

        /// <summary>
        /// 字段名
        /// </summary>
        public string xColumnName { get; set; }
        /// <summary>
        /// 字段值
        /// </summary>
        public string xPostValue { get; set; }

        public bool xIsJson { get; set; }
    }

    //因为向导涉及到Xml也空间，所以不能和其他的共用
    public class WorkflowWzard
    {
        /// <summary>
        /// A public field, not a property, so code that reflects over properties alone skips it.
        /// </summary>
        public string xOwnerUserFullName;

        /// <summary>
        /// 是否为默认向导
        /// </summary>
        public bool xIsDefault { get; set; }
        //不为空就是个管理员替替用户自动选择用户
        public string xDutyRoleId { get; set; }
        //是否可以端末处理ITIL
        public bool xAllowTermialWork { get; set; }

        public bool IsSendMail { get; set; }
        public bool IsSendSMS { get; set; }

        /// <summary>
        /// Lists, names and reference strings start empty, and xUnFinishWorkCount starts at 0.
        /// xStateDutyUserList and reqUserInfos are left null, as are all strings not listed here.
        /// </summary>
        public WorkflowWzard()
        {
            xItems = new List<PostUpdateObjectItem>();
            xFmeas = new List<FailureModel>();
            xWorkFlowName = "";
            xRefrenceIds = "";
            xRefrenceType = "";
            xUnFinishWorkCount = 0;
            xQuickTitles = new List<SimpleListItem>();
            xitcompidnonterminal = "";
        }

        public string xGuid { get; set; }

        public string xTitle { get; set; }

        public string xGroup { get; set; }

        public string xBigGroup { get; set; }

        public string xBigGroup_Guid { get; set; }

        public string xFlowType { get; set; }

        /// <summary>
        /// The submitted values, one PostUpdateObjectItem per column. The constructor starts it
        /// empty, and nothing here prevents two items with the same xColumnName.
        /// </summary>
        public List<PostUpdateObjectItem> xItems { get; set; }

        public string xServiceId { get; set; }

        //服务名称
        public string xServiceName { get; set; }

        //申请向导提示信息
        public string xPrompt { get; set; }

        //描述
        public string xDesc { get; set; }

        //显示服务的描述信息
        public bool xIsShowInRequest { get; set; }

        //申请用户id
        public string xRequestUserId { get; set; }

        //关联人员角色
        public string xRelationalRole { get; set; }

        //提交类型
        public int xSubmitType { get; set; }

        //配置项申请类操作
        //add| update
        public string xCmdbOpt { get; set; }

        //icon
        public string xIconUrl { get; set; }

        //硬件配置项填写单页面
        public bool xIsHasWFTemplate { get; set; }

        //未完成工作个数
        public int xUnFinishWorkCount { get; set; }

        /// <summary>
        /// slaId
        /// </summary>
        public string xSlaId { get; set; }

        /// <summary>
        /// 申请人姓名
        /// </summary>
        public string xNumber { get; set; }

        /// <summary>
        /// 申请人id
        /// </summary>
        public string xOwnerUserId { get; set; }

        /// <summary>
        /// 配置项
        /// </summary>
        public string xITCompIds { get; set; }

        /// <summary>
        /// 默认处理人Id
        /// </summary>
        public string xDutyUserId { get; set; }

        /// <summary>
        /// 工单的位置Guid在数据库中保存
        /// </summary>
        public string xPathLocation { get; set; }

        /// <summary>
        /// 工单的位置Text主要存储到界面
        /// </summary>
        public string xPathLocationText { get; set; }

        //异常位置
        public string xPathLocationText1 { get; set; }

        /// <summary>
        /// 项目
        /// </summary>
        public string xProjectV6Id { get; set; }
        /// <summary>
        /// 项目显示Text值
        /// </summary>
        public string xProjectV6Text { get; set; }

        //故障模式
        public List<FailureModel> xFmeas { get; set; }

        /// <summary>
        /// Not created by the constructor, so it is null until a caller assigns it.
        /// </summary>
        public List<ChooserResultItem> xStateDutyUserList { get; set; }

        /// <summary>
        /// 是否最近收藏
        /// </summary>
        public bool xIsInFavorite { get; set; }

        /// <summary>
        /// 流程名称
        /// </summary>
        public string xWorkFlowName { get; set; }

        /// <summary>
        /// 传递过来的引用配置项
        /// </summary>
        public string xRefrenceIds { get; set; }
        /// <summary>
        /// 传递的引用类型
        /// </summary>
        public string xRefrenceType { get; set; }

        public bool IsNoWizard { get; set; }

        public string xFlowTypeText { get; set; }

        public List<TitleAndValue> reqUserInfos { get; set; }

        public string xRefrenceITCompIds { get; set; }

        /// <summary>
        /// 快速创建时简化的值
        /// </summary>
        public List<SimpleListItem> xQuickTitles { get; set; }

        /// <summary>
        /// 快速创建流程个数
        /// </summary>
        public int xBillCount { get; set; }

        /// <summary>
        /// 等待处理的ITCOMP
        /// </summary>
        public string xitcompidnonterminal { get; set; }
    }

    /// <summary>
    /// A display text, a value and one extra string xT1, all null until set.
    /// </summary>
    public class SimpleListItem
    {
        public string xDisplayText { get; set; }

        public string xValue { get; set; }

        public string xT1 { get; set; }
    }

}
