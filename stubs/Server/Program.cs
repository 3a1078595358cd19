// The back-end replacement (the company's back-end can't be had here): a small working server that
// speaks the app's proxy protocol as HttpHelper, LoginHelper and App use it. Its store is seeded
// from data.json (or --data <file>) and changed in memory by the app's posts.
//   dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080 [--data data.json]
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
var app = builder.Build();
var dataFile = app.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data.json");
var store = new Store(JObject.Parse(File.ReadAllText(dataFile)));

app.MapGet("/w8/MonoProxy/CheckEntryNumber", (string num) =>
    Json(store.Enterprise(num) != null
        ? new JObject { ["IsSuccess"] = true, ["xExist"] = true, ["xIsConfig"] = true }
        : new JObject { ["IsSuccess"] = false, ["xExist"] = false }));

app.MapGet("/w8/MonoProxy/UpdateJiGuangRegId", (string entid, string userid, string jiguangid) =>
{
    var user = store.User(store.Enterprise(entid), userid);
    if (user == null) return Results.Text("未找到用户");
    lock (store) user["jiguangid"] = jiguangid;
    return Results.Text("OK");
});

app.MapGet("/w8/MonoProxy/ProxyGet", (string enumber, string usertoken, string url) => store.Dispatch(enumber, usertoken, url, null));

app.MapPost("/w8/MonoProxy/PostUploadFileApp", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    var file = form.Files["file"];
    using var bytes = new MemoryStream();
    if (file != null) await file.CopyToAsync(bytes);
    return Json(store.Upload(form["enid"], form["id"], form["type"], form["ExtentFileName"], bytes.ToArray()));
}).DisableAntiforgery();

app.MapPost("/w8/monoproxy/ProxyPost", async (HttpRequest request) => await Proxy(request));
app.MapPost("/w8/monoproxy/ProxyPostByText", async (HttpRequest request) => await Proxy(request));

app.Run();

async Task<IResult> Proxy(HttpRequest request)
{
    var body = JObject.Parse(await new StreamReader(request.Body).ReadToEndAsync());
    var jsonStr = (string)body["jsonStr"];
    return store.Dispatch((string)body["enumber"], (string)body["usertoken"], (string)body["url"],
        string.IsNullOrWhiteSpace(jsonStr) ? null : JToken.Parse(jsonStr));
}

static IResult Json(JToken token) => Results.Text(token.ToString(Formatting.None), "application/json");

/// <summary>The store and one handler per inner back-end API the app calls.</summary>
partial class Store
{
    readonly JObject _data;
    readonly Dictionary<string, Func<Call, JToken>> _handlers;

    public Store(JObject data)
    {
        _data = data;
        _handlers = new Dictionary<string, Func<Call, JToken>>(StringComparer.OrdinalIgnoreCase)
        {
            ["Home/PostCheckLoginNoDES"] = Login,
            ["SConfig/GetBatch"] = Config,
            ["WeixinHome/GetWeixinHomeInfo"] = HomeInfo,
            ["MonitorTreeView/LoadTreeNodeRealtimeState"] = RealtimeState,
            ["MonitorDeviceList/LoadDeviceList"] = DeviceList,
            ["MonitorTreeView/GetOne"] = DeviceOne,
            ["CIReport/GetCIReportOne"] = Report,
            ["EventApi/LoadEvents"] = LoadEvents,
            ["Event/GetOne"] = EventOne,
            ["Event/AcceptAll"] = AcceptAll,
            ["Event/AcceptAllOne"] = AcceptOne,
            ["Event/UpdateCompleted"] = Complete,
            ["WorkflowHome/SearchWorks"] = SearchWorks,
            ["WorkflowHome/SearchWorkPerpage"] = SearchWorks,
            ["Workflow/GetCanInvokeActions"] = CanInvokeActions,
            ["Workflow/GetCanInvokeProblems"] = CanInvokeActions,
            ["Comment/PostUserComment"] = AddTextComment,
            ["Workflow/LoadTransferUsers"] = TransferUsers,
            ["Workflow/DoWorkForward"] = WorkForward,
            ["FailureModel/GetFMEAListByPid"] = FmeaList,
            ["FailureModel/AddFMEARefMore"] = AddFmeaRefs,
            ["FailureModel/DeleteFMEARefbyBillId"] = DeleteFmeaRefs,
            ["Comment/wxGetUserCommits"] = Comments,
            ["Workflow/GetNextState"] = NextState,
            ["Workflow/GetNextStepQuickUsers"] = QuickUsers,
            ["Workflow/DoWorkflowAction"] = DoWorkflowAction,
            ["Comment/wxDeleteOne"] = DeleteComment,
            ["RequestWizard/GetServiceCatalogByFlowType"] = Catalog,
            ["WorkflowWzard/GetOneBeforeAdd"] = BeforeAdd,
            ["User/CheckUserNameExistForRequest"] = FindUsers,
            ["UserRequest/AddRealOneRequest"] = AddRequest,
            ["Comment/PostUserCommentMP3"] = AddFileComment,
            ["cms/SearchFile"] = SearchFiles,
            ["cms/LoadFileById"] = LoadFile,
            ["AutoCMDB/CheckITCompIsTerminal"] = IsTerminal,
            ["WeixinViewOne/GetViewOneDatas"] = ViewOneDatas,
        };
    }

