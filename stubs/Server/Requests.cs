// The back-end replacement: the service catalogue, new work orders and their uploaded attachments.
using Newtonsoft.Json.Linq;

partial class Store
{
    IEnumerable<JObject> Wizards(Call call) => Items(call.Enterprise["catalog"]).SelectMany(g => Items(g["Items"])).SelectMany(g => Items(g["WizardItems"]));

    /// <summary>The catalogue's groups, sub-groups and wizards.</summary>
    JToken Catalog(Call call) => new JObject { ["Groups"] = call.Enterprise["catalog"] ?? new JArray(), ["IsCardModel"] = false, ["Items"] = new JArray() };

    /// <summary>A wizard's form: requester info, the first state's duty users, its failure modes, flow type and duty role.</summary>
    JToken BeforeAdd(Call call)
    {
        var wizard = Wizards(call).FirstOrDefault(w => (string)w["xGuid"] == call["wizardId"]);
        if (wizard == null) return Error("服务向导不存在: " + call["wizardId"]);
        var flow = Flow(call, (string)wizard["xWorkflow"]);
        var first = Items(flow["states"]).First();
        var role = Items(first["Actions"]).Select(a => (string)a["Parameter"]?["R_Role"]).LastOrDefault();
        return new JObject
        {
            ["xGuid"] = wizard["xGuid"], ["xTitle"] = wizard["xTitle"], ["xServiceId"] = wizard["xServiceId"], ["xFlowType"] = wizard["xWorkflow"],
            ["xFlowTypeText"] = wizard["xWorkflowText"], ["xGroup"] = wizard["xGroup"], ["xBigGroup"] = wizard["xBigGroup"], ["xDutyRoleId"] = role,
            ["reqUserInfos"] = (bool?)wizard["requesterIsUser"] == true ? new JArray(new JObject { ["title"] = "请求人", ["value"] = call.User["xFullName"] }) : new JArray(),
            ["xStateDutyUserList"] = new JArray(Items(call.Enterprise["users"]).Where(u => Items(u["xRoles"]).Any(r => (string)r["RoleId"] == role))
                .Select(u => new JObject { ["xGuid"] = u["xUserId"], ["xText"] = u["xFullName"] + "&nbsp;(" + u["xRoleString"] + ")" })),
            ["xFmeas"] = new JArray(Items(call.Enterprise["failureModes"]).Where(f => (string)f["wizardId"] == (string)wizard["xGuid"])
                .Select(f => new JObject { ["xGuid"] = f["xGuid"], ["xFailureMode"] = f["xFailureMode"], ["xIsChecked"] = false })),
            ["xItems"] = new JArray(),
        };
    }

    /// <summary>The users whose name or login holds the keyword.</summary>
    JToken FindUsers(Call call)
    {
        var keyword = System.Text.RegularExpressions.Regex.Unescape(call["keyword"]);
        return new JArray(Items(call.Enterprise["users"])
            .Where(u => ((string)u["xFullName"]).Contains(keyword) || ((string)u["xUserName"]).Contains(keyword, StringComparison.OrdinalIgnoreCase))
            .Select(u => new JObject { ["xGuid"] = u["xUserId"], ["xFullName"] = u["xFullName"], ["xUserName"] = u["xUserName"], ["xOrganText"] = u["xOrganName"] }));
    }

