/*
 * Three choices for where cookies are kept; 仅设备 is 0 and the default.
 */
#region


#endregion

namespace IxsaVik.Model
{
    /// <summary>
    ///     Cookie保存方式
    /// </summary>
    public enum CookieStoreType
    {
        仅设备,
        仅HttpCookieContainer,
        设备及HttpCookieContainer
    }
}
