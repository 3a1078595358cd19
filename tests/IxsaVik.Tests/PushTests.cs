/*
 * Sends push events to the launcher as notify commands and reads the badge and the page each
 * leaves. In both tests, s[6] is the screen after the first notify.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace IxsaVik.Tests
{
    /// <summary>Push registration, the badge, and opening a pushed alarm or work order.</summary>
    public class PushTests
    {

        [Fact]
        public void Registration_BindsTheIdAndMessagesRaiseTheBadge()
        {
            using var server = new Server();
            var s = Phone.Screens(new Phone(server.Url).Run(new[] { "notify registration 1a2b3c", "tap 工作台", "notify message 你好", "notify notification", "notify opened {\"other\":1}",
                "notify message 再次", "notify opened {}", "notify opened {}", "notify message 三" }, Phone.Zhang));
            // Before any registration, the last login screen shows no push id.
            Assert.Contains("xDebug (hidden): ##JiGuangRegId is null", s[5]);
            Assert.Contains("xDebug (hidden): [1a2b3c]OK", s[7]);
            // Each message or notification raises the badge by one, and an open clears it. A
            // payload with no known target stays on MainPage.
            Assert.Contains("badge: 1", s[8]);
            Assert.Contains("badge: 2", s[9]);
            Assert.StartsWith("notify opened {\"other\":1}\n== MainPage", s[10]);
            Assert.DoesNotContain("badge:", s[10]);
            Assert.Contains("badge: 1", s[11]);
            Assert.DoesNotContain("badge:", s[13]);
            Assert.Contains("badge: 1", s[14]);
        }

        [Fact]
        public void Opened_LandsOnThePushedAlarmOrWorkOrder()
        {
            using var server = new Server();
            // An event payload opens the alarm and an incident payload opens the work order, while
            // an empty payload returns to MainPage.
            var s = Phone.Screens(new Phone(server.Url).Run(new[] { "notify opened {\"flowtype\":\"event\",\"objectid\":\"evt-2\"}", "notify opened {\"flowtype\":\"incident\",\"objectid\":\"wo-1\"}", "notify opened {}" }, Phone.Zhang));
            Assert.Matches(@"== EventOnePage\s+20261202\s+门户网站响应缓慢", s[6]);
            Assert.Matches(@"== ViewOnePage: 事件\s+INC-0001\s+打印机无法打印", s[7]);
            Assert.Contains("== MainPage: 工作台", s[8]);
        }
    }
}
