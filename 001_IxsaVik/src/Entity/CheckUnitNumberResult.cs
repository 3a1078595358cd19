namespace IxsaVik.Entity
{
    /// <summary>
    /// 检查企业码返回结果
    /// </summary>
    public class CheckUnitNumberResult
    {
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool IsSuccess { get; set; }
        /// <summary>
        /// 是否存在
        /// </summary>
        public bool xExist { get; set; }
        /// <summary>
        /// 是否过期？
        /// </summary>
        public bool xIsConfig { get; set; }
    }
}
