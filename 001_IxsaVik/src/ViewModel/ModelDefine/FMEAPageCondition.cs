/*
 * Holds one page request for failure model lists plus its results and turns page number and size
 * into a start offset and a count. Pages are numbered from 1.
 */
using System;
using System.Collections.Generic;

namespace IxsaVik.ViewModel.ModelDefine
{
    public class FMEAPageCondition
    {
        public int xAllDataCount { get; set; }
        public int xAllPageCount { get; set; }
        public int xPageIndex { get; set; }
        public int xPageItemCount { get; set; }
        /// <summary>
        /// The offset is (page - 1) * size. For example, page 3 with 20 items a page gives 40, and
        /// page 1 gives 0.
        /// </summary>
        public int GetStartLimit()
        {
            // Page 0 or any negative page throws here instead of giving a negative offset.
            if (xPageIndex < 1)
            {
                throw new Exception("Page Index 从1开始，不允许0!");
            }
            return (xPageIndex - 1) * xPageItemCount;
        }
        /// <summary>
        /// Returns the page size as the row count, not an end index. Page 3 of 20 gives 20, not 60.
        /// </summary>
        public int GetEndLimit()
        {
            return xPageItemCount;
        }
        public string SearchKeyWord { get; set; }

        public List<FailureModel> DataObjectList { get; set; }
    }
}
