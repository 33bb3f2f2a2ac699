// Stand-in for the COMET REST API server: what it derives in the investigations it answers, what their tasks and chosen performance
// factors keep, and the incident types a user may pick.
using System.Text.Json.Nodes;
using Comet.Common.Constants;

namespace CometApi
{
    public static partial class Handlers
    {
        /// <summary>
        /// Per store, what every answer of its routes derives in each record it holds, for the signed-in user; nothing of it is stored.
        /// </summary>
        private static readonly Dictionary<string, Action<JsonObject, JsonObject, DocumentStore>> Derived = new(StringComparer.OrdinalIgnoreCase)
        {
            ["investigation"] = DeriveInvestigation,
            ["dataset"] = DeriveDataSet,
            ["investigationcometfactor"] = DeriveCometFactor,
            ["user"] = DeriveUser,
            ["group"] = DeriveGroup,
        };

        /// <summary>
        /// Per store, whether the signed-in user may see a record; the others are not listed, counted or read.
        /// </summary>
        private static readonly Dictionary<string, Func<JsonObject, JsonObject, DocumentStore, bool>> Visible = new(StringComparer.OrdinalIgnoreCase)
        {
            ["investigation"] = SeesInvestigation,
        };

        /// <summary>
        /// A legally privileged investigation is seen by those who investigate it, and by a System Admin (the built-in role) while
        /// the setting SystemAdminAccessToLp is on; any other by every user.
        /// </summary>
        private static bool SeesInvestigation(JsonObject investigation, JsonObject user, DocumentStore store)
        {
            var systemAdmin = store.GetMany("role", DocumentStore.Find(user ?? new JsonObject(), "roleIds"))
                .Any(r => DocumentStore.Find(r, "roleName")?.ToString() == "System Admin" && DocumentStore.Find(r, "isEditable")?.ToString() == "false");
            var setting = DocumentStore.Find(store.All("systemsetting").FirstOrDefault() ?? new JsonObject(), "SystemAdminAccessToLp")?.ToString();
            return DocumentStore.Find(investigation, "private")?.ToString() != "true" || Investigates(investigation, user, store)
                || (systemAdmin && string.Equals(setting, "true", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Whether the user investigates the investigation: its lead or a member of its team.
        /// </summary>
        private static bool Investigates(JsonObject investigation, JsonObject user, DocumentStore store)
        {
            var (id, userId) = (DocumentStore.IdOf("investigation", investigation)?.ToString(), user is null ? null : DocumentStore.IdOf("user", user)?.ToString());
            return userId is not null && (DocumentStore.Find(investigation, "userId")?.ToString() == userId
                || store.All("investigationuser").Any(m => DocumentStore.Find(m, "investigationId")?.ToString() == id && DocumentStore.Find(m, "userId")?.ToString() == userId));
        }

        /// <summary>
        /// Whether the signed-in user may see the record, by its store's rule where it has one.
        /// </summary>
        private static bool Sees(HttpContext context, DocumentStore store, string resource, JsonObject record) =>
            !Visible.TryGetValue(resource, out var visible) || visible(record, CurrentUser(context, store), store);

        /// <summary>
        /// An investigation as the server answers it: whether the user investigates it, its categories from its category ids, and
        /// its lead by name (and as the user record its rows read).
        /// </summary>
        private static void DeriveInvestigation(JsonObject investigation, JsonObject user, DocumentStore store)
        {
            var lead = Held(store, "user", investigation);
            DocumentStore.Set(investigation, "isInvestigator", Investigates(investigation, user, store));
            DocumentStore.Set(investigation, "categories", new JsonArray(store.GetMany("category", DocumentStore.Find(investigation, "categoryIds")).ToArray<JsonNode>()));
            DocumentStore.Set(investigation, "userName", lead is null ? null : FullName(lead));
            DocumentStore.Set(investigation, "user", lead);
            // Its events and event data raised as comet factors are read with those factors, as it reads them.
            var factors = (DocumentStore.Find(investigation, "investigationCometFactors") as JsonArray)?.OfType<JsonObject>().ToList() ?? new List<JsonObject>();
            foreach (var raised in (DocumentStore.Find(investigation, "investigationEvents") as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
            {
                WithCometFactor(raised, factors);
                foreach (var data in (DocumentStore.Find(raised, "investigationEventDatas") as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
                {
                    WithCometFactor(data, factors);
                }
            }
        }

        /// <summary>
        /// A comet factor as the server answers it: the event or event data it was raised on (where the read puts it in) is read with it.
        /// </summary>
        private static void DeriveCometFactor(JsonObject factor, JsonObject user, DocumentStore store)
        {
            foreach (var raised in new[] { "event", "eventData" }.Select(p => DocumentStore.Find(factor, p)).OfType<JsonObject>())
            {
                WithCometFactor(raised, new[] { factor });
            }
        }

        /// <summary>
        /// An event or event data raised as a comet factor is read with that factor, as the read gives it (its tile not put in again).
        /// </summary>
        private static void WithCometFactor(JsonObject raised, IEnumerable<JsonObject> factors)
        {
            if (factors.FirstOrDefault(f => TextOf(f, "investigationCometFactorId") == TextOf(raised, "investigationCometFactorId")) is JsonObject factor)
            {
                var read = (JsonObject)factor.DeepClone();
                read.Remove("event");
                read.Remove("eventData");
                DocumentStore.Set(raised, "investigationCometFactor", read);
            }
        }

        /// <summary>
        /// "Swap by=Number of=Group": the record trades its number with the record of its group just before it (an "Up" increment in the
        /// route) or just after it ("Down"); at either end it stays where it is.
        /// </summary>
        private static Task<IResult> SwapAsync(HttpContext context, DocumentStore store, Route route, Guid id)
        {
            var moved = store.Get(route.Store, id);
            if (moved is null)
            {
                return Task.FromResult(Results.NotFound());
            }

            int Number(JsonObject record) => (int?)DocumentStore.Find(record, route.Arg("by")) ?? 0;
            var group = store.All(route.Store).Where(d => TextOf(d, route.Arg("of")) == TextOf(moved, route.Arg("of")) && DocumentStore.IdOf(route.Store, d) != id).ToList();
            var other = context.Request.RouteValues["increment"]?.ToString() == IncrementConstant.Up
                ? group.Where(d => Number(d) < Number(moved)).MaxBy(Number) : group.Where(d => Number(d) > Number(moved)).MinBy(Number);
            if (other is not null)
            {
                var number = Number(moved);
                DocumentStore.Set(moved, route.Arg("by"), Number(other));
                DocumentStore.Set(other, route.Arg("by"), number);
                store.Save(route.Store, other, DocumentStore.IdOf(route.Store, other));
                moved = store.Save(route.Store, moved, id);
            }

            return Task.FromResult(Results.Json(moved, Json));
        }

        /// <summary>
        /// Derives the store's fields in the records an answer holds: one, a list, or a page's items.
        /// </summary>
        private static async ValueTask<object> DeriveAsync(EndpointFilterInvocationContext invocation, EndpointFilterDelegate next, string resource)
        {
            var answer = await next(invocation);
            var records = (answer as IValueHttpResult)?.Value switch
            {
                JsonObject page when DocumentStore.Find(page, "items") is JsonArray items => items.OfType<JsonObject>(),
                JsonObject one => new[] { one },
                IEnumerable<JsonObject> many => many,
                _ => Enumerable.Empty<JsonObject>(),
            };
            var store = invocation.HttpContext.RequestServices.GetRequiredService<DocumentStore>();
            var user = CurrentUser(invocation.HttpContext, store);
            foreach (var record in records)
            {
                Derived[resource](record, user, store);
            }

            return answer;
        }

        /// <summary>
        /// Whether the route takes the body's property: "only=" names them, or a model of the model library whose settable ones they are;
        /// "keep=" names those it never takes (the server's, kept as they stand).
        /// </summary>
        private static bool Takes(Route route, string property) => route.Arg("keep")?.Split(',').Contains(property, StringComparer.OrdinalIgnoreCase) != true
            && (route.Arg("only") is not string only
            || (typeof(Comet.Model.Auth.TokenModel).Assembly.GetTypes().FirstOrDefault(t => t.Name == only)?.GetProperties().Where(p => p.SetMethod is not null).Select(p => p.Name)
                ?? only.Split(',')).Contains(property, StringComparer.OrdinalIgnoreCase));

        /// <summary>
        /// "rule=AssignedTo": a new task keeps the name of its assignee (the user its UserId names), as its tile and lists show it.
        /// </summary>
        private static void AssignedTo(DocumentStore store, JsonObject task, JsonNode sent)
        {
            DocumentStore.Set(task, "assignedTo", Held(store, "user", task) is JsonObject assignee ? FullName(assignee) : null);
            store.Save("investigationtask", task, DocumentStore.IdOf("investigationtask", task));
        }

        /// <summary>
        /// "rule=ChosenPerformanceFactor": a performance factor chosen for a comet factor keeps the performance factor it names (its
        /// code and description), as the comet factor's "High impact" lists show it.
        /// </summary>
        private static void ChosenPerformanceFactor(DocumentStore store, JsonObject chosen, JsonNode sent)
        {
            DocumentStore.Set(chosen, "performanceFactor", Held(store, "performancefactor", chosen));
            store.Save("cometfactorperformancefactor", chosen, DocumentStore.IdOf("cometfactorperformancefactor", chosen));
        }

        /// <summary>
        /// The incident types a user may investigate: those whose Investigate right the user's roles hold.
        /// </summary>
        private static Task<IResult> IncidentTypesAsync(HttpContext context, DocumentStore store, Route route, Guid id)
        {
            var held = store.GetMany("role", DocumentStore.Find(CurrentUser(context, store) ?? new JsonObject(), "roleIds"))
                .Aggregate(0L, (rights, role) => rights | Flags(DocumentStore.Find(role, "investigatePermission")));
            return Task.FromResult(Results.Json(IncidentTypeConstant.GetValuesAndDescriptionsToList
                .Where(t => (long)IncidentTypeConstant.MapConstantToPermission(t.Key) is var needed && (held & needed) == needed).ToList(), Json));
        }
    }
}
