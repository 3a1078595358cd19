// The back-end replacement: the monitoring alarms (events).
using Newtonsoft.Json.Linq;

partial class Store
{
    /// <summary>The quick query "21" of the alarm list: the alarms not yet resolved.</summary>
    const string OpenAlarmsQuery = "21";

    static void SetEventState(JObject e, int state, JObject user)
    {
        e["xFlowState"] = state;
        e["xFlowStateText"] = state == 6 ? "已解决" : state == 2 ? "已受理" : "新告警";
        e["xOPUser"] = user["xFullName"];
        e["xUpdateTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
        if (state == 6) e["xEndTime"] = e["xUpdateTime"];
    }

    JObject Event(Call call, string id) => Items(call.Enterprise["events"]).FirstOrDefault(e => (string)e["xGuid"] == id);

    /// <summary>The events of the posted filter (its quick query, page and size).</summary>
    JToken LoadEvents(Call call)
    {
        var query = Items(call.Body["xQueryItems"]).Select(q => (string)q["xQueryValue"]).FirstOrDefault();
        var page = call.Body["xPageInfo"];
        var size = Math.Max(1, (int?)page?["xPageSize"] ?? 20);
        var index = Math.Max(1, (int?)page?["xPageIndex"] ?? 1);
        var events = Items(call.Enterprise["events"]).Where(e => query != OpenAlarmsQuery || (int)e["xFlowState"] != 6).ToList();
        return new JObject { ["xRecordSet"] = new JArray(events.Skip((index - 1) * size).Take(size)) };
    }

    JToken EventOne(Call call) => (JToken)Event(call, call["eventid"]) ?? Error("告警不存在: " + call["eventid"]);

    /// <summary>Accepts every new alarm.</summary>
    JToken AcceptAll(Call call)
    {
        foreach (var e in Items(call.Enterprise["events"]).Where(e => (int)e["xFlowState"] == 1)) SetEventState(e, 2, call.User);
        return new JObject { ["IsSuccess"] = true };
    }

    JToken AcceptOne(Call call)
    {
        var e = Event(call, call["id"]);
        if (e == null) return Error("告警不存在: " + call["id"]);
        if ((int)e["xFlowState"] == 1) SetEventState(e, 2, call.User);
        return new JObject { ["IsSuccess"] = true };
    }

    JToken Complete(Call call)
    {
        var e = Event(call, (string)call.Body["xGuid"]);
        if (e == null) return Error("告警不存在: " + call.Body["xGuid"]);
        SetEventState(e, 6, call.User);
        return new JObject { ["IsSuccess"] = true };
    }
}
