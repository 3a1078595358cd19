namespace IxsaVik.Entity
{
    /// <summary>
    /// 异常类型
    /// </summary>
    public enum ExceptionType
    {
        /// <summary>
        /// 未知异常
        /// </summary>
        未知,
        /// <summary>
        /// 内部异常 - 面向框架开发人员
        /// </summary>
        Inner,
        /// <summary>
        /// HTTP异常 - http请求异常
        /// </summary>
        HTTP,
        /// <summary>
        /// 连接异常
        /// </summary>
        Connect,
        /// <summary>
        /// Json转换异常
        /// </summary>
        JsonConvert
    }
}
