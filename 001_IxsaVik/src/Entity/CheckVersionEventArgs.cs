using System;
using IxsaVik.Core;

namespace IxsaVik.Entity
{
    /// <summary>
    /// 检查版本的事件参数
    /// </summary>
    public class CheckVersionEventArgs : EventArgs
    {
        /// <summary>
        /// 版本检查结果
        /// </summary>
        public AppCheckResultModel AppCheckResult { get; set; }

        /// <summary>
        /// 是否需要更新？
        /// </summary>
        public bool IsNeedUpdata { get; set; }
    }
}
