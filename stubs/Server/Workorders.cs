// The back-end replacement: work orders, their workflow, known problems (failure modes) and comments.
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

partial class Store
{
    /// <summary>The list each flow type's orders are answered in by SearchWorks.</summary>
    static readonly Dictionary<string, string> ListNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
    {
        ["incident"] = "Incidents", ["problem"] = "Problems", ["demand"] = "Requirements", ["requirement"] = "Requirements",
        ["defect"] = "Defects", ["development"] = "Developments", ["change"] = "Changes",
    };

    static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm");

    JObject Order(Call call, string id) => Items(call.Enterprise["workorders"]).FirstOrDefault(w => (string)w["xGuid"] == id);

    /// <summary>A flow type's states, or the default flow's when the type has none of its own.</summary>
    static JObject Flow(Call call, string flowType) => (JObject)(call.Enterprise["flows"]?[flowType] ?? call.Enterprise["flows"]?["default"]);

    JObject State(Call call, JObject order, string name) => Items(Flow(call, (string)order["flowType"])["states"]).FirstOrDefault(s => (string)s["Name"] == name);

    static bool IsDutyUser(JObject order, JObject user) => ((string)order["dutyUserId"] ?? "").Split(',').Contains((string)user["xUserId"]);

    /// <summary>The user's open orders of one flow type whose title or number holds the keyword.</summary>
    JToken SearchWorks(Call call)
    {
        // The problem module's licence is not granted here: no key is made for it, so no problems are listed.
        if (call["worktype"] == "wxddwcl")
            return new JObject { ["xLicense"] = new JObject { ["HasProblem"] = false }, ["Problems"] = new JArray(), ["PageIndex"] = 1, ["PageCount"] = 0, ["Datas"] = new JArray() };
        var keyword = Regex.Unescape(call["keywords"]);
        var flowType = call["includeStr"];
        var orders = Items(call.Enterprise["workorders"])
            .Where(w => (string)w["state"] != "End" && IsDutyUser(w, call.User))
            .Where(w => string.Equals((string)w["flowType"], flowType, StringComparison.OrdinalIgnoreCase))
            .Where(w => keyword == "" || ((string)w["xTitle"]).Contains(keyword) || ((string)w["xNumber"]).Contains(keyword));
        return new JObject
        {
            [ListNames.TryGetValue(flowType, out var list) ? list : "Incidents"] = new JArray(orders.Select(w => new JObject
            {
                ["xGuid"] = w["xGuid"], ["xNumber"] = w["xNumber"], ["xTitle"] = w["xTitle"], ["xCreateUserFullName"] = w["xCreateUserFullName"],
                ["xCreateTime"] = w["xCreateTime"], ["xFlowStateText"] = State(call, w, (string)w["state"])?["Title"], ["WorkFlowName"] = w["flowType"],
                ["xMarker"] = w["xMarker"] ?? "",
            })),
        };
    }

    /// <summary>One order with its state, actions, history and the asking user's rights.</summary>
    JToken CanInvokeActions(Call call)
    {
        var order = Order(call, call["instanceid"]);
        if (order == null) return Error("工单不存在: " + call["instanceid"]);
        var state = (JObject)State(call, order, (string)order["state"]).DeepClone();
        foreach (var action in Items(state["Actions"])) action["Visible"] = true;
        var inState = IsDutyUser(order, call.User);
        var data = (JObject)order.DeepClone();
        foreach (var key in new[] { "history", "fmeas", "state", "dutyUserId", "dutyRoleId", "flowType" }) data.Remove(key);
        data["xFlowState"] = order["state"];
        data["xFlowStateText"] = state["Title"];
        data["WorkFlowName"] = order["flowType"];
        return new JObject
        {
            ["xCanAction"] = (string)order["state"] != "End",
            ["HasRightInState"] = inState,
            ["HasRightTransUser"] = inState,
            ["xLableOfActionWarning"] = "",
            ["xWizardId"] = order["xWizardId"]?.ToString() ?? "",
            ["xDutyRoleId"] = order["dutyRoleId"],
            ["xCurrentStateType"] = state["ClassType"],
            ["xFlowType"] = order["flowType"],
            ["xCurrentUser"] = new JObject { ["xUserId"] = call.User["xUserId"], ["xFullName"] = call.User["xFullName"] },
            ["xNextState"] = state,
            ["xDataObject"] = data,
            ["WorkflowHistory"] = order["history"] ?? new JArray(),
            ["xCanTransUsers"] = new JArray(),
        };
    }

    /// <summary>The users an order can be handed to: everyone of the enterprise but the asking user.</summary>
    JToken TransferUsers(Call call) => new JObject
    {
        ["xCanTransUsers"] = new JArray(Items(call.Enterprise["users"]).Where(u => u != call.User).Select(u => new JObject
        {
            ["xGuid"] = u["xUserId"], ["xText"] = u["xFullName"], ["xTag"] = u["xRoleString"],
        })),
    };

    void AddHistory(Call call, JObject order, string change, string memo)
    {
        if (order["history"] == null) order["history"] = new JArray();
        ((JArray)order["history"]).Add(new JObject
        {
            ["xUserName"] = call.User["xFullName"], ["xOpUserId"] = call.User["xUserId"], ["xTime"] = Now(), ["xChangeText"] = change, ["xMemo"] = memo ?? "",
        });
    }

    /// <summary>Hands the order to another user, with the memo in its history.</summary>
    JToken WorkForward(Call call)
    {
        var order = Order(call, (string)call.Body["Instanceid"]);
        var to = User(call.Enterprise, (string)call.Body["DutyUserId"]);
        if (order == null) return Error("工单不存在: " + call.Body["Instanceid"]);
        if (!IsDutyUser(order, call.User)) return Alarm("您目前没有权限处理");
        if (to == null) return Alarm("用户不存在");
        order["dutyUserId"] = to["xUserId"];
        AddHistory(call, order, "派发给 " + to["xFullName"], Regex.Unescape((string)call.Body["OperationMemo"] ?? ""));
        return new JObject { ["IsSuccess"] = true };
    }

    /// <summary>The failure modes of the order's wizard, those linked to the order checked.</summary>
    JToken FmeaList(Call call)
    {
        var order = Order(call, call["pid"]);
        var linked = order?["fmeas"]?.Values<string>().ToList() ?? new List<string>();
        return new JArray(Items(call.Enterprise["failureModes"]).Where(f => (string)f["wizardId"] == call["wizardId"]).Select(f => new JObject
        {
            ["xGuid"] = f["xGuid"], ["xFailureMode"] = f["xFailureMode"], ["xIsChecked"] = linked.Contains((string)f["xGuid"]),
        }));
    }

    /// <summary>Links the posted failure modes to their order (the whole selection).</summary>
    JToken AddFmeaRefs(Call call)
    {
        foreach (var group in call.Body.Children<JObject>().GroupBy(r => (string)r["xPid"]))
        {
            var order = Order(call, group.Key);
            if (order == null) return Error("工单不存在: " + group.Key);
            order["fmeas"] = new JArray(group.Select(r => (string)r["xGuid"]));
        }
        return new JObject { ["IsSuccess"] = true };
    }

    JToken DeleteFmeaRefs(Call call)
    {
        var order = Order(call, call["pid"]);
        if (order == null) return Error("工单不存在: " + call["pid"]);
        order["fmeas"] = new JArray();
        return new JObject { ["IsSuccess"] = true };
    }

    /// <summary>An order's comments.</summary>
    JToken Comments(Call call) => new JArray(Items(call.Enterprise["comments"]).Where(c => (string)c["ParentId"] == call["pid"]));
}
