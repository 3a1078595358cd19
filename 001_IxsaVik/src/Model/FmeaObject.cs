namespace IxsaVik.Model
{
    /// <summary>
    /// FmeaObject
    /// </summary>
    public class FmeaObject
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }
}
