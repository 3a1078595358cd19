namespace IxsaVik.ViewModel.ModelDefine
{
    /// <summary>
    /// Shared shape for every workflow ticket kind. The work list fills only a few of these fields.
    /// </summary>
    public class FlowObjectBase
    {
        public FlowObjectBase()
        {
            // These four start as empty strings rather than null; every other string field starts
            // as null.
            xStateBgColor = "";
            xDutyRoleId = "";
            xDutyUserId = "";
            xitcompidnonterminal = "";
        }
        /// <summary>
        /// Public fields, not properties, so binding and JSON handling can treat them differently
        /// from the properties here.
        /// </summary>
        public bool IsNotUserId = false;
        public string xSLAColor { get; set; }
        public string xRefrenceIds { get; set; }
        public string xRefrenceType { get; set; }
        public int xAttachCount { get; set; }
        public int xCommitCount { get; set; }
        public string xOrganText { get; set; }
        public string xDepartmentText { get; set; }
        /// <summary>
        /// Nullable, so an absent value stays distinct from 0.
        /// </summary>
        public long? xWizardId { get; set; }
        public string xServiceId { get; set; }
        /// <summary>
        /// 流程实例对应的流程类型
        /// </summary>
        public string WorkFlowName { get; set; }
        public string WorkFlowVersion { get; set; }
        public string xSubCount { get; set; }
        /// <summary>
        ///流程实例Guid
        /// </summary>
        public string xGuid { get; set; }
        public string xPid { get; set; }
        /// <summary>
        /// 工单编号
        /// </summary>
        public string xNumber { get; set; }
        /// <summary>
        ///标题
        /// </summary>
        public string xTitle { get; set; }
        /// <summary>
        ///描述
        /// </summary>
        public string xDetail { get; set; }
        /// <summary>
        ///带控件样式描述
        /// </summary>
        public string xDetailRTF { get; set; }
        /// <summary>
        /// 备用字段（存储派单人id）
        /// </summary>
        public string xOwner { get; set; }
        public string xMarker { get; set; }
        /// <summary>
        ///当前状态
        /// </summary>
        public string xFlowState { get; set; }
        /// <summary>
        ///当前状态文本
        /// </summary>
        public string xFlowStateText { get; set; }
        /// <summary>
        ///请求者是不是使用账户
        /// </summary>
        public bool xIsUserRequest { get; set; }
        /// <summary>
        ///请求者的Id
        /// </summary>
        public string xRequestUserId { get; set; }
        public string xCurCMDBObjectId { get; set; }
        /// <summary>
        ///请求者的真实名称
        /// </summary>
        public string xRequestUserName { get; set; }
        /// <summary>
        ///请求者的手机号
        /// </summary>
        public string xRequestUserMobil { get; set; }
        /// <summary>
        ///请求者的办公室固话
        /// </summary>
        public string xRequestUserInLine { get; set; }
        public string xRequestUserAddress { get; set; }
        /// <summary>
        ///用户类型（1核心员工，2非核心员工）
        /// </summary>
        public string xRequestUserType { get; set; }
        /// <summary>
        ///影响度
        /// </summary>
        public bool xShowCustomerDegree { get; set; }
        /// <summary>
        ///影响度
        /// </summary>
        public string xCustomerDegree { get; set; }
        /// <summary>
        ///影响度文本
        /// </summary>
        public string xCustomerDegreeText { get; set; }
        /// <summary>
        ///影响范围详述,非核心涉及业务
        /// </summary>
        public string xDegreeDetail { get; set; }
        /// <summary>
        ///优先级
        /// </summary>
        public int xPRI { get; set; }
        /// <summary>
        ///差值
        /// </summary>
        public int xDIFF { get; set; }
        /// <summary>
        ///计划完成时间
        /// </summary>
        public string xPlanFinishTime { get; set; }
        /// <summary>
        /// //用户备注
        /// </summary>
        public string xPlanFinishTimeMemo { get; set; }
        /// <summary>
        ///创建时间
        /// </summary>
        public string xCreateTime { get; set; }
        /// <summary>
        ///距离创建时间的时间差
        /// </summary>
        public string xCreateTimeSpanByNow { get; set; }
        /// <summary>
        ///创建人
        /// </summary>
        public string xCreateUserId { get; set; }
        public string xCreateUserFullName { get; set; }
        /// <summary>
        ///更新时间
        /// </summary>
        public string xUpdateTime { get; set; }
        public string xUpdateTimeSpanByNow { get; set; }
        public string xUpdateUserId { get; set; }
        public string xUpdateUserFullName { get; set; }
        /// <summary>
        ///父流程Id
        /// </summary>
        public string xParentId { get; set; }
        /// <summary>
        ///父工单标题
        /// </summary>
        public string xParentTitle { get; set; }
        /// <summary>
        ///父工单截止解决时间
        /// </summary>
        public string xParentEndTime { get; set; }
        /// <summary>
        ///结束日期
        /// </summary>
        public string xEndTime { get; set; }
        /// <summary>
        ///当前工作团队
        /// </summary>
        public string xDutyRoleId { get; set; }
        public string xDutyRoleText { get; set; }
        /// <summary>
        ///当前工作组成员
        /// </summary>
        public string xDutyUserId { get; set; }
        public string xDutyUserText { get; set; }
        /// <summary>
        ///客户
        /// </summary>
        public string xOrganCustomer { get; set; }
        /// <summary>
        ///当前工单是否已读
        /// </summary>
        public bool xIsRead { get; set; }
        /// <summary>
        ///影响范围
        /// </summary>
        public string xAffect { get; set; }
        /// <summary>
        ///紧急度
        /// </summary>
        public string xUrgency { get; set; }
        /// <summary>
        ///备用字段
        /// </summary>
        public string xMemo1 { get; set; }
        public string xMemo2 { get; set; }
        public string xMemo3 { get; set; }
        public string xMemo4 { get; set; }
        public string xMemo5 { get; set; }
        public string xMemo6 { get; set; }
        public string xMemo7 { get; set; }
        public string xMemo8 { get; set; }
        public string xMemo9 { get; set; }
        public string xMemo10 { get; set; }
        /// <summary>
        /// Share of the SLA time elapsed, displayed together with xSLAHours and xSLAColor.
        /// </summary>
        public double xTimeSpanPercent { get; set; }
        public string xSLAHours { get; set; }
        public string xStateBgColor { get; set; }
        public string xITCompIds { get; set; }
        public string xMemo11 { get; set; }
        public string xMemo12 { get; set; }
        public string xMemo13 { get; set; }
        public string xMemo14 { get; set; }
        public string xMemo15 { get; set; }
        public string xMemo16 { get; set; }
        public string xMemo17 { get; set; }
        public string xMemo18 { get; set; }
        public string xMemo19 { get; set; }
        public string xMemo20 { get; set; }
        /// <summary>
        /// These two are public fields rather than properties.
        /// </summary>
        public string eFromWorkflowId;
        public string eFromWorkflowType;
        public int unReadCommentCount { get; set; }

        /// <summary>
        /// A public field that starts false.
        /// </summary>
        public bool eCanDoComplate;
        /// <summary>
        ///计划开始时间
        /// </summary>
        public string xPlanBeginTime { get; set; }
        /// <summary>
        /// //创建方式：手动、电话等等
        /// </summary>
        public string xCreateWay { get; set; }
        /// <summary>
        ///文本的巫师
        /// </summary>
        public string xWizardText { get; set; }
        /// <summary>
        ///SLA解决时效
        /// </summary>
        public string xSLA_SoluteTimeSpan { get; set; }
        /// <summary>
        ///当前流程数据业务模型路径
        /// </summary>
        public string xPathOfSModel { get; set; }
        /// <summary>
        ////业务数据模型的Guid(BussinessId + " " + xxBused + " " + BussinessActiId)
        /// </summary>
        public string xBussinessId { get; set; }
        public string xBussinessActiId { get; set; }
        public string xBussinessDataId { get; set; }
        /// <summary>
        /// /请求客户地址
        /// </summary>
        public string xBillRequestUserAddress { get; set; }
        /// <summary>
        /// /请求客户电话
        /// </summary>
        public string xBillRequestUserTel { get; set; }
        /// <summary>
        /// ///当前节点可操作角色，变更新建时为上级变更经理，但非流程处理角色
        /// </summary>
        public string xFlowStateRole { get; set; }
        /// <summary>
        /// ///交付范围的长、中、短周期（Story Point字段；3天、1周、2周判断标准不变(如果系统中已经存在故事默认3分)）
        /// </summary>
        public string xStoryPoint { get; set; }

        /// <summary>
        /// ///研发所属的业务系统Id
        /// </summary>
        public string xBusinessSystem { get; set; }
        /// <summary>
        /// ///研发所属的业务系统的模块Id
        /// </summary>
        public string xBusinessSystemModel { get; set; }
        /// <summary>
        /// ///发布是否超窗口
        /// </summary>
        public bool xIsOverstepRelease { get; set; }
        /// <summary>
        /// //批量发布的发布窗口
        /// </summary>
        public string xReleaseWindowText { get; set; }
        /// <summary>
        /// ///发起人部门名称
        /// </summary>
        public string xRequestUserDepart { get; set; }
        /// <summary>
        /// ///解决时间
        /// </summary>
        public string xSoluteTime { get; set; }
        /// <summary>
        /// ///解决人名称
        /// </summary>
        public string xSoluteUserFullName { get; set; }
        //非常规
        public string xitcompidnonterminal { get; set; }
    }
}
