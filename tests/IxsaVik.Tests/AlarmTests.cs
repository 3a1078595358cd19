/*
 * Each test starts a fresh Server, runs a scripted list of taps on a Phone pointed at its URL as
 * Phone.Zhang, and checks the text of screens captured along the way, picked by their index in the
 * sequence.
 */
using Xunit;

namespace IxsaVik.Tests
{
    /// <summary>The alarm list and accept-all; one alarm, accept it, resolve it.</summary>
    public class AlarmTests
    {
        [Fact]
        public void AlarmList_ShowsOpenAlarms_AcceptAllChangesTheirState()
        {
            using var server = new Server();
            // After accept-all and a refresh, each listed alarm is expected to read 已受理, while the
            // alarm left out of the open list never appears.
            var s = Phone.Screens(new Phone(server.Url).Run(new[] { "tap 未处理", "tap 一键受理", "tap 刷新" }, Phone.Zhang));
            Assert.Contains("0: 新告警 | Oracle实例连接失败 | 阈值： | 连接数>0 | 当前： | 0 | 产生： | 2026-12-13 07:55 | 持续： | 0天2小时", s[6]);
            Assert.Contains("1: 新告警 | 门户网站响应缓慢", s[6]);
            Assert.DoesNotContain("邮件队列积压", s[6]);
            Assert.Contains("0: 已受理 | Oracle实例连接失败", s[7]);
            Assert.Contains("1: 已受理 | 门户网站响应缓慢", s[8]);
        }

        [Fact]
        public void OneAlarm_AcceptThenResolve_HidesActions()
        {
            using var server = new Server();
            var s = Phone.Screens(new Phone(server.Url).Run(new[] { "tap 未处理", "tap 门户网站响应缓慢", "tap 受理", "tap 解决", "back" }, Phone.Zhang));
            Assert.Matches(@"20261202\s+门户网站响应缓慢\s+状态：\s+新告警", s[7]);
            Assert.Matches(@"SLA：\s+50\s+详细：\s+首页平均响应时间超过阈值", s[7]);
            Assert.Matches(@"\[受理\]\s+\[解决\]", s[7]);
            Assert.Matches(@"状态：\s+已受理[\s\S]*最后处理人：\s+张三", s[8]);
            Assert.Matches(@"状态：\s+已解决", s[9]);
            Assert.DoesNotContain("[解决]", s[9]);
            // After resolving and going back, the alarm is expected to have left the list.
            Assert.DoesNotContain("门户网站响应缓慢", s[10]);
        }
    }
}
