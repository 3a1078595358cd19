// The back-end replacement: performing a workflow action, and removing a comment.
using Newtonsoft.Json.Linq;

partial class Store
{
    JObject FlowAction(JObject state, string name) => Items(state?["Actions"]).FirstOrDefault(a => (string)a["Name"] == name);

    /// <summary>The state the posted action leads to, with its actions and their parameters.</summary>
    JToken NextState(Call call)
    {
        var ask = (JObject)call.Body;
        var order = Order(call, (string)ask["Instanceid"]);
        if (order == null) return Error("工单不存在: " + ask["Instanceid"]);
        var action = FlowAction(State(call, order, (string)order["state"]), (string)ask["ActionName"]);
        if (action == null || (string)order["state"] != (string)ask["FlowStateName"]) return Error("当前状态不允许该操作");
        var next = (JObject)State(call, order, (string)action["to"]).DeepClone();
        ask["FlowStateTitle"] = next["Title"];
        ask["OneActionUI"] = new JObject { ["xState"] = next, ["xAutoEditor"] = new JObject { ["xDataObject"] = new JObject() } };
        return ask;
    }

    /// <summary>The users of a role (every user when no role is named), as chooser rows.</summary>
    JToken QuickUsers(Call call) => new JArray(Items(call.Enterprise["users"])
        .Where(u => call["roleid"] == "" || Items(u["xRoles"]).Any(r => (string)r["RoleId"] == call["roleid"]))
        .Select(u => new JObject { ["xGuid"] = u["xUserId"], ["xText"] = u["xFullName"], ["xTag"] = u["xRoleString"] }));

    /// <summary>Moves the order to the action's state, with the users chosen for it, and records it in the history.</summary>
    JToken DoWorkflowAction(Call call)
    {
        var post = (JObject)call.Body;
        var order = Order(call, (string)post["Instanceid"]);
        if (order == null) return Error("工单不存在: " + post["Instanceid"]);
        var state = State(call, order, (string)order["state"]);
        var action = FlowAction(state, (string)post["ActionName"]);
        if (action == null || (string)order["state"] != (string)post["FlowStateName"]) return Error("当前状态不允许该操作");
        if (!IsDutyUser(order, call.User)) return Alarm("您目前没有权限处理");
        var next = State(call, order, (string)action["to"]);
        if ((string)next["Name"] != "End")
        {
            var users = Items(post["PostState"]?["Actions"]).SelectMany(a => ((string)a["Parameter"]?["R_User"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries)).Distinct().ToList();
            if (users.Count == 0) return Alarm("请至少选择一个人员!");
            order["dutyUserId"] = string.Join(",", users);
            order["dutyRoleId"] = Items(next["Actions"]).Select(a => (string)a["Parameter"]?["R_Role"]).LastOrDefault() ?? order["dutyRoleId"];
        }
        order["state"] = next["Name"];
        if ((string)action["ClassType"] == "ApprovalAction")
            AddHistory(call, order, "审批：" + ((string)post["ApproveResult"] == "true" ? "同意" : "不同意"), (string)post["ApproveMemo"]);
        else
            AddHistory(call, order, $"{action["Title"]}：{state["Title"]} → {next["Title"]}", (string)post["OperationMemo"]);
        return new JObject { ["IsSuccess"] = true, ["ErrorMessage"] = "", ["AlarmMessage"] = "" };
    }

    /// <summary>Removes a comment of an order.</summary>
    JToken DeleteComment(Call call)
    {
        var comment = Items(call.Enterprise["comments"]).FirstOrDefault(c => (string)c["xGuid"] == call["id"] && (string)c["ParentId"] == call["billid"]);
        if (comment == null) return Error("评论不存在: " + call["id"]);
        comment.Remove();
        return new JObject { ["IsSuccess"] = true };
    }
}
