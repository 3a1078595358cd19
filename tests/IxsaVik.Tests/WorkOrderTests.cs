/*
 * Drives the app against a stub server and asserts on the text of its screens. The tests cover
 * work lists, one order, forwarding, known problems, discussion pictures and the history HTML.
 * Each test starts its own Server, so forwarding or unlinking in one test never reaches another.
 * s[0] is the starting screen and s[k] the screen after step k. With Phone.Zhang or Phone.LogIn,
 * the script's first step lands at s[6].
 */
using System.Collections.Generic;
using System.Reflection;
using IxsaVik.ViewModel.ModelDefine;
using Xunit;

namespace IxsaVik.Tests
{
    /// <summary>Work lists, one work order, forwarding, known problems and the discussion.</summary>
    public class WorkOrderTests
    {


        [Fact]
        public void WorkList_ListsTheUsersOpenOrders_SearchRefreshAndOpen()
        {
            using var server = new Server();
            // s[6] is the list, s[7] the typed keyword, s[8] the search, s[9] the refresh and
            // s[10] the opened order.
            var s = Phone.Screens(new Phone(server.Url).Run(new[] { "tap 事件", "type txtSearhKeyWord VPN", "search txtSearhKeyWord", "refresh xListShow", "tap 打印机无法打印" }, Phone.Zhang));
            Assert.Contains("== WorkListPage: 事件列表", s[6]);
            Assert.Contains("0: INC-0001 | 打印机无法打印 | 李四 | 2026-12-10 09:30 | 处理中", s[6]);
            Assert.Contains("1: INC-0002 | VPN无法连接 | 李四 | 2026-12-11 14:00 | 待分派", s[6]);
            Assert.DoesNotContain("INC-0003", s[6]);
            // The VPN search leaves only INC-0002, now at index 0. After the refresh it is back at
            // index 1, so the refresh reloads the whole list.
            Assert.Contains("0: INC-0002", s[8]);
            Assert.DoesNotContain("INC-0001", s[8]);
            Assert.Contains("1: INC-0002", s[9]);
            Assert.Contains("== ViewOnePage: 事件", s[10]);
        }

        [Fact]
        public void OneOrder_ShowsItsParts_RightsAndUnknownId()
        {
            using var server = new Server();
            // Each notify step opens an order from JSON: wo-4 opens INC-0003 in s[8], and the
            // unknown id "nope" gives the dialog in s[9]. The final ok, in s[10], returns to the
            // list.
            var s = Phone.Screens(new Phone(server.Url).Run(new[] { "tap 事件", "tap 打印机无法打印",
                "notify opened {\"flowtype\":\"incident\",\"objectid\":\"wo-4\"}", "notify opened {\"flowtype\":\"incident\",\"objectid\":\"nope\"}", "ok" }, Phone.Zhang));
            Assert.Matches(@"INC-0001\s+打印机无法打印\s+xWebView: web 三楼打印机提示 脱机 ，无法打印。\s+李四\s+提交于：\s+2026-12-10 09:30", s[7]);
            Assert.Contains("xWebViewForWorkFlowHistory: web 李四 2026-12-10 09:30 创建工单 备注:(无)", s[7]);
            // Discussion rows are listed newest first: 09:50 is at index 0 and 09:40 at index 1.
            Assert.Contains("1: 李四 | 2026-12-10 09:40 | 已重启打印机，仍然脱机 | [删除]", s[7]);
            Assert.Contains("0: 李四 | 2026-12-10 09:50 | 语音说明 | 此处是语音文件 | [播放] | [删除]", s[7]);
            Assert.Matches(@"工单当前状态为\s+处理中", s[7]);
            Assert.Matches(@"xListCanActions: list\s+0: 提交审批\s+1: 关闭\s+xButtonTransforming: \[派发\]", s[7]);
            Assert.DoesNotContain("xListCanActionsNoRight: 您目前没有权限处理", s[7]);
            // INC-0003 is one this user may not act on, so the no-right text replaces the actions
            // and the 派发 button is gone.
            Assert.Matches(@"INC-0003\s+邮箱容量不足", s[8]);
            Assert.Contains("xListCanActionsNoRight: 您目前没有权限处理", s[8]);
            Assert.DoesNotContain("[派发]", s[8]);
            Assert.Contains("-- dialog: 信息 | 工单不存在: nope [确定]", s[9]);
            Assert.StartsWith("ok\n== WorkListPage: 事件列表", s[10]);
            Assert.DoesNotContain("dialog", s[10]);
        }