    /// <summary>Creates the work order from the posted items (its id is the client's), in its flow's first state.</summary>
    JToken AddRequest(Call call)
    {
        var posted = (JObject)call.Body;
        string Item(string column) => Items(posted["xItems"]).Where(i => (string)i["xColumnName"] == column).Select(i => (string)i["xPostValue"]).FirstOrDefault();
        var wizard = Wizards(call).FirstOrDefault(w => (string)w["xGuid"] == Item("xWizardId"));
        if (wizard == null) return Error("服务向导不存在: " + Item("xWizardId"));
        var flowType = (string)wizard["xWorkflow"];
        var flow = Flow(call, flowType);
        var orders = (JArray)(call.Enterprise["workorders"] ??= new JArray());
        var prefix = flowType.Substring(0, 3).ToUpperInvariant() + "-";
        var requester = User(call.Enterprise, Item("xRequestUserId"));
        var order = new JObject
        {
            ["xGuid"] = Item("xGuid"), ["xNumber"] = prefix + (orders.Count(o => ((string)o["xNumber"]).StartsWith(prefix)) + 1).ToString("0000"),
            ["xTitle"] = Item("xTitle"), ["xDetail"] = Item("xDetail"), ["flowType"] = flowType, ["state"] = Items(flow["states"]).First()["Name"],
            ["dutyUserId"] = string.IsNullOrEmpty((string)posted["xDutyUserId"]) ? call.User["xUserId"] : posted["xDutyUserId"], ["dutyRoleId"] = posted["xDutyRoleId"],
            ["xWizardId"] = long.TryParse(Item("xWizardId"), out var id) ? id : null, ["xServiceId"] = Item("xServiceId"),
            ["xCreateUserId"] = call.User["xUserId"], ["xCreateUserFullName"] = call.User["xFullName"], ["xCreateTime"] = Now(), ["xOwner"] = call.User["xUserId"],
            ["xRequestUserId"] = requester?["xUserId"], ["xRequestUserName"] = requester?["xFullName"], ["xMarker"] = "",
            ["fmeas"] = new JArray(Items(posted["xFmeas"]).Select(f => (string)f["xGuid"])), ["history"] = new JArray(),
        };
        orders.Add(order);
        AddHistory(call, order, "创建工单", "");
        return new JObject { ["IsSuccess"] = true };
    }

    /// <summary>An uploaded file becomes a comment in the discussion of its order (which may be saved just after).</summary>
    JToken AddFileComment(Call call)
    {
        var posted = (JObject)call.Body;
        var path = (string)posted["xPath"];
        var comments = (JArray)(call.Enterprise["comments"] ??= new JArray());
        comments.Add(new JObject
        {
            ["xGuid"] = Guid.NewGuid().ToString("N"), ["ParentId"] = posted["ParentId"], ["FlowId"] = posted["FlowId"], ["UserFullName"] = call.User["xFullName"],
            ["CreateUserId"] = call.User["xUserId"], ["CreateTime"] = Now(), ["ContentText"] = path.EndsWith(".mp3") ? "语音" : "图片",
            ["FileSize"] = Uploads.TryGetValue(path, out var bytes) ? bytes.Length : 0, ["xPath"] = path, ["xTag"] = posted["xTag"],
        });
        return new JObject { ["IsSuccess"] = true };
    }

    /// <summary>Files uploaded by path.</summary>
    public readonly Dictionary<string, byte[]> Uploads = new Dictionary<string, byte[]>();

    /// <summary>Stores an uploaded file for the enterprise's order and answers its path.</summary>
    public JObject Upload(string enid, string orderId, string type, string extension, byte[] bytes)
    {
        lock (this)
        {
            var enterprise = Enterprise(enid);
            if (enterprise == null || string.IsNullOrEmpty(orderId))
                return new JObject { ["IsSuccess"] = false, ["ErrorMessage"] = "企业码或工单号为空" };
            var path = $"comment-files/{enid}/{orderId}/{Guid.NewGuid():N}{extension}";
            Uploads[path] = bytes;
            return new JObject { ["IsSuccess"] = true, ["PostResultValue"] = path };
        }
    }

    /// <summary>A text comment in an order's (or a problem's) discussion.</summary>
    JToken AddTextComment(Call call)
    {
        var posted = (JObject)call.Body;
        if (string.IsNullOrWhiteSpace((string)posted["ContentText"])) return Alarm("请输入讨论内容");
        var comments = (JArray)(call.Enterprise["comments"] ??= new JArray());
        comments.Add(new JObject
        {
            ["xGuid"] = Guid.NewGuid().ToString("N"), ["ParentId"] = posted["ParentId"], ["FlowId"] = posted["FlowId"], ["UserFullName"] = call.User["xFullName"],
            ["CreateUserId"] = call.User["xUserId"], ["CreateTime"] = Now(), ["ContentText"] = posted["ContentText"], ["FileSize"] = 0, ["xPath"] = "",
        });
        return new JObject { ["IsSuccess"] = true };
    }
}
