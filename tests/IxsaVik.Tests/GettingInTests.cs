/*
 * Runs whole flows through the launcher: linking an enterprise code, logging in, starting again
 * with stored data, and re-login or relink from My. Each Phone.Run starts a new launcher process
 * on the phone's data folder. A second Run on the same phone is therefore a fresh start that keeps
 * what was stored.
 */
using Xunit;

namespace IxsaVik.Tests
{
    /// <summary>Link an enterprise code, log in, start again logged in, re-login and re-link from My.</summary>
    public class GettingInTests
    {
        [Fact]
        public void Link_EmptyUnknownAndKnownCode()
        {
            using var server = new Server();
            // Tries an empty code, the unknown 9999 and the known 1001, dismissing each dialog
            // with ok.
            var screen = new Phone(server.Url).Run("tap 关联", "ok", "type txtNumber 9999", "tap 关联", "ok", "type txtNumber 1001", "tap 关联");
            Assert.Contains("请输入企业码 [确定]", screen);
            Assert.Contains("输入的企业码，不存在，请确认。 [确定]", screen);
            // The screen just before the final welcome line is Login, so linking 1001 ends on the
            // login page.
            Assert.EndsWith("== Login", screen.Substring(0, screen.LastIndexOf("\n      欢迎使用运维助手")));
        }

        [Fact]
        public void Login_EmptyFieldsAdminWrongPasswordThenRight()
        {
            using var server = new Server();
            // In order: both fields empty, the admin user, a missing password, a wrong password,
            // then the right one, which lands on MainPage.
            var screen = new Phone(server.Url).Run("type txtNumber 1001", "tap 关联", "tap 登录", "ok", "type txtUserName admin", "type txtPassword x", "tap 登录", "ok",
                "type txtUserName zhangsan", "tap 登录", "ok", "type txtPassword bad", "tap 登录", "ok", "type txtPassword zs123456", "tap 登录");
            Assert.Contains("请输入用户名 [确定]", screen);
            Assert.Contains("请输入密码 [确定]", screen);
            Assert.Contains("admin用户不允许登录，请使用PC客户端! [确定]", screen);
            Assert.Contains("用户名或密码错误 [确定]", screen);
            Assert.Contains("== MainPage: 工作台", screen);
            Assert.Contains("张三", screen);
        }

        [Fact]
        public void StartAgain_StoredLoginLandsOnMainPage_RefusedLoginOrUnknownCodeRoutesBack()
        {
            Phone phone;
            using (var server = new Server())
            {
                phone = new Phone(server.Url);
                phone.Run("type txtNumber 1001", "tap 关联", "type txtUserName zhangsan", "type txtPassword zs123456", "tap 登录");
                // Run with no lines only restarts the app, which opens straight on MainPage from
                // the stored login.
                Assert.StartsWith("== MainPage: 工作台", phone.Run());
            }
            // The stored login is replayed against a server where the user's password changed. It
            // is refused, and after ok the app goes to Login.
            using (var server = new Server(d => d["enterprises"][0]["users"][0]["password"] = "changed"))
            {
                var screen = new Phone(server.Url).WithData(phone).Run("ok");
                Assert.Contains("用户名或密码错误 [确定]", screen);
                Assert.EndsWith("== Login", screen.Substring(0, screen.LastIndexOf("\n      欢迎使用运维助手")));
            }
            // The stored code 1001 no longer exists on this server, so the app starts on the link
            // page.
            using (var server = new Server(d => d["enterprises"][0]["code"] = "2002"))
            {
                Assert.StartsWith("== CheckUnitNumberPage", new Phone(server.Url).WithData(phone).Run());
            }
        }

        [Fact]
        public void My_ShowsVersion_ReloginAndRelink()
        {
            using var server = new Server();
            var phone = new Phone(server.Url);
            var screen = phone.Run("type txtNumber 1001", "tap 关联", "type txtUserName zhangsan", "type txtPassword zs123456", "tap 登录", "tap btmIsMe", "tap 重新登录");
            Assert.Contains("== My", screen);
            Assert.Contains("当前版本:1.0.0", screen.Substring(screen.IndexOf("== My")));
            Assert.EndsWith("== Login", screen.Substring(0, screen.LastIndexOf("\n      欢迎使用运维助手")));
            // The second run starts on Login after the re-login, so it types the credentials at
            // once without relinking.
            screen = phone.Run("type txtUserName zhangsan", "type txtPassword zs123456", "tap 登录", "tap btmIsMe", "tap 重新关联企业码");
            Assert.Contains("== My", screen);
            Assert.StartsWith("== CheckUnitNumberPage", screen.Substring(screen.LastIndexOf("== ")));
        }
    }
}
