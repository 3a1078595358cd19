using System.Collections.Generic;

namespace IxsaVik.ViewModel.ModelDefine
{
    /// <summary>
    /// 执行工作流动作需要的信息对象
    /// DoActionInfo
    /// </summary>
    public class DoActionInfo
    {
        #region 构造方法
        /// <summary>
        /// 初始化
        /// </summary>
        public DoActionInfo()
        {
            // Every identifying string starts empty rather than null, so callers can read or join
            // them before anything is assigned. xWizardId_ByUserChange and xWizardCmdbOper get no
            // value here and stay null.
            xWizardId = string.Empty;
            FlowId = string.Empty;
            Instanceid = string.Empty;
            FlowStateName = string.Empty;
            FlowStateTitle = string.Empty;
            ActionName = string.Empty;
            ActionTitle = string.Empty;
            ActionClassType = string.Empty;
            DutyRoleId = string.Empty;
            DutyUserId = string.Empty;

            // OperationMemo starts empty, so an action submitted without a memo carries an empty
            // string rather than null.
            OperationMemo = string.Empty;

            // The approval result is free text; nothing here limits it to a fixed set of values,
            // and both approval fields start empty.
            ApproveResult = string.Empty;
            ApproveMemo = string.Empty;
            // The rights list always exists after construction, so entries can be added without a
            // null check; an empty list simply holds no rights entries.
            DoActionRightList = new List<DoActionRight>();
            IsNotUserId = false;
            // Each instance gets its own parameter object, so two DoActionInfo objects share one
            // only if a caller assigns the same reference. UpdateObject, PostState, OneActionUI,
            // SendInfo and xNextStateQuickUsers are not set here and remain null, so check them
            // before use.
            this.ActionParameter = new ParameterObject();
        }

        /// <summary>
        /// 向导主键
        /// </summary>
        public string xWizardId { get; set; }

        /// <summary>
        /// 向导主键
        /// </summary>
        public string xWizardId_ByUserChange { get; set; }

        /// <summary>
        /// 流程周期
        /// </summary>
        public string FlowId { get; set; }

        /// <summary>
        /// 流程实例
        /// </summary>
        public string Instanceid { get; set; }

        /// <summary>
        /// 状态环节名称
        /// </summary>
        public string FlowStateName { get; set; }

        /// <summary>
        /// 状态环节标题
        /// </summary>
        public string FlowStateTitle { get; set; }

        /// <summary>
        /// 动作名称
        /// </summary>
        public string ActionName { get; set; }

        /// <summary>
        /// 动作标题
        /// </summary>
        public string ActionTitle { get; set; }

        /// <summary>
        /// 动作类
        /// </summary>
        public string ActionClassType { get; set; }

        /// <summary>
        /// 执行角色
        /// </summary>
        public string DutyRoleId { get; set; }

        /// <summary>
        /// 执行用户
        /// </summary>
        public string DutyUserId { get; set; }

        /// <summary>
        /// 操作描述
        /// </summary>
        public string OperationMemo { get; set; }

        /// <summary>
        /// 审批结果
        /// </summary>
        public string ApproveResult { get; set; }

        /// <summary>
        /// 审批描述
        /// </summary>
        public string ApproveMemo { get; set; }

        /// <summary>
        /// 是否为用户主键
        /// </summary>
        public bool IsNotUserId { get; set; }

        /// <summary>
        /// 执行动作的权限
        /// </summary>
        public List<DoActionRight> DoActionRightList { get; set; }

        /// <summary>
        /// 提交时更新对象
        /// </summary>
        public PostUpdateObject UpdateObject { get; set; }

        /// <summary>
        /// 流程执行完后状态
        /// </summary>
        public xState PostState { get; set; }

        /// <summary>
        /// 动作时的表单模型
        /// </summary>
        public OneActionUIObject OneActionUI { get; set; }

        /// <summary>
        /// cmdb的操作方式
        /// </summary>
        public string xWizardCmdbOper { get; set; }

        /// <summary>
        /// 是否立即发起邮件
        /// </summary>
        public bool IsSendMail { get; set; }

