/*
 * Creates work orders through the service wizard in the launcher and checks each submit rule in
 * turn. It also attaches camera, gallery and voice files, then reads them back from the order's
 * discussion. In both tests, s[6] is the screen after the first command.
 */
using System.IO;
using Xunit;

namespace IxsaVik.Tests
{
    /// <summary>Creating a work order through the service wizard, with photo, gallery and voice attachments.</summary>
    public class NewOrderTests
    {

        [Fact]
        public void NewOrder_CatalogueFormChecksRequesterSearchAndSubmit()
        {
            using var server = new Server();
            // Submit is tried three times, failing at s[8] on title and summary, at s[11] on
            // description and at s[14] on requester. The requester search is then tried with an
            // empty keyword, with "王 五" and with "王". The last search finds 王五, who is picked
            // before a duty user is chosen and the order submitted.
            var s = Phone.Screens(new Phone(server.Url).Run(new[] { "tap 新建工单", "tap 电脑无法开机", "tap 提交", "ok", "type xTitle 电脑蓝屏", "tap 提交", "ok",
                "type xDetail 开机后蓝屏", "tap 提交", "ok", "search 姓名", "ok", "type 姓名 王 五", "search 姓名", "type 姓名 王", "search 姓名", "tap 王五", "pick xStateDutyUserList 0", "tap 提交" }, Phone.Zhang));
            Assert.Matches(@"IT服务\s+icon fa-angle-down #FFFFFFFF\s+桌面支持\s+icon fa-angle-down #FFFFFFFF\s+【事件】 打印机故障\s+【事件】 电脑无法开机\s+数据库\s+icon fa-angle-down #FFFFFFFF\s+【变更】 数据库扩容", s[6]);
            Assert.Matches(@"IT服务 \\ 桌面支持\s+\[事件\] 电脑无法开机", s[7]);
            Assert.Contains("xStateDutyUserList: list\n              0: 李四 (服务经理)", s[7]);
            Assert.Contains("请填写[标题、摘要]", s[8]);
            Assert.Contains("请填写[描述]", s[11]);
            Assert.Contains("请设置请求人，未设置不允许提交工单", s[14]);
            Assert.Contains("请输入关键字再查询", s[16]);
            Assert.Contains("<王 五|姓名", s[19]);
            // The photo address carries the unit number and the user id of the person found.
            Assert.Contains("0: image https://www.servicedesk.example/w8/zo-aspx/weixin-api/contentimage.aspx?num=1001&userid=u-wang | 王五 | (wangwu) | 信息中心", s[21]);
            Assert.Contains("请求人：王五", s[22]);
            // The new order is numbered INC-0004 and shows the requester and the state 待分派.
            Assert.Matches(@"== ViewOnePage: 事件\s+INC-0004\s+电脑蓝屏\s+xWebView: web 开机后蓝屏\s+张三", s[24]);
            Assert.Matches(@"工单当前状态为\s+待分派", s[24]);
            // Asked as u-li, the duty user picked from the list, the server's search returns the
            // new order.
            Assert.Contains("\"xNumber\":\"INC-0004\",\"xTitle\":\"电脑蓝屏\"", server.Get("1001", "u-li", "WorkflowHome/SearchWorks?worktype=wxbillddwcl&keywords=&includeStr=incident"));
        }

        [Fact]
        public void Attachments_PhotoGalleryAndVoiceAreUploadedToTheDiscussion()
        {
            // One temp file serves as both the camera photo and the gallery image.
            var photo = Path.GetTempFileName();
            File.WriteAllText(photo, "photo");
            using var server = new Server();
            var s = Phone.Screens(new Phone(server.Url).Run(new[] { "tap 新建工单", "tap 打印机故障", "type xTitle 卡纸", "type xDetail 三楼打印机卡纸",
                "tap 拍照", $"photo {photo}", "tap 清空选择", "tap 拍照", $"photo {photo}", "tap 相册", $"gallery {photo}", "hold 按住录音", "release 按住录音", "tap 提交", "wait 500", "tap 已知问题设置", "back", "tap 语音 > 删除", "ok" }, Phone.Zhang));
            Assert.Matches(@"xPictureList: list\s+xVoiceList", s[12]);
            // A camera photo is listed under a myPhoto_*.jpg path in the app's picture folder,
            // while a gallery file keeps its own name. The temp folder is stripped so the name can
            // be matched.
            Assert.Matches(@"xPictureList: list\s+0: image .*/sdcard/Pictures/OperationAppFolder/myPhoto_.*\.jpg\s+1: image " + Path.GetFileName(photo) + @"\s+xVoiceList", s[16].Replace(Path.GetDirectoryName(photo) + "/", ""));
            Assert.Matches(@"xVoiceList: list\s+0: 此处是语音文件 \| \[播放\]", s[18]);
            Assert.Contains("== ViewOnePage: 事件", s[19]);
            // s[22] is the order view after backing out of the known-problem page. Its discussion
            // lists the voice note and both pictures.
            var discussion = s[22].Substring(s[22].IndexOf("xCommentList"));
            Assert.Matches(@"张三 \| .* \| 语音 \| 此处是语音文件 \| \[播放\] \| \[删除\]", discussion);
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(discussion, @"\| 图片 \| image probe \| \[删除\]").Count);
            Assert.Contains("确认删除吗？", s[23]);
            // After the delete is confirmed, the voice entry is gone and both pictures remain.
            Assert.DoesNotContain("语音", s[24]);
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(s[24], @"\| 图片 \| image probe \| \[删除\]").Count);
        }
    }
}
