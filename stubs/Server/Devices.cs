// The back-end replacement: the monitoring calls (devices, their items and charts).
using Newtonsoft.Json.Linq;

partial class Store
{
    static IEnumerable<JObject> Items(JToken list) => list?.Children<JObject>() ?? Enumerable.Empty<JObject>();

    JObject Device(Call call, string id) => Items(call.Enterprise["devices"]).FirstOrDefault(d => (string)d["xGuid"] == id);

    /// <summary>How many devices stand in each availability state.</summary>
    JToken RealtimeState(Call call)
    {
        var devices = Items(call.Enterprise["devices"]).ToList();
        int Count(int state) => devices.Count(d => (int?)d["xAvaState"] == state);
        return new JObject { ["AVAErrorCount"] = Count(3), ["AVAWarnCount"] = Count(2), ["AVARightCount"] = Count(1), ["AVANoneCount"] = Count(0) };
    }

    /// <summary>One page of the devices matching the filter's keyword and state, sorted by IP.</summary>
    JToken DeviceList(Call call)
    {
        var filter = (JObject)call.Body;
        var keyword = ((string)filter["xKeywords"] ?? "").Trim();
        var state = Items(filter["xQueryItems"]).FirstOrDefault(q => (string)q["xQueryType"] == "state");
        var rows = Items(call.Enterprise["devices"])
            .Where(d => keyword == "" || new[] { "xBusinessName", "xControlAddress", "xHostName" }.Any(f => ((string)d[f] ?? "").Contains(keyword, StringComparison.OrdinalIgnoreCase)))
            .Where(d => state == null || (string)d["xAvaState"] == (string)state["xQueryValue"])
            .OrderBy(d => System.Net.IPAddress.TryParse((string)d["xControlAddress"], out var ip) ? BitConverter.ToString(ip.GetAddressBytes()) : (string)d["xControlAddress"])
            .ToList();
        var page = (JObject)filter["xPageInfo"];
        var size = Math.Max(1, (int)page["xPageSize"]);
        var index = Math.Max(1, (int)page["xPageIndex"]);
        page["xPageIndex"] = index;
        page["xTotalNumbers"] = rows.Count;
        return new JObject
        {
            ["xFilter"] = filter,
            ["xRecordSet"] = new JArray(rows.Skip((index - 1) * size).Take(size).Select(d =>
            {
                var row = (JObject)d.DeepClone();
                row.Remove("groups");
                return row;
            })),
        };
    }

    /// <summary>One device and its item groups.</summary>
    JToken DeviceOne(Call call)
    {
        var d = Device(call, call["id"]);
        if (d == null) return Error("设备不存在: " + call["id"]);
        return new JObject
        {
            ["BusinessName"] = d["xBusinessName"],
            ["IPAddress"] = d["xControlAddress"],
            ["HostName"] = d["xHostName"],
            ["Description"] = d["Description"],
            ["ImageUrl"] = d["ImageUrl"],
            ["CanMonitor"] = (bool?)d["canMonitor"] ?? true,
            ["xGroups"] = new JArray(Items(d["groups"]).Select(g => new JObject
            {
                ["xCITypeText"] = g["xCITypeText"],
                ["xCITypeKey"] = g["xCITypeKey"],
                ["xItems"] = new JArray(Items(g["xItems"]).Select(i => new JObject
                {
                    ["xGuid"] = i["xGuid"], ["xTitle"] = i["xTitle"], ["xCITypeText"] = g["xCITypeText"],
                    ["xAvaState"] = i["xAvaState"], ["xCapState"] = i["xCapState"],
                    ["xAvaUpdateDateTime"] = i["xAvaUpdateDateTime"], ["xCapUpdateDateTime"] = i["xCapUpdateDateTime"],
                })),
            })),
        };
    }

    /// <summary>An item's availability and capacity charts for the asked dates, size and chart type.</summary>
    JToken Report(Call call)
    {
        var ask = (JObject)call.Body;
        var id = (string)ask["xGuid"];
        foreach (var d in Items(call.Enterprise["devices"]))
            foreach (var i in Items(d["groups"]).SelectMany(g => Items(g["xItems"])))
                if ((string)i["xGuid"] == id)
                {
                    JArray Charts(string kind) => new JArray(Items(i["charts"]?[kind]).Select(c => new JObject
                    {
                        ["xTitle"] = c["xTitle"],
                        ["xCodes"] = c["xCode"],
                        ["xChartUrl"] = $"chart/{kind}/{id}/{c["xCode"]}?from={ask["xBeginTime"]}&to={ask["xEndTime"]}&type={ask["xTendencyChartType"]}&w={ask["xWidth"]}&h={ask["xHeigth"]}",
                    }));
                    return new JObject
                    {
                        ["CIReportObj"] = new JObject { ["xGuid"] = id, ["xTitle"] = i["xTitle"], ["xIP"] = d["xControlAddress"], ["xHostName"] = d["xHostName"], ["xBusinessName"] = d["xBusinessName"] },
                        ["AvaChartItemList"] = Charts("ava"),
                        ["CapChartItemList"] = Charts("cap"),
                    };
                }
        return Error("配置项不存在: " + id);
    }

    /// <summary>Whether a configuration item is a terminal.</summary>
    JToken IsTerminal(Call call)
    {
        var d = Device(call, call["id"]);
        return d == null ? Error("配置项不存在: " + call["id"]) : new JObject { ["IsTerminal"] = (bool?)d["terminal"] ?? false };
    }

    /// <summary>A configuration item's groups of label/value items for the scanned-device tabs.</summary>
    JToken ViewOneDatas(Call call)
    {
        var d = Device(call, call["id"]);
        if (d == null) return new JObject { ["IsSuccess"] = false, ["ErrorMessage"] = "配置项不存在: " + call["id"] };
        var answer = new JObject { ["IsSuccess"] = true, ["xId"] = call["id"], ["xBillType"] = call["billType"], ["xCmdbType"] = call["cmdbType"], ["CanEdit"] = false };
        foreach (var tab in new[] { "xBillGroups", "xBillApproval", "xBillUser", "xBillITComp", "xBillHistory" })
            answer[tab] = d["viewOne"]?[tab] ?? new JArray();
        return answer;
    }
}