        /// <summary>
        /// 是否立即发起短信
        /// </summary>
        public bool IsSendSMS { get; set; }

        /// <summary>
        /// 发送短信邮件时的方案选择
        /// </summary>
        public SendInformation SendInfo { get; set; }

        /// <summary>
        /// 下一步骤的快捷操作用户
        /// </summary>
        public List<ChooserResultItem> xNextStateQuickUsers { get; set; }

        #endregion

        /// <summary>
        /// 执行动作时的参数内容
        /// </summary>
        public ParameterObject ActionParameter { get; set; }

        #region PostUpdateObject
        /// <summary>
        /// PostUpdateObject
        /// </summary>
        public class PostUpdateObject
        {
            /// <summary>
            /// 初始化
            /// </summary>
            public PostUpdateObject()
            {
                // Only the item list is created; xGuid, xType, xPid, xPType, xCount and the three
                // source fields start null. xCount is a separate string and nothing here keeps it
                // in step with xItems.Count, so whoever fills xItems also has to set xCount. For
                // example, three items call for xCount "3".
                xItems = new List<PostUpdateObjectItem>();
            }

            /// <summary>
            /// 如果是新建，则传递[NewInstance]为值
            /// </summary>
            public string xGuid { get; set; }

            /// <summary>
            /// 一个是Value [新建或修改单个对象用]，另外一个是Items[新建或修改多个对象用]
            /// </summary>
            public string xType { get; set; }

            /// <summary>
            /// 父类则传递主键
            /// </summary>
            public string xPid { get; set; }

            /// <summary>
            /// 父类则传递 类型
            /// </summary>
            public string xPType { get; set; }

            /// <summary>
            /// 子项总数
            /// </summary>
            public string xCount { get; set; }

            /// <summary>
            /// 子项列表
            /// </summary>
            public List<PostUpdateObjectItem> xItems { get; set; }

            /// <summary>
            /// 替代View的ComputeInfoType，多表合集时，这儿需要根据情况进行设置
            /// </summary>
            public string sourceType { get; set; }

            /// <summary>
            /// 替代View的Id，多表合集时，这儿需要根据情况进行设置
            /// </summary>
            public string sourceId { get; set; }

            /// <summary>
            /// 替代View的ITCompId，多表合集时，这儿需要根据情况进行设置
            /// </summary>
            public string sourceITCompId { get; set; }
        }

        /// <summary>
        /// PostUpdateObjectItem
        /// </summary>
        public class PostUpdateObjectItem
        {
            /// <summary>
            /// 初始化
            /// </summary>
            public PostUpdateObjectItem()
            {
                // The posted value starts as an empty string, never null. xIsJson is false, so by
                // default the value is treated as a plain string. Set the flag only when
                // xPostValue holds JSON text.
                this.xPostValue = "";
                this.xIsJson = false;
            }

            /// <summary>
            /// 列名，业务对象的属性名称
            /// </summary>
            public string xColumnName { get; set; }

            /// <summary>
            /// 值
            /// </summary>
            public string xPostValue { get; set; }

            /// <summary>
            /// 将值作为JSON还是字符串
            /// </summary>
            public bool xIsJson { get; set; }
        }

        #endregion
    }

    #region OneActionUIObject
    /// <summary>
    /// 一个动作的界面类型
    /// 此类是一个动作提交时，需暂时保存的界面源代码
    /// 界面的具体类型看BPM页面的设计器
    /// OneActionUIObject
    /// </summary>
    public class OneActionUIObject
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public OneActionUIObject()
        {
            // Only the CMDB part is created here; xState and xAutoEditor start null.
            // CMDBAutoEditor has no constructor of its own, so its five editor slots, xITComp
            // through xOrgan, are all null until assigned.
            xCmdbData = new CMDBAutoEditor();
        }

        /// <summary>
        /// 当前状态
        /// </summary>
        public xState xState { get; set; }

        /// <summary>
        /// 通用的单据属性，与具体的cmdb无关的
        /// </summary>
        public AutoEditorObject xAutoEditor { get; set; }

