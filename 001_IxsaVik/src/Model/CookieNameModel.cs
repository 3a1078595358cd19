namespace IxsaVik.Model
{
    /// <summary>
    /// CookieNameModel
    /// Cookie存储键值对
    /// </summary>
    public class CookieNameModel
    {
        /// <summary>
        /// 存储国内cookie的名称
        /// </summary>
        public string CookieStoreName { get; set; }

        /// <summary>
        /// Cookie存储的类型 Login验证码,UserId用户Id,UserDisplayName用户显示名称
        /// </summary>
        public CookieStoreType CookieType { get; set; }

        /// <summary>
        /// CookieName里面的Key
        /// </summary>
        public string CookieName { get; set; }

        /// <summary>
        /// 详情描述
        /// </summary>
        public string Desc { get; set; }

        /// <summary>
        /// 如果传递下面的在外面的参数项均需加密则该参数的值为true
        /// </summary>
        public bool IfEncry { get; set; }

    }
}
