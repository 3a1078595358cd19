using System;
using System.Collections.Generic;

namespace IxsaVik.Model
{
    /// <summary>
    /// 列表查询模型
    /// ListQueryModel
    /// </summary>
    public class ListQueryModel<T>
    {
        /// <summary>
        /// 初始化 构造函数
        /// </summary>
        /// <param name="filter">列表的查询条件对象需传递</param>
        public ListQueryModel(ListFilterModel filter)
        {
            // The record list starts empty, never null. The filter is stored by reference, not
            // copied, so changes made through xFilter reach the caller's object, and a null
            // argument leaves xFilter null.
            xRecordSet = new List<T>();
            xFilter = filter;
        }

        /// <summary>
        /// 记录集合
        /// </summary>
        public List<T> xRecordSet { get; set; }

        /// <summary>
        /// 筛选搜索对象
        /// </summary>
        public ListFilterModel xFilter { get; set; }

        /// <summary>
        /// 查询面板的头部标题
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// 步骤，货物，客户
        /// </summary>
        public string ViewDataMapping { get; set; }


        /// <summary>
        /// 监控ops，目标，运行时，容量,视图
        /// </summary>
        public string Type { get; set; }

    }
}
