namespace IxsaVik.DependencyServiceModel
{
    /// <summary>
    /// Only the contract lives here; each platform supplies the version text.
    /// </summary>
    public interface IGetVersion
    {
        /// <summary>
        ///     获取版本
        /// </summary>
        /// <returns></returns>
        string GetVersion();
    }
}
