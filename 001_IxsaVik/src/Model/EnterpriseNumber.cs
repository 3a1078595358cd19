namespace IxsaVik.Model
{
    /// <summary>
    /// EnterpriseNumber
    /// 企业编号
    /// </summary>
    public class EnterpriseNumber
    {
        /// <summary>
        /// Kept as text; not parsed or checked here.
        /// </summary>
        public string Number { get; set; }
    }
}
