/*
 * Lists the two cookies the app stores, keyed by cookie name, and gives each one's storage type,
 * description and whether it is encrypted.
 */
using System.Collections.Generic;
using IxsaVik.Model;

namespace IxsaVik.Entity
{
    public class CookieNameSetting
    {
        /// <summary>
        /// 企业码
        /// </summary>
        public const string CookieName_UnitNumber = "lorvitraApp_unitNumber";
        /// <summary>
        /// 用户登录名、密码
        /// </summary>
        public const string CookieName_UserLogin = "lorvitraApp_userlogin";

        /// <summary>
        /// The static constructor fills this once, before the class is first used. Dictionary.Add
        /// throws on a duplicate key, so each cookie-name constant must be distinct.
        /// </summary>
        public static Dictionary<string, CookieNameModel> CookieNames = new Dictionary<string, CookieNameModel>();
        static CookieNameSetting()
        {
            // Both entries are stored on the device only and are not encrypted.
            CookieNames.Add(CookieName_UnitNumber, new CookieNameModel() { CookieStoreName = CookieName_UnitNumber, CookieType = CookieStoreType.仅设备, Desc = "企业码", IfEncry = false });
            CookieNames.Add(CookieName_UserLogin, new CookieNameModel() { CookieStoreName = CookieName_UserLogin, CookieType = CookieStoreType.仅设备, Desc = "用户登录信息", CookieName = "", IfEncry = false });
        }
    }
}
