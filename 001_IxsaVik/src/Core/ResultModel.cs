/*
 * Outcome of an operation: its ResultType, an optional message, and any exception caught.
 */
using System;

namespace IxsaVik.Core
{
    /// <summary>
    /// 结果
    /// </summary>
    public class ResultModel
    {
        public ResultType ResultType { get; set; }
        public string Message { get; set; }

        public Exception Exception { get; set; }
    }
}
