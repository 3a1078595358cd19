namespace IxsaVik.Entity.HttpEntity
{
    /// <summary>
    /// Login credentials; Json.NET uses these property names as the JSON keys.
    /// </summary>
    public class UserLoginData
    {
        /// <summary>
        /// 用户名
        /// </summary>
        public string xUserName { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string xPassword { get; set; }
    }
}
