using System;

namespace IxsaVik.Entity
{
    /// <summary>
    /// Http结果
    /// </summary>
    public class HttpResult
    {
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool IsSuccessStatusCode { get; set; }

        /// <summary>
        /// 错误消息
        /// </summary>
        public string ErrorMsg { get; set; }

        /// <summary>
        /// 异常信息
        /// </summary>
        public Exception Exception { get; set; }

        /// <summary>
        /// Json字符结果
        /// </summary>
        public string Result { get; set; }

    }
}
