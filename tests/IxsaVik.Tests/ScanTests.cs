/*
 * Tests QR scanning through the launcher and QRCodeParamViewModel's URL parsing in process. Scans
 * of another host are rejected. Device codes open the device page, and the other codes shown get a
 * not-supported dialog.
 */
using IxsaVik.ViewModel;
using Xunit;

namespace IxsaVik.Tests
{
    /// <summary>Scanning a QR code; a scanned device with its tabs; the code's parameters.</summary>
    public class ScanTests
    {
        /// <summary>
        /// The entry address every valid code starts with; only its query decides the kind of code.
        /// </summary>
        const string Code = "https://www.servicedesk.example/w8/zo-aspx/weixin-api/entry.aspx";

        [Fact]
        public void Scan_TorchWrongCodeTerminalAndEventCodes()
        {
            using var server = new Server();
            // In order: open the scanner, turn on the torch, scan a wrong host, then scan a
            // device-6 code, an event code and a bill code, dismissing each dialog with ok.
            var s = Phone.Screens(new Phone(server.Url).Run(new[] { "tap 扫一扫", "tap 照亮", "scan https://other.example/?nnum=1001&itcomp=dev-1", "ok",
                "tap 扫一扫", $"scan {Code}?nnum=1001&itcomp=dev-6", "ok", "tap 扫一扫", $"scan {Code}?eventid=evt-1", "ok", "tap 扫一扫", $"scan {Code}?billtype=incident&billid=wo-1", "ok" }, Phone.Zhang));
            Assert.Matches(@"== CustomScanPage\s+camera scanning\s+扫一扫\s+将二维码放入框内，即可自动扫描\s+\[照亮\]", s[6]);
            Assert.Contains("camera scanning, torch on", s[7]);
            Assert.Contains("-- dialog: 信息 | 请扫描正确的二维码 [确定]", s[8]);
            Assert.StartsWith("ok\n== MainPage", s[9]);
            // The device-6, event and bill scans all end in the same not-supported dialog.
            foreach (var i in new[] { 11, 14, 17 }) Assert.Contains("-- dialog: 信息 | 暂不支持 [确定]", s[i]);
            Assert.StartsWith("ok\n== MainPage", s[18]);
        }

        [Fact]
        public void ScannedDevice_HeaderTabsScanAgainAndBackToTheDashboard()
        {
            using var server = new Server();
            // Scans device 1, switches to its approval tab, scans again, then backs out twice to
            // reach the dashboard.
            var s = Phone.Screens(new Phone(server.Url).Run(new[] { "tap 扫一扫", $"scan {Code}?nnum=1001&itcomp=dev-1", "tap 审批情况(1)", "tap 扫描二维码", "back", "back" }, Phone.Zhang));
            Assert.Matches(@"== DeviceOneNonterminal: 设备信息\s+\[扫描二维码\]\s+核心数据库服务器\s+10\.0\.0\.12\s+核心数据库服务器（机房A）", s[7]);
            // The tab labels carry counts, and the first tab's fields are shown when the page
            // opens.
            Assert.Matches(@"\[基本信息\(2\)\]\s+\[审批情况\(1\)\]\s+\[请求人信息\(1\)\]\s+\[设备信息\(1\)\]\s+\[处理历史\(0\)\]\s+基本信息\s+名称\s+核心数据库服务器\s+IP\s+10\.0\.0\.12\s+位置", s[7]);
            Assert.Matches(@"\[处理历史\(0\)\]\s+上线审批\s+李四 同意上线", s[8]);
            Assert.Contains("== CustomScanPage", s[9]);
            Assert.Contains("== DeviceOneNonterminal", s[10]);
            Assert.Contains("== MainPage: 工作台", s[11]);
        }

        [Fact]
        public void QrCodeParameters_PickTheKindOfCode()
        {
            // nnum and itcomp together make a device code, and an extra parameter doesn't change
            // that. itcomp alone does not.
            var device = new QRCodeParamViewModel(Code + "?nnum=1001&itcomp=dev-1&time=1", null);
            Assert.True(device.IsDeviceCode);
            Assert.False(device.IsEventCode);
            Assert.Equal("dev-1", device.itcomp);
            Assert.False(new QRCodeParamViewModel(Code + "?itcomp=dev-1", null).IsDeviceCode);
            // billid is URL-decoded, so %E5%B7%A5%E5%8D%95 reads back as 工单. A "+" decodes to a
            // blank id, which fails IsBillCode.
            var bill = new QRCodeParamViewModel(Code + "?billtype=incident&billid=%E5%B7%A5%E5%8D%95", null);
            Assert.True(bill.IsBillCode);
            Assert.Equal("工单", bill.billid);
            Assert.False(new QRCodeParamViewModel(Code + "?billtype=incident&billid=+", null).IsBillCode);
            Assert.True(new QRCodeParamViewModel(Code + "?eventid=evt-1", null).IsEventCode);
            // A null URL yields a null nnum and does not throw.
            Assert.Null(new QRCodeParamViewModel(null, null).nnum);
        }
    }
}
