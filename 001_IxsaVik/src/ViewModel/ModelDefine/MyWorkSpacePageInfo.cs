/*
 * Paging state for a list of FlowObjectBase items: setting AllCount recomputes PageCount from the
 * shared static PageSize.
 */
using System.Collections.Generic;

namespace IxsaVik.ViewModel.ModelDefine
{
    public class MyWorkSpacePageInfo
    {
        public MyWorkSpacePageInfo()
        {
            // PageSize is static, so every constructor call resets it to 20 for all instances;
            // PageIndex starts at 1.
            PageSize = 20;
            PageIndex = 1;
        }

        private int _AllCount = 0;
        /// <summary>
        /// 记录总数
        /// </summary>
        public int AllCount
        {
            get
            {
                return this._AllCount;
            }
            set
            {
                this._AllCount = value;
                // Ceiling division. 45 records at 20 per page give 2, plus 1 for the remainder, so
                // 3; 40 give 2; 0 give 0. PageSize must be nonzero here, and changing PageSize
                // later does not refresh PageCount.
                this.PageCount = this._AllCount / MyWorkSpacePageInfo.PageSize;
                if (this._AllCount % MyWorkSpacePageInfo.PageSize != 0)
                {
                    this.PageCount++;
                }
            }
        }
        public static int PageSize { get; set; }  //每页记录数
        public int PageCount { get; set; }  //总页数
        public int PageIndex { get; set; }  //页码
        public string FlowType { get; set; }
        public List<FlowObjectBase> Datas { get; set; }

        public void Make(int acount, string flowType)
        {
            AllCount = acount;
            FlowType = flowType;
        }
    }
}
