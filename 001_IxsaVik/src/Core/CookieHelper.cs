/*
 * Keeps an in-memory copy of the app's cookies, keyed by name, and writes changes back to the
 * platform cookie store. The static constructor fills the copy once, from that store, on first use
 * of the class, keeping only cookies whose names appear in CookieNameSetting.CookieNames.
 * SaveCookie and ClearAllCookies update the copy and the device store together.
 * SyncToCookieContainer pushes entries marked for both device and HTTP use into
 * NiAppBase.CookieContainer, and CheckCertificate reads two known cookies to set unit-number and
 * login state on NiAppBase.
 */
using Newtonsoft.Json;
using IxsaVik.Core;
using IxsaVik.Entity;
using IxsaVik.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;

namespace IxsaVik.Core
{
    public class CookieHelper
    {
        /// <summary>
        /// Lock object taken by ClearAllCookies around clearing the cached dictionary.
        /// </summary>
        static object lockObj;
        static CookieHelper()
        {
            lockObj = new object();
            dictCookiesFromStore = new Dictionary<string, Cookie>();
            dictCookiesFromCookieContainer = new Dictionary<string, Cookie>();
            // The store is resolved once, through Splat's service locator, and held for the
            // process; every later save and delete goes through this instance.
            CookieStore = (IPlatformCookieStore)Splat.Locator.Current.GetService(typeof(IPlatformCookieStore));

            // Cookies whose names are not listed in CookieNameSetting.CookieNames are skipped and
            // never cached.
            foreach (Cookie _c in CookieStore.CurrentCookies)
            {
                string _name = _c.Name;
                CookieNameModel _cookieNameObj;
                if (CookieNameSetting.CookieNames.TryGetValue(_name, out _cookieNameObj))
                {
                    string _value = _c.Value ?? string.Empty;
                    string _path = _c.Path;
                    string _domain = _c.Domain ?? string.Empty;

                    // A name whose trimmed text is none is never cached. Each cached copy keeps
                    // name, value and path from the stored cookie, but gets a new expiry one year
                    // from now and the service host name as its domain.
                    if (_name.Trim() != "none")
                    {
                        // When the store returns two cookies with the same name, the later one is
                        // kept.
                        dictCookiesFromStore[_name] = new Cookie()
                        {
                            Name = _name,
                            Value = _value,
                            Expires = DateTime.Now.AddYears(1),
                            Path = _path,
                            Domain = new Uri("https://www.service-host.example").DnsSafeHost
                        };
                    }
                }
            }
        }
        private static IPlatformCookieStore CookieStore;
        /// <summary>
        /// 缓存的cookie
        /// </summary>
        public static Dictionary<string, Cookie> dictCookiesFromStore;

        public static Dictionary<string, Cookie> dictCookiesFromCookieContainer;

        /// <summary>
        /// 保存cookie
        /// </summary>
        /// <param name="cookieNameObj"></param>
        /// <param name="cookieValue"></param>
        public static void SaveCookie(CookieNameModel cookieNameObj, string cookieValue)
        {
            Cookie _c;
            // Cookies are looked up by the setting's CookieStoreName. A missing entry is created
            // with path / and a one-year expiry; an existing one only has its value replaced, so
            // its path, domain and expiry stay as loaded.
            if (!dictCookiesFromStore.TryGetValue(cookieNameObj.CookieStoreName, out _c))
            {
                _c = new Cookie()
                {
                    Name = cookieNameObj.CookieStoreName,
                    Value = HttpUtility.UrlEncode(cookieValue),
                    Expires = DateTime.Now.AddYears(1),
                    Path = "/",
                    Domain = new Uri("https://www.service-host.example").DnsSafeHost
                };
                dictCookiesFromStore.Add(cookieNameObj.CookieStoreName, _c);
            }
            else
            {
                // The value is URL-encoded in both branches, so a value such as a;b c is stored as
                // a%3bb+c.
                _c.Value = HttpUtility.UrlEncode(cookieValue);
            }
            // The device store is written on every call, whether the cookie was new or updated.
            CookieStore.SaveCookie(_c);
        }

        /// <summary>
        /// 退出登陆时候使用
        /// </summary>
        public static void ClearAllCookies()
        {
            // The site's cookies are deleted from the device store before the cached copy is
            // cleared; dictCookiesFromCookieContainer and NiAppBase.CookieContainer are not
            // touched here.
            CookieStore.DeleteAllCookiesForSite("https://www.service-host.example");
            lock (lockObj)
            {
                dictCookiesFromStore.Clear();
            }
        }

        /// <summary>
        /// 同步cookie到容器
        /// </summary>
        public static void SyncToCookieContainer()
        {
            if (dictCookiesFromStore.Any())
            {
                try
                {
                    foreach (KeyValuePair<string, Cookie> kvp in dictCookiesFromStore)
                    {
                        Cookie _c = kvp.Value;
                        string _cookieName = _c.Name;
                        string _cookieDomain = _c.Domain;
                        string _cookiePath = _c.Path;
                        CookieNameModel _cookieNameObj;
                        // An entry is copied only if its name, path and domain are non-blank and
                        // its name maps to a setting of type 设备及HttpCookieContainer. The copy is
                        // named with the setting's CookieName, which may differ from the store
                        // name, and gets no expiry.
                        if (!string.IsNullOrWhiteSpace(_cookieName)
                            && !string.IsNullOrWhiteSpace(_cookiePath)
                            && !string.IsNullOrWhiteSpace(_cookieDomain)
                            && CookieNameSetting.CookieNames.TryGetValue(_cookieName, out _cookieNameObj)
                            && _cookieNameObj.CookieType == CookieStoreType.设备及HttpCookieContainer)
                        {
                            NiAppBase.CookieContainer.Add(new Cookie()
                            {
                                Name = _cookieNameObj.CookieName,
                                Value = _c.Value,
                                Path = _cookiePath,
                                Domain = _cookieDomain
                            });
                        }
                    }
                }
                catch (System.Exception _ex)
                {
                    throw _ex;
                }
            }
        }
        public static Cookie GetCookieFromStore(string cookieName)
        {
            Cookie _cookie;
            // Returns null when no cookie with that exact, case-sensitive key is cached; the
            // device store itself is not queried.
            if (dictCookiesFromStore.TryGetValue(cookieName, out _cookie))
            {
                return _cookie;
            }
            return null;
        }

        /// <summary>
        /// 确认证书
        /// 1：单位编号
        /// 2：用户身份
        /// </summary>
        public static void CheckCertificate()
        {
            try
            {
                foreach (KeyValuePair<string, Cookie> kvp in dictCookiesFromStore)
                {
                    Cookie _c = kvp.Value;
                    string _name = _c.Name;
                    string _value = _c.Value ?? string.Empty;
                    string _path = _c.Path;
                    string _domain = _c.Domain ?? string.Empty;
                    // Names match ignoring case, and empty values are skipped, so an empty
                    // unit-number cookie leaves IsExistsForUnitNumber and UnitNumber as they were;
                    // neither flag is ever set back to false here.
                    if (string.Equals("lorvitraApp_unitNumber", _name, StringComparison.CurrentCultureIgnoreCase) && _value.Length > 0)
                    {
                        NiAppBase.IsExistsForUnitNumber = true;
                        NiAppBase.UnitNumber = _value;
                    }
                    else if (string.Equals("lorvitraApp_userlogin", _name, StringComparison.CurrentCultureIgnoreCase) && _value.Length > 0)
                    {
                        try
                        {
                            NiAppBase.IsUserLoggedIn = true;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (System.Exception _ex)
            {
                throw _ex;
            }
        }
    }
}
