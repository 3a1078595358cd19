/*
 * Performs workflow actions against a stub server and checks voice attachments. Successive runs on
 * one server log in as different users, so each sees the order as the previous action left it.
 */
using Xunit;

namespace IxsaVik.Tests
{
    /// <summary>Performing workflow actions (the panels and users ShowOneActionUI and DoWorkflowAction pick) and voice attachments.</summary>
    public class WorkflowTests
    {

        [Fact]
        public void NextStep_NeedsAUser_SeveralUsersTakeIt_ThenApprovalClosesIt()
        {
            using var server = new Server();
            // s[8] is the 提交处理 panel. s[9] is the dialog for confirming with nobody chosen. After
            // ok, s[11] turns on 多人处理, s[12] and s[13] pick two users, and s[15] is the order
            // after confirming.
            var s = Phone.Screens(new Phone(server.Url).Run(new[] { "tap 事件", "tap VPN无法连接", "tap 提交处理", "tap 确定", "ok",
                "toggle 多人处理", "tap 张三", "tap 王五", "type xTextAreaMemo 两人处理", "tap 确定" }, Phone.Zhang));
            Assert.Matches(@"== ViewOnePage: 事件-提交处理\s+xNextStepMessage: 设置流程下一步【处理中】各活动负责角色及人员...", s[8]);
            Assert.Matches(@"QucikUserButtons: list\s+0: 张三 \| 运维工程师\s+1: 王五 \| 运维工程师", s[8]);
            Assert.Contains("-- dialog: 信息 | 请至少选择一个人员! [确定]", s[9]);
            Assert.Matches(@"CurrentSeletedQucikUserButtons: list\s+0: 张三 \| \(已选择\)\s+1: 王五 \| \(已选择\)", s[13]);
            Assert.Contains("张三 " , s[15]);
            Assert.Contains("提交处理：待分派 → 处理中 备注:两人处理", s[15]);
            Assert.Matches(@"工单当前状态为\s+处理中", s[15]);
            // wangwu submits for approval; the order moves to 审批中 and he is offered no actions.
            s = Phone.Screens(new Phone(server.Url).Run(new[] { "tap 事件", "tap VPN无法连接", "tap 提交审批", "tap 确定" }, Phone.LogIn("wangwu", "ww123456")));
            Assert.Contains("INC-0002 | VPN无法连接", s[6]);
            Assert.Matches(@"工单当前状态为\s+审批中", s[9]);
            Assert.DoesNotContain("xListCanActions:", s[9]);
            // For lisi the panel starts with 通过 on, and the toggle switches to 拒绝 in s[9].
            // Confirming records the memo and shows 已关闭, and after back the order is gone from the
            // list.
            s = Phone.Screens(new Phone(server.Url).Run(new[] { "tap 事件", "tap VPN无法连接", "tap 审批", "toggle 审批结果:", "type xTextApproveMemo 不同意，请补充", "tap 确定", "back" }, Phone.LogIn("lisi", "ls123456")));
            Assert.Matches(@"xNextStepMessage2: 请填写审批结果...\s+审批结果:\s+\(on\)\s+通过", s[8]);
            Assert.Matches(@"\(off\)\s+拒绝", s[9]);
            Assert.Contains("审批：不同意 备注:不同意，请补充", s[11]);
            Assert.Matches(@"工单当前状态为\s+已关闭", s[11]);
            Assert.DoesNotContain("VPN无法连接", s[12]);
        }

        [Fact]
        public void EndAction_ShowsClosingMessageAndClosesTheOrder()
        {
            using var server = new Server();
            // 关闭 shows the ending message with no 多人处理 toggle. Confirming records 处理中 → 已关闭, and
            // the closed order leaves the list.
            var s = Phone.Screens(new Phone(server.Url).Run(new[] { "tap 事件", "tap 打印机无法打印", "tap 关闭", "tap 确定", "back" }, Phone.Zhang));
            Assert.Contains("xNextStepMessage: 流程即将结束...", s[8]);
            Assert.DoesNotContain("多人处理", s[8]);
            Assert.Contains("关闭：处理中 → 已关闭", s[9]);
            Assert.DoesNotContain("打印机无法打印", s[10]);
        }

        [Fact]
        public void VoiceAttachment_PlaysAndDeletesAfterConfirmation()
        {
            using var server = new Server();
            // Playing records the mp3 URL and keeps the row. The first delete is cancelled in
            // s[10], so the row stays; the second is confirmed in s[12] and removes it from both
            // the screen and the server.
            var s = Phone.Screens(new Phone(server.Url).Run(new[] { "tap 事件", "tap 打印机无法打印", "tap 播放", "tap 删除", "cancel", "tap 删除", "ok" }, Phone.Zhang));
            Assert.Contains("played: https://service.example/w8/zo-aspx/weixin-api/contentimage.aspx?num=1001&img=comment-files/2026/note.mp3", s[8]);
            Assert.Contains("0: 李四 | 2026-12-10 09:50 | 语音说明 | 此处是语音文件 | [播放] | [删除]", s[8]);
            Assert.Contains("-- dialog: 询问 | 确认删除吗？ [确定] [取消]", s[9]);
            Assert.Contains("语音说明", s[10]);
            Assert.DoesNotContain("语音说明", s[12]);
            Assert.DoesNotContain("note.mp3", server.Get("1001", "u-zhang", "Comment/wxGetUserCommits?pid=wo-1"));
        }
    }
}
