// The back-end replacement: the knowledge base's documents.
using Newtonsoft.Json.Linq;

partial class Store
{
    /// <summary>The documents whose title holds the keyword (all of them for an empty keyword).</summary>
    JToken SearchFiles(Call call) => new JArray(Items(call.Enterprise["documents"]).Where(d => ((string)d["xTitle"]).Contains(call["keyword"], StringComparison.OrdinalIgnoreCase)));

    JToken LoadFile(Call call) => (JToken)Items(call.Enterprise["documents"]).FirstOrDefault(d => (string)d["xGuid"] == call["id"]) ?? Error("文档不存在: " + call["id"]);
}
