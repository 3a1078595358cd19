/*
 * Drives the dashboard through the launcher process. A Server is started on seed JSON, a Phone
 * logs in as zhangsan, and the text printed after each command is matched with regexes. The
 * version check instead runs AppVersionHelper in this process against the server. It uses a
 * locally registered IGetVersion.
 */
using System.Threading.Tasks;
using IxsaVik.Core;
using IxsaVik.DependencyServiceModel;
using IxsaVik.Entity;
using Newtonsoft.Json.Linq;
using Xunit;

namespace IxsaVik.Tests
{
    /// <summary>The dashboard, its banner, tiles and tabs, the app frame and FAQ.</summary>
    public class DashboardTests
    {

        /// <summary>
        /// Sets the Android version to 1.2.0 so the update banner appears. It seeds four devices,
        /// one with canMonitor false, and two events in flow states 1 and 6. It also seeds two
        /// change orders for u-zhang, one in Assign and one in End.
        /// </summary>
        static void Seed(JObject data)
        {
            var e = data["enterprises"][0];
            e["config"]["AppVersionForAndroid"] = "1.2.0";
            e["devices"] = JArray.Parse("[{xGuid:'d1'},{xGuid:'d2',canMonitor:false},{xGuid:'d3'},{xGuid:'d4'}]");
            e["events"] = JArray.Parse("[{xGuid:'e1',xFlowState:1},{xGuid:'e2',xFlowState:6}]");
            e["workorders"] = JArray.Parse("[{xGuid:'w1',flowType:'change',state:'Assign',dutyUserId:'u-zhang'},{xGuid:'w2',flowType:'change',state:'End',dutyUserId:'u-zhang'}]");
        }

        [Fact]
        public void Dashboard_CountsFromStore_BannerCloses_TilesAndTabsOpenTheirPages()
        {
            using var server = new Server(Seed);
            var phone = new Phone(server.Url);
            var screen = phone.Run(Phone.Zhang);
            Assert.Contains("xLabelUpdateMsg: 有新版本(ver:1.2.0),请至华为应用商城更新", screen);
            // Cuts from the last MainPage header, so the counts below come from the final
            // dashboard render and not an earlier one.
            var main = screen.Substring(screen.LastIndexOf("== MainPage"));
            // Four devices, three monitorable: 3 / 4 = 75%.
            Assert.Matches(@"\s4\s+设备总数\s+3\s+可监控\s+75%", main);
            // Of two events, one is counted unprocessed and one processed: 1 / 2 = 50%.
            Assert.Matches(@"\s1\s+未处理\s+2\s+告警总数\s+1\s+已处理\s+50%", main);
            // Only one of the two seeded change orders is counted on the change tile.
            Assert.Matches(@"\[变更\]\s+1\s", main);
            // Each entry is opened and then backed out of before the next one, so every page
            // header listed below has its own screen in the output.
            screen = phone.Run("tap 关闭", "refresh 设备监控", "tap 设备总数", "back", "back", "back", "tap 未处理", "back", "back", "back",
                "tap 变更", "back", "back", "back", "tap 新建工单", "back", "back", "back", "type xdocSearchBar 手册", "search xdocSearchBar", "back", "back", "back",
                "tap 扫一扫", "back", "tap 讨论", "back", "back", "back", "tap btmIsMe");
            // Checks only the text from the close command onward, so the banner must stay gone
            // through the refresh and every later page.
            Assert.DoesNotContain("有新版本", screen.Substring(screen.IndexOf("> tap 关闭")));
            foreach (var page in new[] { "DeviceListPage: 设备列表", "EventListPage", "WorkListPage: 变更列表", "AddBillWizardPage2", "DocumentList", "CustomScanPage", "ProblemPage: 问题讨论", "My" })
                Assert.Contains("== " + page, screen);
        }

        [Fact]
        public void AppFrame_ScanFaqAndChartEntries()
        {
            using var server = new Server();
            // This Run overload types the login lines first and then the given lines.
            var screen = new Phone(server.Url).Run(new[] { "tap btmIsMe", "tap 常见问题" }, Phone.Zhang);
            Assert.Contains("== FaqPage", screen);
            Assert.Contains("Welcome to Xamarin.Forms!", screen);
            screen = new Phone(server.Url).Run(new[] { "tap btmIsMe", "tap 扫一扫", "back", "tap 统计" }, Phone.Zhang);
            Assert.Contains("== CustomScanPage", screen);
            // Three "== My" screens give four parts: after tapping btmIsMe, after backing out of
            // the scan page, and after tapping the chart entry.
            Assert.Equal(4, screen.Split("\n== My").Length);
        }

        /// <summary>
        /// The version is static because DependencyService constructs LocalVersion itself, so the
        /// test can't set it on an instance.
        /// </summary>
        class LocalVersion : IGetVersion
        {
            public static string Version;
            public string GetVersion() => Version;
        }

        /// <summary>
        /// The server expects 2.5.5, and each row moves one part of the local version by one. 1.9.9
        /// reports a low major even though its minor and patch are higher, so major is compared
        /// first, then minor, then patch.
        /// </summary>
        [Theory]
        [InlineData("2.5.5", true, AppCheckResultMessageType.none)]
        [InlineData("1.9.9", false, AppCheckResultMessageType.Ni主版号低)]
        [InlineData("3.0.0", false, AppCheckResultMessageType.Ni主版号高)]
        [InlineData("2.4.9", false, AppCheckResultMessageType.Ni次版号低)]
        [InlineData("2.6.0", false, AppCheckResultMessageType.Ni次版号高)]
        [InlineData("2.5.4", false, AppCheckResultMessageType.App版号低)]
        [InlineData("2.5.6", false, AppCheckResultMessageType.App版号高)]
        public async Task VersionCheck_ComparesMajorMinorAndPatch(string local, bool ok, AppCheckResultMessageType type)
        {
            using var server = new Server(d => d["enterprises"][0]["config"]["AppVersionForAndroid"] = "2.5.5");
            // No login runs in this process, so the static base URL, unit number and current user
            // are set by hand before Check is called.
            Xamarin.Forms.Forms.Init(null, null);
            Xamarin.Forms.DependencyService.Register<IGetVersion, LocalVersion>();
            LocalVersion.Version = local;
            NiServers.BaseURL = server.Url;
            NiAppBase.UnitNumber = "1001";
            NiAppBase.CurrentUser = new CurrentUser { xUserId = "u-zhang" };
            var result = await new AppVersionHelper().Check();
            Assert.Equal(ok, result.IsOk);
            Assert.Equal(type, result.ResultType);
        }
    }
}
