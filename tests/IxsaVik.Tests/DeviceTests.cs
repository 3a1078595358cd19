/*
 * Exercises the device list, one device and its item reports through the launcher, then checks the
 * paging model and state converters in process. Phone.Screens puts the start screen at index 0 and
 * the five login commands at 1 to 5. The screen after the n-th test command is at index 5 + n.
 */
using System.Globalization;
using IxsaVik.Model;
using IxsaVik.XamlMarkupExtensions;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace IxsaVik.Tests
{
    /// <summary>The device list, one device and an item's charts; the paging model and state converters.</summary>
    public class DeviceTests
    {

        /// <summary>
        /// Returns the text from the last echo of the command to the end. It shows the screen after
        /// that command's final use, followed by any later screens.
        /// </summary>
        static string After(string screen, string command) => screen.Substring(screen.LastIndexOf("> " + command));

        [Fact]
        public void DeviceList_CountsFilterSearchRefreshPagingAndOpen()
        {
            using var server = new Server(d =>
            {
                var devices = (JArray)d["enterprises"][0]["devices"];
                for (var i = 0; i < 20; i++)
                    devices.Add(JObject.Parse($"{{xGuid:'gen-{i}',xBusinessName:'交换机{i:00}',xControlAddress:'10.9.0.{i + 1}',xHostName:'sw{i}',xAvaState:1,xCapState:1}}"));
            });
            var s = Phone.Screens(new Phone(server.Url).Run(new[] { "tap 设备总数", "tap btn3", "tap btn3", "scroll xListShow", "scroll xListShow",
                "type txtSearhKeyWord 邮件", "search txtSearhKeyWord", "refresh xListShow", "scroll xListShow", "pick xListShow 2",
                "back", "tap btn3", "type txtSearhKeyWord 服务器", "search txtSearhKeyWord", "tap btn3" }, Phone.Zhang));
            // s[6] follows "tap 设备总数". Later indexes run through the command list in order, ending
            // with s[20] for the last "tap btn3".
            var list = s[6];
            Assert.Contains("btn3: [1]", list);
            Assert.Contains("btn1: [23]", list);
            // Row 2 shows two state icons, then name, address, host and uptime. Red minus and
            // yellow exclamation are the converter outputs for states 3 and 2.
            Assert.Contains("2: icon fa-minus-circle #FFE74C3C | icon fa-exclamation-circle #FFFFB606 | 核心数据库服务器 | 10.0.0.12 | db01 | 运行：11天", list);
            Assert.Contains("3: icon fa-pause-circle #FF7E309D | 备份服务器", list);
            // Both states are 1, which gives the green check twice.
            Assert.Contains("9: icon fa-check-circle #FF62CB31 | icon fa-check-circle #FF62CB31 | 交换机03", list);
            // The first load stops at row 9.
            Assert.DoesNotMatch(@"\s10: ", list);
            // The first btn3 tap narrows the list to one row, and the second tap at s[8] brings
            // back the full list.
            Assert.Contains("0: icon fa-minus-circle", s[7]);
            Assert.DoesNotMatch(@"\s1: ", s[7]);
            Assert.Contains("4: icon fa-exclamation-circle", s[8]);
            // Each scroll loads further rows: row 19 after the first and row 25 after the second.
            Assert.Contains("19: ", s[9]);
            Assert.Contains("25: ", s[10]);
            // The keyword search leaves one row.
            Assert.Contains("0: icon fa-check-circle #FF62CB31 | icon fa-check-circle #FF62CB31 | 邮件服务器", s[12]);
            Assert.DoesNotMatch(@"\s1: ", s[12]);
            // After refresh, row 19 is a switch again, so the list is no longer limited to the
            // search match.
            Assert.Matches(@"\s19: .*交换机13", s[13]);
            Assert.Contains("25: ", s[14]);
            // Picking row 2 opens the same device row 2 showed in s[6].
            Assert.Contains("== DeviceOnePage: 设备信息\n          核心数据库服务器", s[15]);
            // After the search for 服务器, s[19] still lists a fourth row. Tapping btn3 at s[20]
            // leaves only the core database server.
            Assert.Contains("3: icon fa-pause-circle", s[19]);
            Assert.Contains("0: icon fa-minus-circle #FFE74C3C | icon fa-exclamation-circle #FFFFB606 | 核心数据库服务器", s[20]);
            Assert.DoesNotMatch(@"\s1: ", s[20]);
        }

        [Fact]
        public void OneDevice_HeaderGroupsCollapseAndItemCharts()
        {
            using var server = new Server();
            // Commands run in this order: open the list, open the device, collapse the database
            // group, expand it again, then open the CPU item and switch between its capacity and
            // availability tabs.
            var screen = new Phone(server.Url).Run(new[] { "tap 设备总数", "tap 核心数据库服务器", "tap 数据库", "tap 数据库", "tap CPU", "tap 容量(2)", "tap 可用性(1)" }, Phone.Zhang);
            var device = After(screen, "tap 核心数据库服务器");
            Assert.Matches(@"核心数据库服务器\s+10\.0\.0\.12\s+核心数据库服务器（机房A）", device);
            Assert.Matches(@"主机\s+icon fa-angle-down #FFFFFFFF\s+icon fa-check-circle #FF62CB31\s+icon fa-info-circle #FFFFB606\s+CPU\s+AVA:2026-12-13 08:00", device);
            // Takes the text between the first and last "> tap 数据库". That is the screen after the
            // collapsing tap alone: its arrow turns up and the Oracle instance row is hidden.
            var collapsed = screen.Substring(screen.IndexOf("> tap 数据库"), screen.LastIndexOf("> tap 数据库") - screen.IndexOf("> tap 数据库"));
            Assert.Contains("icon fa-angle-up", collapsed);
            Assert.DoesNotContain("Oracle实例", collapsed);
            Assert.Contains("Oracle实例", After(screen, "tap 数据库"));
            var report = After(screen, "tap CPU");
            Assert.Matches(@"== DeviceOneReportPage: 详细信息\s+核心数据库服务器\s+10\.0\.0\.12\s+listViewCtrl: list\s+0: image probe\s+icon", report);
            Assert.Contains("容量(2)", report);
            // The tab labels carry their row counts: capacity(2) lists two probes and
            // availability(1) lists one.
            Assert.Matches(@"listViewCtrl: list\s+0: image probe\s+1: image probe\s+icon fa-check-circle #FF777777", After(screen, "tap 容量(2)"));
            Assert.Matches(@"listViewCtrl: list\s+0: image probe\s+icon fa-check-circle #FF3CBA2C", After(screen, "tap 可用性(1)"));
        }

        [Fact]
        public void PageInfo_TotalPagesRoundUpAndStartLimitCorrectsIndex()
        {
            // Total pages round up, so 45 / 20 gives 3 and 40 / 20 gives 2. Zero items still give
            // one page.
            Assert.Equal(3, new ListPageInfo { xTotalNumbers = 45, xPageSize = 20 }.xTotalPages);
            Assert.Equal(2, new ListPageInfo { xTotalNumbers = 40, xPageSize = 20 }.xTotalPages);
            Assert.Equal(1, new ListPageInfo { xTotalNumbers = 0, xPageSize = 20 }.xTotalPages);
            // GetStartLimit treats index 0 as page 1: it returns 0 and also rewrites xPageIndex to
            // 1. Page 3 of 20 starts at (3 - 1) * 20 = 40.
            var page = new ListPageInfo { xPageIndex = 0, xPageSize = 20 };
            Assert.Equal(0, page.GetStartLimit());
            Assert.Equal(1, page.xPageIndex);
            Assert.Equal(40, new ListPageInfo { xPageIndex = 3, xPageSize = 20 }.GetStartLimit());
        }

        /// <summary>
        /// States 0 to 3 each have their own icon and colour. The unknown state 9 falls back to the
        /// same pair as state 1.
        /// </summary>
        [Theory]
        [InlineData(0, "fa-pie-chart", "#FF7D309D")]
        [InlineData(1, "fa-check-circle", "#FF62CB31")]
        [InlineData(2, "fa-exclamation-circle", "#FFFFB606")]
        [InlineData(3, "fa-minus-circle", "#FFE74C3C")]
        [InlineData(9, "fa-check-circle", "#FF62CB31")]
        public void StateConverters_MapEachStateAndFallBack(int state, string icon, string color)
        {
            Assert.Equal(icon, new StateIntToIconKeyConverter().Convert(state, typeof(string), null, CultureInfo.InvariantCulture));
            // ToHex gives #AARRGGBB, so these opaque colours all start with FF.
            Assert.Equal(color, ((Color)new StateIntToColorConverter().Convert(state, typeof(Color), null, CultureInfo.InvariantCulture)).ToHex());
        }
    }
}