    public JObject Enterprise(string code) => _data["enterprises"].Children<JObject>().FirstOrDefault(e => (string)e["code"] == code);

    public JObject User(JObject enterprise, string userId) => enterprise?["users"].Children<JObject>().FirstOrDefault(u => (string)u["xUserId"] == userId);

    /// <summary>One call of an inner API: who asks, its path and query, and the posted payload.</summary>
    public record Call(JObject Enterprise, JObject User, string Path, Dictionary<string, string> Query, JToken Body)
    {
        public string this[string key] => Query.TryGetValue(key, out var v) ? v : "";
    }

    public IResult Dispatch(string enumber, string usertoken, string url, JToken body)
    {
        var q = url.IndexOf('?');
        var path = (q < 0 ? url : url.Substring(0, q)).Trim('/');
        var query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        if (q >= 0)
            foreach (var pair in url.Substring(q + 1).Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var eq = pair.IndexOf('=');
                query[eq < 0 ? pair : pair.Substring(0, eq)] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1));
            }
        var enterprise = Enterprise(enumber);
        var user = User(enterprise, usertoken);
        JToken answer;
        if (!_handlers.TryGetValue(path, out var handler))
            answer = Error("未知的接口: " + path);
        else if (enterprise == null)
            answer = Error("企业码不存在");
        else if (user == null && handler != Login)
            answer = Error("用户未登录或已失效");
        else
            lock (this) answer = handler(new Call(enterprise, user, path, query, body));
        return Results.Text(answer.ToString(Formatting.None), "application/json");
    }

    static JObject Error(string message) => new JObject { ["IsSuccess"] = false, ["ErrorMessage"] = message };

    static JObject Alarm(string message) => new JObject { ["IsSuccess"] = true, ["AlarmMessage"] = message };

    /// <summary>Checks name and password against the enterprise and answers the CurrentUser fields.</summary>
    JToken Login(Call call)
    {
        var user = call.Enterprise["users"].Children<JObject>().FirstOrDefault(u => (string)u["xUserName"] == (string)call.Body["xUserName"]);
        if (user == null || (string)user["password"] != (string)call.Body["xPassword"])
            return Alarm("用户名或密码错误");
        var answer = (JObject)user.DeepClone();
        answer.Remove("password");
        answer.Remove("jiguangid");
        answer["IsSuccess"] = true;
        return answer;
    }

    /// <summary>The asked configuration keys' values.</summary>
    JToken Config(Call call)
    {
        var answer = new JObject();
        foreach (var key in call.Body.Values<string>())
            answer[key] = call.Enterprise["config"]?[key] ?? "";
        return answer;
    }

    /// <summary>The dashboard's counts, for the asking user's enterprise.</summary>
    JToken HomeInfo(Call call)
    {
        var devices = call.Enterprise["devices"]?.Children<JObject>().ToList() ?? new List<JObject>();
        var events = call.Enterprise["events"]?.Children<JObject>().ToList() ?? new List<JObject>();
        var monitored = devices.Count(d => (bool?)d["canMonitor"] ?? true);
        var completed = events.Count(e => (int)e["xFlowState"] == 6);
        var mine = (call.Enterprise["workorders"]?.Children<JObject>() ?? Enumerable.Empty<JObject>())
            .Where(w => (string)w["state"] != "End" && ((string)w["dutyUserId"] ?? "").Split(',').Contains((string)call.User["xUserId"])).ToList();
        int Count(string flowType) => mine.Count(w => (string)w["flowType"] == flowType);
        return new JObject
        {
            ["xDeviceTotalCount"] = devices.Count,
            ["xDeviceCanMonitorCount"] = monitored,
            ["xDeviceCanMonitorPrecent"] = Percent(monitored, devices.Count),
            ["xFileCount"] = call.Enterprise["documents"]?.Count() ?? 0,
            ["xEventTotalCount"] = events.Count,
            ["xEventComplateCount"] = completed,
            ["xEventComplatePrecent"] = Percent(completed, events.Count),
            ["xBillInfo"] = new JObject
            {
                ["CountEvent"] = events.Count - completed,
                ["CountIncident"] = Count("incident"),
                ["CountChange"] = Count("change"),
                ["CountProblem"] = Count("problem"),
                ["CountRequirement"] = Count("demand"),
                ["CountDefect"] = Count("defect"),
            },
        };
    }

    static decimal Percent(int part, int whole) => whole == 0 ? 0 : Math.Round(part * 100m / whole, 1);
}
