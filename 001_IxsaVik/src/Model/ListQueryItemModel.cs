using System.Collections.Generic;

namespace IxsaVik.Model
{
    /// <summary>
    /// 后台的列情筛选模型
    /// ListQueryItemModel
    /// </summary>
    public class ListQueryItemModel
    {
        /// <summary>
        /// 查询列的类型，可是Select、Input、Datetime、NIOption，来源于解析查询XML的文件
        /// </summary>
        public string xQueryType { get; set; }

        /// <summary>
        /// 查询面板里面的查询类型，可是Select、Input、Datetime、NIOption，来源于解析查询XML的文件
        /// </summary>
        public string xQueryTypeForPage { get; set; }

        /// <summary>
        /// 查询值
        /// </summary>
        public string xQueryValue { get; set; }

        /// <summary>
        /// 查询列映射关系，即实体对象的映射关系
        /// </summary>
        public string xQueryField { get; set; }

        /// <summary>
        /// SQL里面的字段相对于Table的相对或绝对位置
        /// </summary>
        public string xQuerySqlKey { get; set; }

        /// <summary>
        /// 文本框可输入最大长度
        /// </summary>
        public string xMaxLength { get; set; }

        /// <summary>
        /// 大值，时间查询用
        /// </summary>
        public string xMaxNumber { get; set; }

        /// <summary>
        /// 小值，时间查询用
        /// </summary>
        public string xMinNumber { get; set; }

        /// <summary>
        /// 查询标题
        /// </summary>
        public string xQueryTitle { get; set; }

        /// <summary>
        /// 查询参数
        /// </summary>
        public List<ListQueryItemParaModel> xControlParameters { get; set; }

        /// <summary>
        /// 目标值对象
        /// </summary>
        public niControlParameter xNIOptions { get; set; }
    }

    /// <summary>
    /// 查询值对象
    /// niControlParameter
    /// IT目录.查询数据模型的控件的参数值
    /// </summary>
    public class niControlParameter
    {
        /// <summary>
        /// 是否允许多选
        /// </summary>
        public string xAllowMultiple { get; set; }

        /// <summary>
        /// 选择器类型
        /// </summary>
        public string xChooserType { get; set; }

        /// <summary>
        /// 过滤
        /// </summary>
        public string xFilter { get; set; }

        /// <summary>
        /// 是否可以编辑
        /// </summary>
        public string xIsEdit { get; set; }

        /// <summary>
        /// 列表的排序映射
        /// </summary>
        public string xSortColumnMapping { get; set; }

        /// <summary>
        /// 表映射关系
        /// </summary>
        public string xTableMapping { get; set; }

        /// <summary>
        /// 列表名称的对应列名
        /// </summary>
        public string xTextColumnMapping { get; set; }

        /// <summary>
        /// 列表的值的对应列名
        /// </summary>
        public string xValueColumnMapping { get; set; }
    }

    /// <summary>
    /// 查询值对象
    /// ListQueryItemParaModel
    /// </summary>
    public class ListQueryItemParaModel
    {
        /// <summary>
        /// 属性名称
        /// </summary>
        public string xPropertyName { get; set; }

        /// <summary>
        /// 属性值
        /// </summary>
        public string xPropertyValue { get; set; }
    }
}
