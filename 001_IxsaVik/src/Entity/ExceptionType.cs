namespace IxsaVik.Entity
{
    /// <summary>
    /// 异常类型
    /// </summary>
    public enum ExceptionType
    {
        /// <summary>
        /// Value 0 means no message type; the others are numbered explicitly, so stored or sent
        /// values stay fixed if members are reordered.
        /// </summary>
        none = 0,
        警告 = 1,
        异常 = 2,
        信息 = 3,
        /// <summary>
        /// 未知异常
        /// </summary>
        未知 = 4,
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

    public interface IPlatformCookieStore
    {
        //登录时保存服务器返回的Cookie，用于用户验证
        //程序使用时发送Cookie，实现用户验证
        //存放Cookie并自动把每次http响应中Cookie信息添加到cookies属性中
        System.Collections.Generic.IEnumerable<System.Net.Cookie> CurrentCookies { get; }
        /// <summary>
        /// Implementations keep login cookies so later requests can authenticate.
        /// </summary>
        void RemoveCookie(string cookieName);
        void SaveCookie(System.Net.Cookie cookie);
        void SaveCookie(System.Collections.Generic.List<System.Net.Cookie> cookies);
        void DumpAllCookiesToLog();
        void DeleteAllCookiesForSite(string url);
    }
}
