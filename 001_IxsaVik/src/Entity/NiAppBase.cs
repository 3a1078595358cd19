/*
 * Holds the app-wide constants and the mutable static state the client shares: the server base
 * address, the proxy path patterns, a single cookie container, the unit number, the login state,
 * the current user, and a lookup from flow-type keys to display names. The statics are plain
 * fields, so any code can change them, and later readers see the change.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;
using Xamarin.Forms;
using IxsaVik.Entity;
using Xam.Plugin.TabView;
using IxsaVik.Model;

namespace IxsaVik.Entity
{
    public class NiAppBase
    {
        public const string BaseUrl = "https://www.servicedesk.example";
        public const string strProxyGetUrlPatten = "w8/MonoProxy/ProxyGet?enumber={0}&usertoken={1}&url={2}";
        /// <summary>
        /// 用户头像
        /// </summary>
        public const string UserLogoUrl = "https://www.servicedesk.example/w8/zo-aspx/weixin-api/contentimage.aspx?num={0}&userid={1}";
        /// <summary>
        /// 图片
        /// </summary>
        public const string ImgUrl = "https://www.servicedesk.example/w8/zo-aspx/weixin-api/contentimage.aspx?num={0}&img={1}";

        public static string GetUrl(string trueUrl)
        {
            // Trims the slash on both sides of the join so exactly one separates them. For
            // example, "/Home/Index" and "Home/Index" both produce the base address followed by
            // "/Home/Index".
            return string.Format("{0}/{1}", BaseUrl.TrimEnd('/'), trueUrl.TrimStart('/'));
        }

        /// <summary>
        /// 代理试路径
        /// </summary>
        public const string strProxy = "w8/monoproxy/ProxyPost";
        /// <summary>
        /// 通过文本执行 - 此API返回的是字符串，非JSON对象
        /// </summary>
        public const string strProxyByText = "w8/monoproxy/ProxyPostByText";

        /// <summary>
        /// One container shared by all requests, so cookies set by one response are sent on later
        /// ones. Each cookie is limited to 8192 bytes.
        /// </summary>
        public static CookieContainer CookieContainer = new CookieContainer() { MaxCookieSize = 8192 };

        public static bool IsExistsForUnitNumber = false;

        public static string UnitNumber = string.Empty;

        /// <summary>
        /// 当前用户
        /// </summary>
        public static CurrentUser CurrentUser = null;

        /// <summary>
        /// 用户是否登录
        /// </summary>
        public static bool IsUserLoggedIn = false;

        /// <summary>
        /// 微信授权使用的链接
        /// </summary>
        public static string QR_CodeUrl = "https://www.servicedesk.example/w8/zo-aspx/weixin-api/entry.aspx";

        /// <summary>
        /// 记录流程类型与名称的映射关系
        /// </summary>
        private static Dictionary<string, string> _flowTypeText = new Dictionary<string, string>();
        /// <summary>
        /// Exposed read-only so callers can look up a flow type's name but can't change the five
        /// entries the static constructor adds.
        /// </summary>
        public static IReadOnlyDictionary<string, string> FlowTypeText => _flowTypeText;

        static NiAppBase()
        {
            _flowTypeText.Add("incident", "事件");
            _flowTypeText.Add("change", "变更");
            _flowTypeText.Add("problem", "问题");
            _flowTypeText.Add("demand", "需求");
            _flowTypeText.Add("defect", "缺陷");
        }

        // 请求后台没数据时替代的Json结果字符串
        public static string Default_Http_NoResult_Message = "{AlarmMessage:'无返回结果',IsSuccess:true}";
    }
}