        /// <summary>
        /// cmdb对象属性
        /// </summary>
        public CMDBAutoEditor xCmdbData { get; set; }
    }
    #endregion 一个动作的界面类型

    /// <summary>
    /// CMDBAutoEditor
    /// cmdb自动编辑器
    /// </summary>
    public class CMDBAutoEditor
    {
        /// <summary>
        /// 应用选择的ITCompData
        /// </summary>
        public AutoEditorObject xITComp { get; set; }

        /// <summary>
        /// 应用终端选择的ITCompData
        /// </summary>
        public AutoEditorObject xITCompTermial { get; set; }

        /// <summary>
        /// 应用服务选择的ITCompData
        /// </summary>
        public AutoEditorObject xITService { get; set; }

        /// <summary>
        /// 应用系统选择的ITCompData
        /// </summary>
        public AutoEditorObject xBusiness { get; set; }

        /// <summary>
        /// 部门对象编辑
        /// </summary>
        public AutoEditorObject xOrgan { get; set; }
    }

    /// <summary>
    /// cmdb自动编辑器对象
    /// AutoEditorObject
    /// </summary>
    public class AutoEditorObject
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public AutoEditorObject()
        {
            // A new layout with an empty group list, so code can walk xLayout.xGroups right after
            // construction without a null check.
            xLayout = new EditorLayout();
            // A bare object keeps xDataObject non-null after construction. It carries no
            // properties until the business object is assigned.
            xDataObject = new object();
            // Editing is allowed by default, so a read-only editor needs CanEdit set to false
            // explicitly. xOPTWhenWF is not set and stays null.
            CanEdit = true;
        }

        /// <summary>
        /// 实例主键
        /// </summary>
        public string InstanceId { get; set; }

        /// <summary>
        /// 页面布局
        /// </summary>
        public EditorLayout xLayout { get; set; }

        /// <summary>
        /// 对应的业务对象
        /// </summary>
        public object xDataObject { get; set; }

        /// <summary>
        /// 是否能编辑
        /// </summary>
        public bool CanEdit { get; set; }

        /// <summary>
        /// 在操作时工作流显示的配置项
        /// </summary>
        public OperationWhenWF xOPTWhenWF { get; set; }
    }

    /// <summary>
    /// 编辑器的页面布局
    /// EditorLayout
    /// </summary>
    public class EditorLayout
    {
        /// <summary>
        /// Ext.Layout.Layout
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string Tag { get; set; }

        /// <summary>
        /// 初始化
        /// </summary>
        public EditorLayout()
        {
            // The group list starts empty. Because of XmlElement("LayoutGroup"), each group is
            // serialized as a repeated LayoutGroup element directly under the layout, with no
            // wrapping list element. Renaming that element name changes the XML the layout reads
            // and writes.
            xGroups = new List<LayoutGroup>();
        }

        /// <summary>
        /// 模型名称
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xModel { get; set; }

        /// <summary>
        /// 事件的对应对象名称
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xAppHelper { get; set; }

        /// <summary>
        /// 所在方法名称
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xAppMethod { get; set; }

        /// <summary>
        /// 布局组
        /// </summary>
        [System.Xml.Serialization.XmlElement("LayoutGroup")]
        public List<LayoutGroup> xGroups { get; set; }
    }

    /// <summary>
    /// 布局区带
    /// LayoutGroup
    /// </summary>
    public class LayoutGroup
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public LayoutGroup()
        {
            // The row list starts empty. Because of XmlElement("LayoutRow"), rows appear as
            // repeated LayoutRow elements directly inside the group element, with no wrapper.
            xRows = new List<LayoutRow>();
        }

        /// <summary>
        /// 标题
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xTitle { get; set; }

        /// <summary>
        /// 英文标题
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xTitle_EN { get; set; }

        /// <summary>
        /// 繁体标题
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xTItle_FAN { get; set; }

        /// <summary>
        /// 自定义标题
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xTitleCustom { get; set; }

        /// <summary>
        /// 显示条件
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xExpress { get; set; }

        /// <summary>
        /// 是否仅在查看状态时生效
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xViewOnly { get; set; }

        /// <summary>
        /// 查看状态时不可见
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xNoView { get; set; }

        /// <summary>
        /// 是否可以进行批量修改
        /// true，可以；false，不可；默认值，不理会
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xCanBatchEdit { get; set; }

        /// <summary>
        /// 布局里面的行信息
        /// </summary>
        [System.Xml.Serialization.XmlElement("LayoutRow")]
        public List<LayoutRow> xRows { get; set; }
    }

    /// <summary>
    /// 布局行
    /// LayoutRow
    /// </summary>
    public class LayoutRow
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public LayoutRow()
        {
            // Only xMaxLength gets an empty string; every other string attribute starts null. The
            // three lists xControlParameters, xActionParameters and xMutiMappingParameters are not
            // created here. xViewOnly, xNoView and xCanBatchEdit are strings rather than bools, so
            // an unset value can be told apart from false. For xCanBatchEdit, true allows batch
            // edit, false forbids it, and any other value is ignored.
            xMaxLength = "";
        }

        /// <summary>
        /// 序号
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public int xIndex { get; set; }

        /// <summary>
        /// 关键字，主要用于区分不同的几个内容
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xKey { get; set; }

        /// <summary>
        /// 标签或者标题
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xTitle { get; set; }

        /// <summary>
        /// 英文标签或者标题
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xTitle_EN { get; set; }

        /// <summary>
        /// 繁体标签或者标题
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xTItle_FAN { get; set; }

        /// <summary>
        /// 控件对应ExtUI里面的ClientId
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xClientId { get; set; }

        /// <summary>
        /// 自定义的编辑控件里面选择面板的标题
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xTitleCustom { get; set; }

        /// <summary>
        /// 数据映射字段，里面是属性或者子节点，可以是父节点.子节点，也可以是属性
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xMapping { get; set; }

        /// <summary>
        /// 数据映射字段，此时选择的数据在[bpm_eve_form_data]的字段
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xDataMapping { get; set; }

        /// <summary>
        /// 字段在数据库中的名称
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xField { get; set; }

        /// <summary>
        /// SQL语句的关键字
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xFieldSqlKey { get; set; }

        /// <summary>
        /// 布局对象类型，是一行呢，还是多列
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xLayout { get; set; }

        /// <summary>
        /// 编辑器控件的类型
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xEditor { get; set; }

        /// <summary>
        /// 编辑控件的最大长度
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xMaxLength { get; set; }

        /// <summary>
        /// 设置是否锁定 [无需理会EditorLayout类的xModel，只发送true，如果不传递或为false则直接运行值，不依赖于xModel是否有值]
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public bool xIsLocked { get; set; }

        /// <summary>
        /// 设置是否启用 [无需理会EditorLayout类的xModel，只发送true，如果不传递或为false则直接运行值，不依赖于xModel是否有值]
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public bool xIsEnabled { get; set; }

        /// <summary>
        /// 是否当前用户对此项可读
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public bool xIsUserCanRead { get; set; }

        /// <summary>
        /// 是否当前用户对此项可提交
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public bool xIsUserCanSubmit { get; set; }

        /// <summary>
        /// 是否在前台授权项快捷查看那边需要显示
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public bool xIsQucikShowInBill { get; set; }

        /// <summary>
        /// 是否继续上一步则只读 [类似授权项里面的：继续上一步则不可读]
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public bool xIsUpReadOnly { get; set; }

        /// <summary>
        /// 输入框是否必须输入
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public bool xIsMustInput { get; set; }

        /// <summary>
        /// 文本框是否密码输入
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public bool xIsPassword { get; set; }

        /// <summary>
        /// 默认值
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xDefaultValue { get; set; }

        /// <summary>
        /// 编辑器控件的类型的控件属性
        /// </summary>
        [System.Xml.Serialization.XmlElement("ControlParameter")]
        public List<ControlParameter> xControlParameters { get; set; }

        /// <summary>
        /// 编辑器发生后动作，第一个是动作类型，第二是目标项，第三是目标值
        /// </summary>
        [System.Xml.Serialization.XmlElement("ActionParameter")]
        public List<ActionParameter> xActionParameters { get; set; }

        /// <summary>
        /// 是否只读
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public bool xIsReadOnly { get; set; }

        /// <summary>
        /// 如果是CMDB 则表示是 List集合里的属性
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public bool xIsExpandProperty { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public bool xEProAMSelect { get; set; }

        /// <summary>
        /// 编辑时对应的表名
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xTableNameWhenEdit { get; set; }

        /// <summary>
        /// 是否可以进行批量修改
        /// true，可以；false，不可；默认值，不理会
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xCanBatchEdit { get; set; }

        /// <summary>
        /// 是否仅在查看状态时生效
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xViewOnly { get; set; }

        /// <summary>
        /// 查看状态时不可见
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xNoView { get; set; }

        /// <summary>
        /// 此字段是否能在列表里面显示
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public bool xCanShowInList { get; set; }

        /// <summary>
        /// 是否在列表里面显示
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public bool xIsShowInList { get; set; }

        /// <summary>
        /// 是否在搜索栏里面显示
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public bool xIsShowInSearchPanel { get; set; }

        /// <summary>
        /// 是否多重映射
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public bool xIsMutiMapping { get; set; }

        /// <summary>
        /// 映射关系的XML
        /// </summary>
        [System.Xml.Serialization.XmlElement("MutiMappingParameter")]
        public List<MutiMappingParameter> xMutiMappingParameters { get; set; }
    }

    /// <summary>
    /// 布局时发生动作后的局部动作的参数
    /// ActionParameter
    /// </summary>
    public class ActionParameter
    {
        /// <summary>
        /// 动作的类型
        /// 可以是clear,setValue,addValue,doJs
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xActionType { get; set; }

        /// <summary>
        /// 目标控件ClientId
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xTargetClientId { get; set; }

        /// <summary>
        /// 目标控件映射字段
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xTargetMapping { get; set; }

    }

    /// <summary>
    /// 编辑器控件的类型的控件属性
    /// ControlParameter
    /// </summary>
    public class ControlParameter
    {
        /// <summary>
        /// 属性名称
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xPropertyName { get; set; }

        /// <summary>
        /// 属性值
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xPropertyValue { get; set; }
    }

    /// <summary>
    /// 多重映射的参数
    /// MutiMappingParameter
    /// </summary>
    public class MutiMappingParameter
    {
        /// <summary>
        /// 关键字，主要用于区分不同的几个内容
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xKey { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xTitle { get; set; }

        /// <summary>
        /// 数据映射字段，里面是属性或者子节点，可以是父节点.子节点，也可以是属性
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xMapping { get; set; }

        /// <summary>
        /// 编辑控件的最大长度
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string xMaxLength { get; set; }

    }

    /// <summary>
    /// 面板的动作的项
    /// DoActionRight
    /// </summary>
    public class DoActionRight
    {
        /// <summary>
        /// 动作名称
        /// </summary>
        public string xActionName { get; set; }

        /// <summary>
        /// 执行角色
        /// </summary>
        public string xDutyRoleId { get; set; }

        /// <summary>
        /// 执行用户
        /// </summary>
        public string xDutyUserId { get; set; }

        /// <summary>
        /// 初始化
        /// </summary>
        public DoActionRight()
        {
            // Empty strings instead of null let the action, role and user keys be compared without
            // null checks.
            this.xActionName = string.Empty;
            this.xDutyRoleId = string.Empty;
            this.xDutyUserId = string.Empty;
        }
    }

    /// <summary>
    /// 文件上传的结果对象
    /// FileUploadResult
    /// </summary>
    public class FileUploadResult
    {
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// 文件上传后的结果值
        /// </summary>
        public string PostResultValue { get; set; }

        /// <summary>
        /// 错误或成功提示信息
        /// </summary>
        public string AlarmMessage { get; set; }

    }
}
