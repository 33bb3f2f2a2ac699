// Stand-in for the COMET REST API server: the change history it writes of the records a user changes.
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace CometApi
{
    public static partial class Handlers
    {
        #region Change history
        /// <summary>
        /// The stores whose changes are logged, and the log each goes to: the audit log (read by the id of the investigation,
        /// audit or case, or by the store for hours worked and the system settings) and the risk matrix's log (whose latest
        /// entry tells a case that the matrix changed after its snapshot).
        /// </summary>
        private static readonly Dictionary<string, string> Logged = new(StringComparer.OrdinalIgnoreCase)
        {
            ["investigation"] = "auditlog", ["audit"] = "auditlog", ["case"] = "auditlog", ["hoursworked"] = "auditlog", ["systemsetting"] = "auditlog",
            ["riskmatrix"] = "ramauditlog", ["riskmatrixcategory"] = "ramauditlog", ["riskmatriximpact"] = "ramauditlog",
            ["riskmatrixlikelihood"] = "ramauditlog", ["riskmatrixscore"] = "ramauditlog", ["riskmatrixseverity"] = "ramauditlog",
        };

        /// <summary>
        /// Whether the store is a change log.
        /// </summary>
        public static bool IsLog(string resource) => Logged.ContainsValue(resource.ToLowerInvariant());

        /// <summary>
        /// Logs each create, update and delete that a request makes in a logged store, by the signed-in user; what the
        /// stand-in holds from its start is not logged.
        /// </summary>
        public static void LogChanges(this WebApplication app)
        {
            var store = app.Services.GetRequiredService<DocumentStore>();
            var requests = app.Services.GetRequiredService<IHttpContextAccessor>();
            store.Written += (resource, before, after) =>
            {
                var description = Logged.ContainsKey(resource) && requests.HttpContext is not null ? Described(resource, before, after) : "";
                if (description == "")
                {
                    return;
                }

                // The code names no change-type codes (AuditChangeTypeConstant is empty), so the change type is the plain
                // word of what happened, and its description the same word.
                var changeType = before is null ? "Created" : after is null ? "Deleted" : "Updated";
                var user = CurrentUser(requests.HttpContext, store);
                var entry = new JsonObject
                {
                    ["tableModified"] = resource,
                    ["changeType"] = changeType,
                    ["changeTypeDescription"] = changeType,
                    ["description"] = description,
                    ["created"] = DateTime.UtcNow,
                    ["createdBy"] = user is null ? null : FullName(user),
                };
                if (Logged[resource] == "ramauditlog")
                {
                    entry["riskMatrixId"] = store.All("riskmatrix").Select(m => DocumentStore.IdOf("riskmatrix", m)?.ToString()).FirstOrDefault();
                }
                else
                {
                    entry["entityId"] = DocumentStore.IdOf(resource, after ?? before)?.ToString();
                }

                store.Save(Logged[resource], entry, Guid.NewGuid());
            };
        }

        /// <summary>
        /// What changed, field by field (its name in words): "Name changed from "A" to "B"", "Name set to "B"", "Name "A"
        /// removed"; a list or record is named without its value. Empty when nothing changed.
        /// </summary>
        private static string Described(string resource, JsonObject before, JsonObject after)
        {
            static bool Empty(JsonNode node) => node is null || node is JsonArray { Count: 0 } || node is JsonObject { Count: 0 } || node.ToString() == "";
            static string Shown(JsonNode node) => node is JsonArray or JsonObject ? ""
                : $" \"{(node.ToJsonString() is ['"', ..] text ? JsonNode.Parse(text).GetValue<string>() : node.ToJsonString())}\"";
            var names = (before ?? new JsonObject()).Concat(after ?? new JsonObject()).Select(p => p.Key)
                .Where(k => !string.Equals(k, DocumentStore.IdName(resource), StringComparison.OrdinalIgnoreCase)).Distinct(StringComparer.OrdinalIgnoreCase);
            var changes = names.Select(name =>
            {
                var (old, now) = (before is null ? null : DocumentStore.Find(before, name), after is null ? null : DocumentStore.Find(after, name));
                var words = Regex.Replace(name, "(?<=[a-z0-9])(?=[A-Z])", " ");
                words = char.ToUpperInvariant(words[0]) + words[1..];
                return (Empty(old) && Empty(now)) || JsonNode.DeepEquals(old, now) ? null
                    : Empty(old) ? $"{words} set{(Shown(now) is { Length: > 0 } value ? " to" + value : "")}"
                    : Empty(now) ? $"{words}{Shown(old)} removed"
                    : $"{words} changed{(Shown(old) is { Length: > 0 } from ? $" from{from} to{Shown(now)}" : "")}";
            });
            return string.Join("; ", changes.Where(c => c is not null));
        }
        #endregion
    }
}
