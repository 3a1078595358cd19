/*
 * Starts the app on a port no server listens on and checks the first page, the empty-code prompt
 * and the failed check.
 */
using Xunit;

namespace IxsaVik.Tests
{
    /// <summary>The app starts as a phone starts it, with no server answering.</summary>
    public class StartTests
    {
        [Fact]
        public void NewPhoneShowsCheckUnitNumberPage_EmptyCodeAsksForIt_UnansweredCheckFails()
        {
            // Tapping 关联 with an empty field raises the prompt dialog, and tapping it after typing
            // a code raises the check failure.
            var screen = new Phone("http://127.0.0.1:" + Phone.FreePort()).Run("tap 关联", "ok", "type txtNumber 1234", "tap 关联", "ok", "back");
            Assert.StartsWith("== CheckUnitNumberPage", screen);
            Assert.Contains("txtNumber: <|请输入企业号>", screen);
            Assert.Contains("当前版本:1.0.0", screen);
            Assert.Contains("-- dialog: 信息 | 请输入企业码 [确定]", screen);
            Assert.Contains("检查失败,请重试(", screen);
        }
    }
}
