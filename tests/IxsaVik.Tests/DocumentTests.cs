/*
 * Searches the knowledge base and opens documents through the launcher. With five login lines
 * first, s[6] is the screen after the first test command.
 */
using Xunit;

namespace IxsaVik.Tests
{
    /// <summary>Searching the knowledge base, reading a document and opening its PDF.</summary>
    public class DocumentTests
    {

        [Fact]
        public void Search_ListsMatchingDocumentsWithIcons()
        {
            using var server = new Server();
            // An empty search (s[6]) lists every document, a search for 说明 (s[9]) lists only the
            // VPN guide, and a search with no match (s[12]) shows the list header alone.
            var s = Phone.Screens(new Phone(server.Url).Run(new[] { "search xdocSearchBar", "back", "type xdocSearchBar 说明", "search xdocSearchBar", "back", "type xdocSearchBar 不存在", "search xdocSearchBar" }, Phone.Zhang));
            Assert.Contains("0: icon fa-file-pdf-o #FFEFEFEF | 打印机驱动安装手册 | 运维知识库 / 桌面支持 | 2026-11-02 10:00", s[6]);
            Assert.Contains("2: icon fa-file-excel-o #FFEFEFEF | 机房管理制度 | 制度 / 机房 | 2026-09-01 08:30", s[6]);
            Assert.Matches(@"xListView: list\s+0: icon fa-file-word-o #FFEFEFEF \| VPN使用说明 \| 运维知识库 / 网络", s[9]);
            Assert.DoesNotContain("打印机驱动安装手册", s[9]);
            // The trailing \s*$ requires that no row follows the list header.
            Assert.Matches(@"== DocumentList\s+xListView: list\s*$", s[12]);
        }

        [Fact]
        public void ReadAndOpen_PdfAddressEmptyAddressAndManual()
        {
            using var server = new Server();
            // s[7] and s[8] show the PDF document and its web address. At s[12] the VPN guide has
            // an open button but an empty address, so a dialog appears instead of a page. s[15] is
            // the third document, whose view has no open button at all.
            var s = Phone.Screens(new Phone(server.Url).Run(new[] { "search xdocSearchBar", "tap 打印机驱动安装手册", "tap Open PDF Document", "back", "back",
                "tap VPN使用说明", "tap Open PDF Document", "ok", "back", "tap 机房管理制度" }, Phone.Zhang));
            Assert.Matches(@"== DocumentView\s+运维知识库 / 桌面支持\s+打印机驱动安装手册\s+xDesc: web 适用范围 三楼所有网络打印机。", s[7]);
            Assert.Matches(@"== DocViewPage\s+web https://kms.example/files/printer-driver.pdf", s[8]);
            Assert.Contains("-- dialog: 信息 | 文件地址为空", s[12]);
            Assert.Matches(@"== DocumentView\s+制度 / 机房\s+机房管理制度", s[15]);
            Assert.DoesNotContain("Open PDF Document", s[15]);
        }
    }
}