        [Fact]
        public void Forward_MovesTheOrderToTheChosenUser()
        {
            using var server = new Server();
            // 派发 opens the user list and 取消 closes it. s[10] is the list reopened, and tapping 李四
            // forwards the order with the typed memo and returns to the list in s[12].
            var s = Phone.Screens(new Phone(server.Url).Run(new[] { "tap 事件", "tap 打印机无法打印", "tap 派发", "tap 取消", "tap 派发", "type xTextAreaMemoForTrans 请协助处理", "tap 李四" }, Phone.Zhang));
            Assert.Matches(@"ListForTransformUser: list\s+0: 李四 \| 所有者 \| 服务经理\s+1: 王五 \| 运维工程师\s+\[取消\]", s[10]);
            Assert.Contains("== WorkListPage: 事件列表", s[12]);
            Assert.DoesNotContain("INC-0001", s[12]);
            // The same server, logged in as lisi, now shows the forwarded order. The search starts
            // at the history view, so 张三 is matched as the history's actor.
            s = Phone.Screens(new Phone(server.Url).Run(new[] { "tap 事件", "tap 打印机无法打印" }, Phone.LogIn("lisi", "ls123456")));
            Assert.Contains("INC-0001 | 打印机无法打印", s[6]);
            Assert.Contains("张三 ", s[7].Substring(s[7].IndexOf("xWebViewForWorkFlowHistory")));
            Assert.Contains("派发给 李四 备注:请协助处理", s[7]);
        }

        [Fact]
        public void KnownProblems_LinkUnlinkAndReopen()
        {
            using var server = new Server();
            var phone = new Phone(server.Url);
            // s[8] shows every problem off, s[9] and s[10] toggle two on, and s[11] returns to the
            // order. s[12] is the list and s[13] the reopened order, which shows that the links
            // persisted.
            var s = Phone.Screens(phone.Run(new[] { "tap 事件", "tap 打印机无法打印", "tap 已知问题设置", "tap 驱动异常", "tap 硬件故障", "back", "back", "tap 打印机无法打印" }, Phone.Zhang));
            Assert.Matches(@"0: 驱动异常 \| \(off\)\s+1: 网络中断 \| \(off\)\s+2: 硬件故障 \| \(off\)", s[8]);
            Assert.Contains("FmeaResults: 驱动异常,硬件故障", s[11]);
            Assert.Contains("FmeaResults: 驱动异常,硬件故障", s[13]);
            Assert.Contains("\"xIsChecked\":true", server.Get("1001", "u-zhang", "FailureModel/GetFMEAListByPid?pid=wo-1&wizardId=101"));
            // Reuses the same phone with no login steps, so here s[3] is the screen after the
            // third step. 空选 clears every link, and the server then reports none checked.
            s = Phone.Screens(phone.Run(new[] { "tap 事件", "tap 打印机无法打印", "tap 已知问题设置", "tap 空选", "back" }));
            Assert.Contains("0: 驱动异常 | (on)", s[3]);
            Assert.Contains("FmeaResults: (没有任何选择)", s[5]);
            Assert.DoesNotContain("\"xIsChecked\":true", server.Get("1001", "u-zhang", "FailureModel/GetFMEAListByPid?pid=wo-1&wizardId=101"));
        }

        [Fact]
        public void DiscussionRowWithPicture_OpensImageView()
        {
            using var server = new Server();
            // Tapping the row text stays on the order with no dialog. Tapping 现场照片 opens the image
            // page, whose URL carries num=1001 and the img path.
            var s = Phone.Screens(new Phone(server.Url).Run(new[] { "tap 事件", "tap 打印机无法打印", "tap 已重启打印机，仍然脱机", "tap 现场照片" }, Phone.Zhang));
            Assert.StartsWith("tap 已重启打印机，仍然脱机\n== ViewOnePage: 事件", s[8]);
            Assert.DoesNotContain("dialog", s[8]);
            Assert.Contains("== ImageViewPage: 图片查看\n        image https://www.contentserver.example/w8/zo-aspx/weixin-api/contentimage.aspx?num=1001&img=comment-files/2026/printer.jpg", s[9]);
        }

        [Fact]
        public void HistoryHtml_EncodesFieldsBreaksLinesAndMarksEmptyMemo()
        {
            // Forms.Init runs before the page is built. The private formatHtmlForWorkflowHistory
            // is then called by reflection on a ViewOnePage created inside Screen.Run.
            Xamarin.Forms.Forms.Init(null, null);
            var html = (string)typeof(ViewOnePage).GetMethod("formatHtmlForWorkflowHistory", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Xamarin.Forms.Screen.Run(() => new ViewOnePage()), new object[] { new List<WorkflowHisItem>
                {
                    new WorkflowHisItem { xUserName = "<张三>", xTime = "09:00", xChangeText = "a&b", xMemo = "第一行\r\n第二行\n<i>" },
                    new WorkflowHisItem { xUserName = null, xMemo = null },
                } });
            // Worked example: "<张三>" becomes "&lt;张三&gt;" and "a&b" becomes "a&amp;b". Both "\r\n"
            // and "\n" become <br>. Null fields give empty labels, and a null memo shows 备注:(无).
            Assert.Contains("<label class='labelForUserName'>&lt;张三&gt;</label><label class='labelForTime'>09:00</label></div><div>a&amp;b</div><div class='divMemoText'>备注:第一行<br>第二行<br>&lt;i&gt;</div>", html);
            Assert.Contains("<label class='labelForUserName'></label><label class='labelForTime'></label></div><div></div><div class='divMemoText'>备注:(无)</div>", html);
        }
    }
}
