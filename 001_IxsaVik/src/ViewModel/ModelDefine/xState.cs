/*
 * Describes a state, action and event tree for XmlSerializer. An xState holds attribute-mapped
 * settings, a ParameterObject child and a list of xAction entries, and each xAction holds its own
 * ParameterObject and a list of xEvent entries. Constructors fill most strings with string.Empty,
 * create parameter objects and start lists empty. Because XmlSerializer calls the parameterless
 * constructor before reading, anything missing from the XML keeps these defaults. WorkflowHisItem
 * stands apart as a flat history record with no XML markers.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using IxsaVik.Core;

namespace IxsaVik.ViewModel.ModelDefine
{
    public class xState
    {
        /// <summary>
        /// FlowState and ActionSuccessCount start at int.MinValue rather than 0, so an unset value
        /// differs from a real 0 and is written as -2147483648 when serialized. Parameter is
        /// created, Actions starts empty, and xBackground starts as #ffffff (white). XmlSerializer
        /// omits null string attributes but writes empty ones. The string.Empty defaults therefore
        /// make Name, Location, Title, Description, Tag, TransitionCountType and ClassType appear
        /// as empty attributes instead of being left out.
        /// </summary>
        public xState()
        {
            this.Parameter = new ParameterObject();
            this.Name = string.Empty;
            this.Location = string.Empty;
            this.Title = string.Empty;
            this.FlowState = int.MinValue;
            this.Description = string.Empty;
            this.Tag = string.Empty;
            this.Actions = new List<xAction>();
            this.ActionSuccessCount = int.MinValue;
            this.TransitionCountType = string.Empty;
            this.ClassType = string.Empty;
            this.Parameter = new ParameterObject();
            this.xDataCount = 0;
            this.xBackground = "#ffffff";
        }

        /// <summary>
        /// PGuid has no XML marker, and neither do Actions, xRole, xOrder, xIsDefault, xDataCount
        /// and xStateForUser below, so each is written as a child element rather than an attribute.
        /// Null strings among them are left out, and Actions gets a wrapping Actions element around
        /// its xAction items.
        /// </summary>
        public string PGuid { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Location { get; set; }

        [XmlAttribute]
        public string Title { get; set; }

        [XmlAttribute]
        public int FlowState { get; set; }

        [XmlAttribute]
        public string Description { get; set; }

        [XmlAttribute]
        public string Tag { get; set; }

        /// <summary>
        /// 处理当前状态之后后续状态可处理的流程
        /// </summary>
        public List<xAction> Actions { get; set; }

        [XmlAttribute]
        public int ActionSuccessCount { get; set; }

        [XmlAttribute]
        public string TransitionCountType { get; set; }

        [XmlAttribute]
        public string ClassType { get; set; }

        /// <summary>
        /// Written as a child element named xParameter rather than Parameter. Renaming the property
        /// keeps the XML name, but changing this name stops XML already stored from being read into
        /// it.
        /// </summary>
        [XmlElement("xParameter")]
        public ParameterObject Parameter { get; set; }

        //角色
        public string xRole { get; set; }

        // 排序号
        public int xOrder { get; set; }

        // 是否默认向导素
        public bool xIsDefault { get; set; }

        // 管理员点看时候这个状态里数据总数量
        public int xDataCount { get; set; }

        // 通过不同人看时候不同看法
        public string xStateForUser { get; set; }

        // 设置状态的显示背景颜色
        [XmlAttribute]
        public string xBackground { get; set; }
    }

    public class xAction
    {
        /// <summary>
        /// Most strings start empty, so they serialize as empty attributes. Location is not set and
        /// stays null, so it is omitted until assigned. Index starts at 0, IsExcuteSuccess and
        /// Visible start false, and a fresh ParameterObject is attached. Events starts empty and is
        /// marked with XmlElement, so each xEvent appears directly inside the action element with
        /// no wrapper, unlike xState.Actions.
        /// </summary>
        public xAction()
        {
            this.Parameter = new ParameterObject();
            this.Name = string.Empty;
            this.Title = string.Empty;
            this.Description = string.Empty;
            this.Index = 0;
            this.BType = string.Empty;
            this.IsExcuteSuccess = false;
            this.Tag = string.Empty;
            this.ErrorMessage = string.Empty;
            this.WebServiceUrl = string.Empty;
            this.WebServiceNameSpace = string.Empty;
            this.WebServiceClassName = string.Empty;
            this.WebServiceName = string.Empty;
            this.WebServiceMethodName = string.Empty;
            this.WebServiceMethodReturn = string.Empty;
            this.Events = new List<xEvent>();
            this.ClassType = string.Empty;
            this.Parameter = new ParameterObject();
        }

        [XmlAttribute]
        public string Location { get; set; }

        /// <summary>
        /// 转向动作名称
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// 转向动作标题
        /// </summary>
        [XmlAttribute]
        public string Title { get; set; }

        /// <summary>
        /// 转向动作描述
        /// </summary>
        [XmlAttribute]
        public string Description { get; set; }

        /// <summary>
        /// 转向动作的排列顺序
        /// </summary>
        [XmlAttribute]
        public int Index { get; set; }

        /// <summary>
        /// 转向动作的类型：运行时 / 可逆 / 不可逆
        /// </summary>
        [XmlAttribute]
        public string BType { get; set; }

        [XmlAttribute]
        public bool IsExcuteSuccess { get; set; }

        [XmlAttribute]
        public string Tag { get; set; }

        [XmlAttribute]
        public string ErrorMessage { get; set; }

        [XmlAttribute]
        public string WebServiceUrl { get; set; }

        [XmlAttribute]
        public string WebServiceNameSpace { get; set; }

        [XmlAttribute]
        public string WebServiceClassName { get; set; }

        [XmlAttribute]
        public string WebServiceName { get; set; }

        [XmlAttribute]
        public string WebServiceMethodName { get; set; }

        [XmlAttribute]
        public string WebServiceMethodReturn { get; set; }

        /// <summary>
        /// 转向动作对应事件执行的条件
        /// </summary>
        [XmlElement("xEvent")]
        public List<xEvent> Events { get; set; }

        [XmlAttribute]
        public string ClassType { get; set; }

        /// <summary>
        /// Uses the same xParameter element name as in xState, so states and actions share one XML
        /// shape for their parameters.
        /// </summary>
        [XmlElement("xParameter")]
        public ParameterObject Parameter { get; set; }

        /// <summary>
        /// The only xAction member without an XML marker, so it serializes as a child element; it
        /// starts false.
        /// </summary>
        public bool Visible { get; set; }
    }

    public class xEvent
    {
        /// <summary>
        /// All four strings start empty and are written as attributes of each xEvent element. A
        /// deserialized event keeps an empty string for any attribute missing from the XML.
        /// </summary>
        public xEvent()
        {
            this.VarName = string.Empty;
            this.Condition = string.Empty;
            this.CheckVar = string.Empty;
            this.CheckValue = string.Empty;
        }

        [XmlAttribute]
        public string VarName { get; set; }

        [XmlAttribute]
        public string Condition { get; set; }

        [XmlAttribute]
        public string CheckVar { get; set; }

        [XmlAttribute]
        public string CheckValue { get; set; }
    }

    public class ParameterObject
    {
        /// <summary>
        /// Only some strings are set to empty here. Ap_Asset, IsToCreateUser, MustSelectUser,
        /// AfterDoActionDosome and ActLockSelf stay null, so XmlSerializer omits them until set,
        /// while the others appear as empty attributes. DutyUserWithWizards starts as an empty list
        /// and maps to the attribute name AdvanceDutyRoleAndUser, not its property name.
        /// </summary>
        public ParameterObject()
        {
            this.R_User = "";
            this.S_User = "";
            this.C_User = "";
            this.I_User = "";
            this.R_Role = "";
            this.S_Role = "";
            this.C_Role = "";
            this.I_Role = "";
            this.CanEditFieldNames = "";
            this.ApproveResult = "";
            this.R_User_IsLock = "";
            this.ApproveRuoting = "";
            this.DutyUserWithWizards = new List<string>();
            this.CanChangeServiceCatalog = "";
            this.IsTurnBackAction = "";
            this.BeforeDoActionCheckName = "";
        }

        [XmlAttribute]
        public string Ap_Asset { get; set; }

        /// <summary>
        /// 是否可以修改服务目录 < parameter R_Role = "" R_User = "" />
        /// </summary> 
        [XmlAttribute]
        public string CanChangeServiceCatalog { get; set; }

        /// <summary>
        /// 应该标记当前Action为离开状态
        [XmlAttribute]
        public string IsTurnBackAction { get; set; }

        /// <summary>
        /// 当转向动作属于“指定角色看到”类时，该属性用于保存指定看到的角色ID，多个
        ///角色用“;”分隔
        /// 
        /// parameter R_Role = "" R_User = "" />
        [XmlAttribute]
        public string R_Role { get; set; }


        /// <summary>
        /// 当转向动作属于“指定用户看到”类时，该属性用于保存指定看到的用户ID，多个
        ///用户用“;”分隔
        /// form BType = "可逆" Title = "重新分派工单" > < parameter R_Role = "" R_User = "" /> < event VarName = "Flag" Condition = "!=" CheckValue = "重新填写" /> </ form > < action Name = "Action3" BType = "可逆" Title = "申请处理" > < parameter R_Role = "" R_User = "" />
        [XmlAttribute]
        public string R_User { get; set; }

        /// <summary>
        /// 1：动作成功后创建用户
        ///该属性主要用在：用户注册，是否在执行结束后，自动创建新用户。
        ///parameter R_Role = "" R_User = "" />
        [XmlAttribute]
        public string IsToCreateUser { get; set; }


        /// <summary>
        /// 0：单次业务数据交互完毕后不加锁
        ///1：单次业务数据交互完毕后需要对数据进行加锁，直至数据关闭
        ///任何平台、操作不能修改
        [XmlAttribute]
        public string R_User_IsLock { get; set; }

        /// <summary>
        /// 当转向动作属于“不指定角色看到”类时，该属性用于保存不指定看到的角色ID，
        ///多个角色用“;”分隔 
        ///parameter R_Role = "" R_User = "" />
        [XmlAttribute]
        public string S_Role { get; set; }

        /// <summary>
        /// 当转向动作属于“不指定用户看到”类时，该属性用于保存不指定看到的用户ID，
        ///多个用户用“;”分隔
        ///parameter R_Role = "" R_User = "" />
        [XmlAttribute]
        public string S_User { get; set; }

        /// <summary>
        /// 当转向动作属于“指定角色编辑”类时，该属性用于保存指定编辑的角色ID，多个
        ///角色用“;”分隔
        /// </summary>
        [XmlAttribute]
        public string C_Role { get; set; }

        /// <summary>
        /// 当转向动作属于“指定用户编辑”类时，该属性用于保存指定编辑的用户ID，多个
        ///用户用“;”分隔
        /// </summary>
        [XmlAttribute]
        public string C_User { get; set; }

        /// <summary>
        /// 当转向动作属于“不指定角色编辑”类时，该属性用于保存不指定编辑的角色ID，
        ///多个角色用“;”分隔
        /// </summary>
        [XmlAttribute]
        public string I_Role { get; set; }

        /// <summary>
        /// 当转向动作属于“不指定可编辑字段”类时，该属性用于保存不指定编辑的字段ID，
        ///多个角色用“;”分隔
        /// </summary>
        [XmlAttribute]
        public string I_User { get; set; }

        /// <summary>
        /// 编辑字段，如果有多个用分号字符';'分隔开
        /// </summary>
        [XmlAttribute]
        public string CanEditFieldNames { get; set; }

        /// <summary>
        /// <param name="U_FileType" value="" /> < param name = "U_Importance" value = "" /> < param name = "U_InCharge" value = "" /> < param name = "U_WorkForm" value = "" /> < param name = "U_Urgency" value = "" />
        /// <param name="Title" value="" />
        /// 审核结果
        /// 赞同;不赞同
        /// 
        /// 如果没有配置项及是否有审核结果 例如草稿箱中的申请人的撤销则此处为空
        /// </summary>
        [XmlAttribute]
        public string ApproveResult { get; set; }

        /// <summary>
        /// <param name="U_FileType" value="" /> < param name = "U_Importance" value = "" /> < param name = "U_InCharge" value = "" />
        /// <param name="U_WorkForm" value="" />
        /// 审核路由
        /// 同意-->下一审核          管理员审核
        /// 不同意-->管理员审核
        /// </summary>
        [XmlAttribute]
        public string ApproveRuoting { get; set; }

        /// <summary>
        /// 是否转入各种类型并行工作的状态
        /// </summary>
        /// <param name="U_FileType" value="" /> < param name = "U_Importance" value = "" /> < param name = "U_InCharge" value = "" /> < param name = "U_WorkForm" value = "" /> < param name = "U_Urgency" value = "" />
        [XmlAttribute("AdvanceDutyRoleAndUser")]
        public List<string> DutyUserWithWizards { get; set; }

        //操作前的检测
        [XmlAttribute]
        public string BeforeDoActionCheckName { get; set; }

        //必须选择的角色
        //必须选择的用户
        [XmlAttribute]
        public string MustSelectUser { get; set; }

        //在操做执行后，做一些事情
        [XmlAttribute]
        public string AfterDoActionDosome { get; set; }

        //执行成功后是否自已加锁
        [XmlAttribute]
        public string ActLockSelf { get; set; }
    }

    /// <summary>
    /// A flat history entry with no constructor and no XML markers: strings start null and xIsRead
    /// starts false.
    /// </summary>
    public class WorkflowHisItem
    {
        public string xTime { get; set; }

        public string xChange { get; set; }

        public string xMemo { get; set; }

        /// <summary>
        /// xTimespan and xMemoText are public fields while the rest are properties, so reflection
        /// or data binding that looks only at properties misses these two.
        /// </summary>
        public string xTimespan;

        public string xUserName { get; set; }

        public string xMemoText;

        public string xYear { get; set; }

        public string xMonth { get; set; }

        public string xDay { get; set; }

        public string xTimePart { get; set; }

        public string xOpUserId { get; set; }

        public bool xIsRead { get; set; }

        public string xNewUserId { get; set; }

        public string xChangeText { get; set; }
    }

}
