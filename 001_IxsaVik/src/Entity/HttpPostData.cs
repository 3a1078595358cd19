namespace IxsaVik.Entity
{
    /// <summary>
    /// Property names match the query keys used in strProxyGetUrlPatten: enumber, usertoken and
    /// url.
    /// </summary>
    public class HttpPostData
    {
        /// <summary>
        /// 用户token
        /// </summary>
        public string usertoken { get; set; }

        /// <summary>
        /// 企业码
        /// </summary>
        public string enumber { get; set; }

        /// <summary>
        /// 请求的Url地址
        /// </summary>
        public string url { get; set; }

        /// <summary>
        /// 请求到服务端的Json参数字符串
        /// </summary>
        public string jsonStr { get; set; }
    }
}
