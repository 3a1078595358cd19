using System.Collections.Generic;
using IxsaVik.ViewModel.ModelDefine;

namespace IxsaVik.ViewModel.ModelDefine
{
    /// <summary>
    /// WeixinViewOneData
    /// 单据信息
    /// </summary>
    public class WeixinViewOneData
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public WeixinViewOneData(string id, string billType,string cmdbType)
        {
            // The constructor stores id, billType and cmdbType as given, with no check for null or
            // empty. Four group lists are created empty, but xBillHistory is not and stays null
            // until assigned. CanEdit is not set, so it keeps the bool default false, which means
            // viewing only unless a caller enables it.
            xId = id;
            xBillType = billType;
            xCmdbType = cmdbType;
            xBillGroups = new List<WeixinViewOneGroup>();
            xBillApproval = new List<WeixinViewOneGroup>();
            xBillUser = new List<WeixinViewOneGroup>();
            xBillITComp = new List<WeixinViewOneGroup>();
        }

        /// <summary>
        /// 是否可以编辑[特殊的工作流可以编辑，默认不能编辑，本文用用于IT设备管理]
        /// </summary>
        public bool CanEdit { get; set; }

        /// <summary>
        /// 单据Id
        /// </summary>
        public string xId { get; set; }

        /// <summary>
        /// 单据类型
        /// </summary>
        public string xBillType { get; set; }

        /// <summary>
        /// CMDB类型
        /// </summary>
        public string xCmdbType { get; set; }

        /// <summary>
        /// 单据内容
        /// </summary>
        public List<WeixinViewOneGroup> xBillGroups { get; set; }

        /// <summary>
        /// 单据审批内容
        /// </summary>
        public List<WeixinViewOneGroup> xBillApproval { get; set; }

        /// <summary>
        /// 单据用户内容
        /// </summary>
        public List<WeixinViewOneGroup> xBillUser { get; set; }

        /// <summary>
        /// 单据IT设备内容
        /// </summary>
        public List<WeixinViewOneGroup> xBillITComp { get; set; }

        /// <summary>
        /// 单据处理历史记录
        /// </summary>
        public List<WeixinViewOneGroup> xBillHistory { get; set; }
    }

    /// <summary>
    /// WeixinViewOneGroup
    /// 单据的分组内容
    /// </summary>
    public class WeixinViewOneGroup
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public WeixinViewOneGroup()
        {
            // xItems always exists after construction, so items can be appended without a null
            // check.
            xItems = new List<WeixinViewOneItem>();
        }

        /// <summary>
        /// 分组的标题
        /// </summary>
        public string xGroupTitle { get; set; }

        /// <summary>
        /// 分组的内容
        /// </summary>
        public List<WeixinViewOneItem> xItems { get; set; }
    }

    /// <summary>
    /// WeixinViewOneItem
    /// 单据的分组项
    /// </summary>
    public class WeixinViewOneItem
    {
        /// <summary>
        /// 分组项的名称
        /// </summary>
        public string xLabel { get; set; }

        /// <summary>
        /// 数值
        /// </summary>
        public string xValue { get; set; }
    }

}
