/*
 * Tests the rules of getting in within this process, with no launcher. The static constructor sets
 * up the Android cookie manager, the data folder and Splat's IPlatformCookieStore once, before
 * either test. The first test then saves and clears cookies in that shared store. The second test
 * points NiServers at an unreachable port first, then at a real server.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using IxsaVik.Core;
using IxsaVik.Droid;
using IxsaVik.Entity;
using Xunit;

namespace IxsaVik.Tests
{
    /// <summary>The rules of getting in: DroidCookieStore's parsing, CookieHelper's store and certificate, LoginHelper's branches.</summary>
    public class GettingInRuleTests
    {
        /// <summary>
        /// A fresh temp folder per run; this field hides the Phone class inside this type, which is
        /// why the port lookup below names the class in full.
        /// </summary>
        static readonly string Phone = Path.Combine(Path.GetTempPath(), "ixsavik-rules-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Seeds four cookies for one host. They are the unit number, a login whose separator is
        /// already %7C-escaped, an unrelated name, and a base64 token that itself contains '='.
        /// </summary>
        static GettingInRuleTests()
        {
            Android.App.Application.DataDir = Phone;
            Android.Webkit.CookieManager.Instance.SetCookie("https://service.example", "lorvitraApp_unitNumber=1001");
            Android.Webkit.CookieManager.Instance.SetCookie("https://service.example", "lorvitraApp_userlogin=zhangsan%7Czs123456;");
            Android.Webkit.CookieManager.Instance.SetCookie("https://service.example", "other=x");
            Android.Webkit.CookieManager.Instance.SetCookie("https://service.example", "token=YWJjZA==");
            Splat.Locator.CurrentMutable.Register(() => new DroidCookieStore(), typeof(IPlatformCookieStore));
            Xamarin.Forms.Forms.Init(null, null);
        }

        [Fact]
        public void CookieStoreAndCertificate_ReadStoredCodeAndLogin_SaveEncodes_ClearEmpties()
        {
            var cookies = new DroidCookieStore().CurrentCookies.ToList();
            // Cookies come back in the order they were set.
            Assert.Equal(new[] { "lorvitraApp_unitNumber", "lorvitraApp_userlogin", "other", "token" }, cookies.Select(c => c.Name));
            Assert.Equal("zhangsan%7Czs123456", cookies[1].Value, ignoreCase: true);
            // The token keeps its trailing "==", so a cookie is split only at its first '='.
            Assert.Equal("YWJjZA==", cookies[3].Value);
            // The domain is the host part of the URL the cookie was set for.
            Assert.Equal("service.example", cookies[0].Domain);

            // CheckCertificate fills the NiAppBase statics from the unit-number and login cookies.
            CookieHelper.CheckCertificate();
            Assert.True(NiAppBase.IsExistsForUnitNumber);
            Assert.Equal("1001", NiAppBase.UnitNumber);
            Assert.True(NiAppBase.IsUserLoggedIn);
            Assert.Null(CookieHelper.GetCookieFromStore("other"));

            // "lisi|a b" is stored escaped: '|' becomes %7c in lower case and the space becomes
            // '+'. This lower-case escape is why the earlier comparison ignores case.
            CookieHelper.SaveCookie(CookieNameSetting.CookieNames["lorvitraApp_userlogin"], "lisi|a b");
            Assert.Equal("lisi%7ca+b", CookieHelper.GetCookieFromStore("lorvitraApp_userlogin").Value);
            Assert.Contains("lorvitraApp_userlogin=lisi%7ca+b", Android.Webkit.CookieManager.Instance.GetCookie("https://service.example"));

            // After clearing, the platform store still returns one cookie, named "none", rather
            // than an empty list.
            CookieHelper.ClearAllCookies();
            Assert.Null(CookieHelper.GetCookieFromStore("lorvitraApp_unitNumber"));
            Assert.Equal("none", new DroidCookieStore().CurrentCookies.Single().Name);
        }

        [Fact]
        public async Task LoginHelper_EachResultBranch()
        {
            // FreePort binds a port and releases it, so nothing listens there and the check fails.
            // The text from '(' onward is cut off before comparing.
            NiServers.BaseURL = "http://127.0.0.1:" + IxsaVik.Tests.Phone.FreePort();
            Assert.Equal("检查失败,请重试", (await LoginHelper.ToCheckUnitNumber("1001")).Message.Split('(')[0]);
            // An empty code gets its own message, not the connection failure, even though the base
            // URL is still unreachable.
            Assert.Equal("缺少企业码", (await LoginHelper.ToCheckUnitNumber("")).Message);
            using var server = new Server();
            NiServers.BaseURL = server.Url;
            var unknown = await LoginHelper.ToCheckUnitNumber("9999");
            Assert.Equal((ResultType.Warning, "输入的企业码，不存在，请确认。"), (unknown.ResultType, unknown.Message));
            // A known code succeeds and is written to the cookie store.
            Assert.Equal(ResultType.Success, (await LoginHelper.ToCheckUnitNumber("1001")).ResultType);
            Assert.Equal("1001", CookieHelper.GetCookieFromStore("lorvitraApp_unitNumber").Value);

            // ToLogin is given no code, so the unit number is set here. An unknown one at 9999
            // gives an Error rather than the Warning for a bad password.
            NiAppBase.UnitNumber = "1001";
            var wrong = await LoginHelper.ToLogin("zhangsan", "bad");
            Assert.Equal((ResultType.Warning, "用户名或密码错误"), (wrong.ResultType, wrong.Message));
            var right = await LoginHelper.ToLogin("zhangsan", "zs123456");
            Assert.Equal(ResultType.Success, right.ResultType);
            Assert.Equal(("u-zhang", "张三", "信息中心"), (NiAppBase.CurrentUser.xUserId, NiAppBase.CurrentUser.xFullName, NiAppBase.CurrentUser.xOrganName));
            NiAppBase.UnitNumber = "9999";
            var noEnterprise = await LoginHelper.ToLogin("zhangsan", "zs123456");
            Assert.Equal((ResultType.Error, "企业码不存在"), (noEnterprise.ResultType, noEnterprise.Message));
        }
    }
}
