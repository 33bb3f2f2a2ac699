// Stand-in for the COMET REST API server: the generic handlers that answer every route of the table from the store.
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Comet.Model.Models.Paging;

namespace CometApi
{
    public static class Handlers
    {
        public static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

        #region Mapping
        public static void MapRouteTable(this WebApplication app)
        {
            foreach (var route in RouteTable.All())
            {
                app.MapMethods(route.Template, new[] { route.Verb }, (HttpContext context, DocumentStore store) => HandleAsync(context, store, route));
            }
        }

        private static async Task<IResult> HandleAsync(HttpContext context, DocumentStore store, Route route)
        {
            var resource = route.Store;
            var id = Guid.TryParse(context.Request.RouteValues["id"]?.ToString(), out var routeId) ? routeId : Guid.Empty;
            var keys = Keys(context, route);

            switch (route.Kind)
            {
                case "List":
                    var listed = Where(store.All(resource), Fixed(route, context));
                    if (route.Arg("hide")?.Split(':') is [var hidden, var include] && context.Request.Query[include] != "true")
                    {
                        listed = listed.Where(d => DocumentStore.Find(d, hidden)?.ToString() != "true").ToList();
                    }

                    return Results.Json(listed, Json);
                case "ListBy":
                    return Results.Json(Select(store, resource, keys, route, context), Json);
                case "Get":
                    return Found(store.Get(resource, id));
                case "GetBy":
                    return Found(Select(store, resource, keys, route, context).FirstOrDefault());
                case "GetOne":
                    return Results.Json(store.All(resource).FirstOrDefault() ?? new JsonObject(), Json);
                case "Via":
                    var owner = store.Get(route.Arg("from"), id);
                    return Found(owner is null || !Guid.TryParse(Path(owner, route.Arg("key"))?.ToString(), out var ownerKey) ? null : store.Get(resource, ownerKey));
                case "Count":
                    return Results.Json(Select(store, resource, keys, route, context).Count, Json);
                case "Exists":
                    return Results.Json(id != Guid.Empty ? store.Get(resource, id) is not null : Select(store, resource, keys, route, context).Count > 0, Json);
                case "Referenced":
                    return Results.Json(store.IsReferenced(resource, id), Json);
                case "NotReferenced":
                    return Results.Json(!store.IsReferenced(resource, id), Json);
                case "Flag":
                    var flagged = store.Get(resource, id);
                    return flagged is null ? Results.NotFound() : Results.Json(DocumentStore.Find(flagged, route.Arg("key"))?.GetValue<bool>() == true, Json);
                case "InUse":
                    return Results.Json(new JsonObject { ["inUse"] = store.IsReferenced(resource, id), ["auditTemplates"] = new JsonArray(store.All(resource).Select(d => (JsonNode)d).ToArray()) }, Json);
                case "Create":
                    var created = await BodyAsync(context) as JsonObject ?? new JsonObject();
                    foreach (var key in keys.Where(k => !k.Key.Equals("id", StringComparison.OrdinalIgnoreCase)))
                    {
                        DocumentStore.Set(created, key.Key, key.Value);
                    }

                    // "Property=value" pairs of the line are what a new record starts with where the client sent none.
                    foreach (var value in route.Values.Where(v => DocumentStore.Find(created, v.Key) is null))
                    {
                        DocumentStore.Set(created, value.Key, Value(null, value.Value, context));
                    }

                    return Results.Json(store.Save(resource, created, Guid.NewGuid()), Json);
                case "Update":
                    if (store.Get(resource, id) is null)
                    {
                        return Results.NotFound();
                    }

                    return Results.Json(store.Save(resource, await BodyAsync(context) as JsonObject ?? new JsonObject(), id), Json);
                case "UpdateBody":
                    var sent = await BodyAsync(context) as JsonObject ?? new JsonObject();
                    return Results.Json(store.Save(resource, sent, DocumentStore.IdOf(resource, sent) ?? Guid.NewGuid()), Json);
                case "PutOne":
                    // The one record takes the properties sent, named as sent (settings are read back by name), and keeps the others.
                    var single = store.All(resource).FirstOrDefault() ?? new JsonObject();
                    foreach (var sentValue in await BodyAsync(context) as JsonObject ?? new JsonObject())
                    {
                        single[single.Select(p => p.Key).FirstOrDefault(k => string.Equals(k, sentValue.Key, StringComparison.OrdinalIgnoreCase)) ?? sentValue.Key] = sentValue.Value?.DeepClone();
                    }

                    return Results.Json(store.Save(resource, single, DocumentStore.IdOf(resource, single) ?? Guid.NewGuid()), Json);
                case "Set":
                    var current = store.Get(resource, id);
                    if (current is null)
                    {
                        return Results.NotFound();
                    }

                    if (await BodyAsync(context) is JsonObject changes)
                    {
                        // "only=" names the body's properties that the route takes; the others are filler.
                        foreach (var change in changes.Where(c => route.Arg("only") is not string only || only.Split(',').Contains(c.Key, StringComparer.OrdinalIgnoreCase)))
                        {
                            DocumentStore.Set(current, change.Key, change.Value?.DeepClone());
                        }
                    }

                    foreach (var value in route.Values)
                    {
                        DocumentStore.Set(current, value.Key, Value(DocumentStore.Find(current, value.Key), value.Value, context));
                    }

                    var saved = store.Save(resource, current, id);
                    return route.Arg("then") == "list" ? Results.Json(store.All(resource), Json) : Results.Json(saved, Json);
                case "SaveBy":
                    var existing = Select(store, resource, keys, route, context).FirstOrDefault();
                    var replacement = await BodyAsync(context) as JsonObject ?? new JsonObject();
                    foreach (var key in keys)
                    {
                        DocumentStore.Set(replacement, key.Key, key.Value);
                    }

                    foreach (var value in route.Values)
                    {
                        DocumentStore.Set(replacement, value.Key, Value(null, value.Value, context));
                    }

                    return Results.Json(store.Save(resource, replacement, existing is null ? Guid.NewGuid() : DocumentStore.IdOf(resource, existing)), Json);
                case "ByField":
                    var field = await BodyAsync(context) as JsonObject;
                    var record = store.Get(resource, id);
                    if (record is null || field is null)
                    {
                        return Results.NotFound();
                    }

                    DocumentStore.Set(record, DocumentStore.Find(field, "fieldName")?.ToString(), DocumentStore.Find(field, "fieldValue")?.DeepClone());
                    store.Save(resource, record, id);
                    return Results.Ok();
                case "Comment":
                    var comment = await BodyAsync(context) as JsonObject ?? new JsonObject();
                    var reviewId = Guid.TryParse(DocumentStore.Find(comment, "reviewId")?.ToString(), out var parsed) ? parsed : Guid.Empty;
                    var review = store.Get(resource, reviewId);
                    if (review is null)
                    {
                        return Results.NotFound();
                    }

                    DocumentStore.Set(comment, "reviewCommentId", Guid.NewGuid().ToString());
                    DocumentStore.Set(comment, "createdAt", DateTimeOffset.UtcNow.ToString("o"));
                    var comments = DocumentStore.Find(review, "comments") as JsonArray ?? new JsonArray();
                    comments.Add(comment);
                    DocumentStore.Set(review, "comments", comments.DeepClone());
                    return Results.Json(store.Save(resource, review, reviewId), Json);
                case "Assign":
                case "Unassign":
                    var assignment = await BodyAsync(context) as JsonObject ?? new JsonObject();
                    var owner1 = Guid.TryParse(DocumentStore.Find(assignment, "targetId")?.ToString(), out var targetId) ? store.Get(route.Arg("from"), targetId) : null;
                    var item1 = Guid.TryParse(DocumentStore.Find(assignment, DocumentStore.IdName(route.Arg("item")))?.ToString(), out var itemId) ? store.Get(route.Arg("item"), itemId) : null;
                    if (owner1 is null || item1 is null)
                    {
                        return Results.NotFound();
                    }

                    var assigned = new JsonArray((DocumentStore.Find(owner1, route.Arg("into")) as JsonArray ?? new JsonArray())
                        .Where(n => n is JsonObject o && DocumentStore.IdOf(route.Arg("item"), o) != itemId).Select(n => n.DeepClone()).ToArray());
                    if (route.Kind == "Assign")
                    {
                        assigned.Add(item1);
                    }

                    DocumentStore.Set(owner1, route.Arg("into"), assigned);
                    return Results.Json(store.Save(route.Arg("from"), owner1, targetId), Json);
                case "Compose":
                    // A record read with the records of other resources that belong to it (by "<resource>Id"), each
                    // "store:property" of "with=" put into that property; "store:property>store:property" also fills
                    // each child with its own children. A list sent inside the record stays while no such record exists.
                    var composed = store.Get(resource, id);
                    if (composed is null)
                    {
                        return Results.NotFound();
                    }

                    foreach (var part in route.Arg("with").Split(','))
                    {
                        var levels = part.Split('>').Select(l => l.Split(':')).ToArray();
                        var children = Children(store, levels[0][0], resource, id);
                        if (children.Count == 0 && DocumentStore.Find(composed, levels[0][1]) is JsonArray)
                        {
                            continue;
                        }

                        if (levels.Length > 1)
                        {
                            foreach (var child in children)
                            {
                                var grandChildren = Children(store, levels[1][0], levels[0][0], DocumentStore.IdOf(levels[0][0], child) ?? Guid.Empty);
                                if (grandChildren.Count > 0 || DocumentStore.Find(child, levels[1][1]) is not JsonArray)
                                {
                                    DocumentStore.Set(child, levels[1][1], new JsonArray(grandChildren.ToArray<JsonNode>()));
                                }
                            }
                        }

                        DocumentStore.Set(composed, levels[0][1], new JsonArray(children.ToArray<JsonNode>()));
                    }

                    return Results.Json(composed, Json);
                case "Delete":
                    return store.Remove(resource, id) ? Results.Json(id, Json) : Results.NotFound();
                case "DeleteUnused":
                    if (store.IsReferenced(resource, id))
                    {
                        return Results.Conflict($"The {resource} is still in use.");
                    }

                    if (!store.Remove(resource, id))
                    {
                        return Results.NotFound();
                    }

                    return route.Arg("then") == "list" ? Results.Json(store.All(resource), Json) : Results.Json(id, Json);
                case "Remove":
                    var removed = store.Get(resource, id);
                    return removed is not null && store.Remove(resource, id) ? Results.Json(removed, Json) : Results.NotFound();
                case "DeleteBy":
                    foreach (var match in Select(store, resource, keys, route, context))
                    {
                        store.Remove(resource, DocumentStore.IdOf(resource, match).Value);
                    }

                    return Results.Ok();
                case "RemoveMatch":
                    var pattern = await BodyAsync(context) as JsonObject ?? new JsonObject();
                    var matched = Matching(store.All(resource), pattern);
                    foreach (var match in matched)
                    {
                        store.Remove(resource, DocumentStore.IdOf(resource, match).Value);
                    }

                    return Results.Json(matched.Count > 0, Json);
                case "RemoveMany":
                    var ids = (await BodyAsync(context) as JsonArray ?? new JsonArray()).Select(n => Guid.Parse(n.ToString())).ToList();
                    return Results.Json($"{ids.Count(i => store.Remove(resource, i))} removed", Json);
                case "ListMatch":
                    var found = Matching(store.All(resource), await BodyAsync(context) as JsonObject ?? new JsonObject());
                    return route.Arg("value") is string valueName
                        ? Results.Json(found.Select(d => DocumentStore.Find(d, valueName)?.DeepClone()).Distinct(JsonNodeEquality).ToList(), Json)
                        : Results.Json(found, Json);
                case "Replace":
                    var items = await BodyAsync(context) as JsonArray ?? new JsonArray();
                    foreach (var old in Select(store, resource, keys, route, context))
                    {
                        store.Remove(resource, DocumentStore.IdOf(resource, old).Value);
                    }

                    return Results.Json(items.Select(item =>
                    {
                        var child = new JsonObject();
                        foreach (var key in keys)
                        {
                            DocumentStore.Set(child, key.Key, key.Value);
                        }

                        DocumentStore.Set(child, route.Arg("item"), item?.DeepClone());
                        return store.Save(resource, child, Guid.NewGuid());
                    }).ToList(), Json);
                case "ReplaceDocs":
                    var documents = await BodyAsync(context) as JsonArray ?? new JsonArray();
                    foreach (var old in Select(store, resource, keys, route, context))
                    {
                        store.Remove(resource, DocumentStore.IdOf(resource, old).Value);
                    }

                    var stored = documents.OfType<JsonObject>().Select(d => store.Save(resource, d, Guid.NewGuid())).ToList();
                    return Results.Json(stored.FirstOrDefault(), Json);
                case "Bulk":
                    var batch = await BodyAsync(context) as JsonArray ?? new JsonArray();
                    return Results.Json(batch.OfType<JsonObject>().Select(d => store.Save(resource, d, DocumentStore.IdOf(resource, d) ?? Guid.NewGuid())).ToList(), Json);
                case "Reorder":
                    var moved = store.Get(resource, id);
                    if (moved is null)
                    {
                        return Results.NotFound();
                    }

                    DocumentStore.Set(moved, "order", int.Parse(context.Request.RouteValues["order"].ToString(), CultureInfo.InvariantCulture));
                    store.Save(resource, moved, id);
                    return Results.Json(store.All(resource).OrderBy(d => (int?)DocumentStore.Find(d, "order") ?? 0).ToList(), Json);
                case "NameTaken":
                    var name = DocumentStore.Find(await BodyAsync(context) as JsonObject ?? new JsonObject(), "name")?.ToString();
                    return Results.Json(store.All(resource).Any(d => string.Equals(DocumentStore.Find(d, "name")?.ToString(), name, StringComparison.OrdinalIgnoreCase)), Json);
                case "Clone":
                    var request = await BodyAsync(context) as JsonObject ?? new JsonObject();
                    var source = Guid.TryParse(DocumentStore.Find(request, "sourceId")?.ToString(), out var sourceId) ? store.Get(resource, sourceId) : null;
                    if (source is null)
                    {
                        return Results.NotFound();
                    }

                    DocumentStore.Set(source, "name", DocumentStore.Find(request, "name")?.DeepClone());
                    store.Save(resource, source, Guid.NewGuid());
                    return Results.Json(store.All(resource), Json);
                case "Grouped":
                    var groups = Select(store, resource, keys, route, context).GroupBy(d => Path(d, route.Arg("by"))?.ToString() ?? "");
                    return Results.Json(groups.Select(g => route.Arg("into") is string into
                        ? g.GroupBy(d => Path(d, route.Arg("sub"))?.ToString() ?? "").Select(s => new JsonObject
                        {
                            ["subCategory"] = s.Key,
                            [JsonNamingPolicy.CamelCase.ConvertName(into)] = new JsonArray(s.Select(d => (JsonNode)d).ToArray()),
                        }).ToList()
                        : g.ToList()).ToList(), Json);
                case "Page":
                    var paging = await context.Request.ReadFromJsonAsync<PagedRequestModel>(Json) ?? new PagedRequestModel();
                    var rows = Filter(Where(Select(store, resource, keys, route, context), Fixed(route, context)), paging.Filters);
                    if (paging.Search?.Count > 0)
                    {
                        rows = rows.Where(d => paging.Search.Any(f => Test(d, f))).ToList();
                    }

                    foreach (var order in (paging.Sorting ?? new List<PageOrder>()).AsEnumerable().Reverse())
                    {
                        rows = (order.Direction == OrderByDirection.Desc
                            ? rows.OrderByDescending(d => Path(d, order.FieldName), JsonNodeComparer)
                            : rows.OrderBy(d => Path(d, order.FieldName), JsonNodeComparer)).ToList();
                    }

                    var page = rows.Skip(paging.Skip);
                    return Results.Json(new JsonObject
                    {
                        ["count"] = rows.Count,
                        ["items"] = new JsonArray((paging.Take > 0 ? page.Take(paging.Take) : page).Select(d => (JsonNode)d).ToArray()),
                    }, Json);
                case "Fields":
                    var fieldRequest = await context.Request.ReadFromJsonAsync<FieldRequestModel>(Json) ?? new FieldRequestModel();
                    var values = Filter(Where(Select(store, resource, keys, route, context), Fixed(route, context)), fieldRequest.Filters)
                        .DistinctBy(d => Path(d, fieldRequest.FieldName)?.ToJsonString());
                    return Results.Json((fieldRequest.Take > 0 ? values.Take(fieldRequest.Take) : values).ToList(), Json);
                case "Upload":
                case "UploadOnto":
                    var form = await context.Request.ReadFormAsync();
                    var file = form.Files.FirstOrDefault();
                    if (file is null)
                    {
                        return Results.BadRequest("No file was sent.");
                    }

                    using (var buffer = new MemoryStream())
                    {
                        await file.CopyToAsync(buffer);
                        var fileId = Guid.NewGuid();
                        store.SaveFile(fileId, buffer.ToArray(), file.ContentType ?? "application/octet-stream", file.FileName);
                        if (route.Kind == "UploadOnto")
                        {
                            // The record by id, or the one that "match=" selects; "Property=value" pairs are set on it too.
                            var target = id != Guid.Empty ? store.Get(resource, id) : Select(store, resource, keys, route, context).FirstOrDefault();
                            if (target is null)
                            {
                                return Results.NotFound();
                            }

                            DocumentStore.Set(target, route.Arg("key"), fileId.ToString());
                            foreach (var value in route.Values)
                            {
                                DocumentStore.Set(target, value.Key, Value(DocumentStore.Find(target, value.Key), value.Value, context));
                            }

                            return Results.Json(store.Save(resource, target, DocumentStore.IdOf(resource, target)), Json);
                        }

                        var document = new JsonObject { ["name"] = file.FileName, ["fileName"] = file.FileName, ["type"] = file.ContentType, ["created"] = DateTime.UtcNow };
                        foreach (var value in context.Request.RouteValues.Where(v => v.Key != "id"))
                        {
                            DocumentStore.Set(document, value.Key, value.Value?.ToString());
                        }

                        return Results.Json(store.Save(resource, document, fileId), Json);
                    }

                case "Download":
                case "FileType":
                    var stored1 = store.GetFile(id) ?? FileOf(store, resource, id);
                    if (stored1 is null)
                    {
                        return Results.NotFound();
                    }

                    return route.Kind == "FileType"
                        ? Results.Text(stored1.Value.ContentType)
                        : Results.File(stored1.Value.Bytes, stored1.Value.ContentType, stored1.Value.FileName);
                case "Report":
                    var reported = store.Get(resource, id);
                    return reported is null ? Results.NotFound() : Results.File(Encoding.UTF8.GetBytes(reported.ToJsonString(Json)), "application/octet-stream", $"{resource}-{id}.json");
                case "Ok":
                    return Results.Ok();
                default:
                    throw new InvalidOperationException($"No handler for {route.Kind}.");
            }
        }
        #endregion

        #region Helpers
        private static readonly IComparer<JsonNode> JsonNodeComparer = Comparer<JsonNode>.Create(Compare);

        private static readonly IEqualityComparer<JsonNode> JsonNodeEquality = EqualityComparer<JsonNode>.Create((a, b) => a?.ToJsonString() == b?.ToJsonString(), n => n?.ToJsonString().GetHashCode() ?? 0);

        private static async Task<JsonNode> BodyAsync(HttpContext context)
        {
            using var reader = new StreamReader(context.Request.Body);
            var text = await reader.ReadToEndAsync();
            return string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text);
        }

        private static IResult Found(JsonObject document) => document is null ? Results.NotFound() : Results.Json(document, Json);

        /// <summary>
        /// The route and query values that select records: those named like a parent key ("...Id",
        /// other than the record's own "id") and those the line names with "match=".
        /// </summary>
        private static List<KeyValuePair<string, string>> Keys(HttpContext context, Route route)
        {
            var keys = new List<KeyValuePair<string, string>>();
            var values = context.Request.RouteValues.Select(v => new KeyValuePair<string, string>(v.Key, v.Value?.ToString()))
                .Concat(context.Request.Query.Select(q => new KeyValuePair<string, string>(q.Key, q.Value.ToString())));
            foreach (var value in values.Where(v => !v.Key.Equals("id", StringComparison.OrdinalIgnoreCase)))
            {
                if (value.Key.EndsWith("Id", StringComparison.OrdinalIgnoreCase))
                {
                    keys.Add(value);
                }
                else if (route.Arg("match") is string match && context.Request.RouteValues.ContainsKey(value.Key))
                {
                    keys.Add(new KeyValuePair<string, string>(match, value.Value));
                }
            }

            return keys;
        }

        /// <summary>
        /// The records of a resource whose "<parent>Id" is the parent's id, in their "order".
        /// </summary>
        private static List<JsonObject> Children(DocumentStore store, string resource, string parent, Guid parentId) =>
            store.All(resource).Where(d => DocumentStore.Find(d, DocumentStore.IdName(parent))?.ToString() == parentId.ToString())
                .OrderBy(d => (int?)DocumentStore.Find(d, "order") ?? 0).ToList();

        private static List<JsonObject> Select(DocumentStore store, string resource, List<KeyValuePair<string, string>> keys, Route route, HttpContext context)
        {
            if (route.Arg("via") is string via && keys.Count > 0)
            {
                var parts = via.Split(':');
                var owner = Guid.TryParse(keys[0].Value, out var ownerId) ? store.Get(parts[0], ownerId) : null;
                keys = new List<KeyValuePair<string, string>> { new(parts[1], owner is null ? Guid.Empty.ToString() : Path(owner, parts[1])?.ToString()) };
            }

            return store.All(resource).Where(d => keys.All(k => Selects(d, k.Key, k.Value))).ToList();
        }

        /// <summary>
        /// A record is selected by a key when its property of that name holds the value; when it has
        /// no such property, when any of its properties holds it.
        /// </summary>
        private static bool Selects(JsonObject document, string name, string value)
        {
            if (name.Contains('.') || document.Any(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)))
            {
                return DocumentStore.Holds(Path(document, name), value);
            }

            return document.Any(p => DocumentStore.Holds(p.Value, value));
        }

        private static List<JsonObject> Matching(List<JsonObject> documents, JsonObject pattern) =>
            documents.Where(d => pattern.Where(p => p.Value is JsonValue && DocumentStore.Find(d, p.Key) is not null)
                .All(p => DocumentStore.Holds(DocumentStore.Find(d, p.Key), p.Value.ToString()))).ToList();

        private static List<KeyValuePair<string, string>> Fixed(Route route, HttpContext context) =>
            route.Values.Select(v => new KeyValuePair<string, string>(v.Key, v.Value)).ToList();

        private static List<JsonObject> Where(List<JsonObject> documents, List<KeyValuePair<string, string>> conditions) =>
            documents.Where(d => conditions.All(c => c.Value == "null"
                ? DocumentStore.Find(d, c.Key) is null
                : string.Equals(DocumentStore.Find(d, c.Key)?.ToString() ?? "false", c.Value, StringComparison.OrdinalIgnoreCase))).ToList();

        private static List<JsonObject> Filter(List<JsonObject> documents, List<FilterModel> filters) =>
            filters is null ? documents : documents.Where(d => filters.All(f => Test(d, f))).ToList();

        private static bool Test(JsonObject document, FilterModel filter)
        {
            var node = Path(document, filter.FieldName);
            var actual = node?.ToString() ?? "";
            var expected = filter.Value switch
            {
                JsonElement element when element.ValueKind == JsonValueKind.String => element.GetString(),
                null => "",
                var other => other.ToString(),
            };
            var compared = Compare(node, JsonValue.Create(expected));

            return filter.Operator switch
            {
                FilterOperator.Contains => actual.Contains(expected, StringComparison.OrdinalIgnoreCase),
                FilterOperator.Equal => string.Equals(actual, expected, StringComparison.OrdinalIgnoreCase),
                FilterOperator.NotEqual => !string.Equals(actual, expected, StringComparison.OrdinalIgnoreCase),
                FilterOperator.StartsWith => actual.StartsWith(expected, StringComparison.OrdinalIgnoreCase),
                FilterOperator.EndsWith => actual.EndsWith(expected, StringComparison.OrdinalIgnoreCase),
                FilterOperator.GreaterThan => compared > 0,
                FilterOperator.GreaterThanOrEqual => compared >= 0,
                FilterOperator.LessThan => compared < 0,
                _ => compared <= 0,
            };
        }

        private static int Compare(JsonNode left, JsonNode right)
        {
            var a = left?.ToString() ?? "";
            var b = right?.ToString() ?? "";
            if (double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out var x) && double.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out var y))
            {
                return x.CompareTo(y);
            }

            if (DateTime.TryParse(a, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var d) && DateTime.TryParse(b, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var e))
            {
                return d.CompareTo(e);
            }

            return string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Reads a property, or a dotted path of properties ("RootMap.SubCategory").
        /// </summary>
        private static JsonNode Path(JsonObject document, string path)
        {
            JsonNode node = document;
            foreach (var name in (path ?? "").Split('.'))
            {
                node = node is JsonObject current ? DocumentStore.Find(current, name) : null;
            }

            return node;
        }

        /// <summary>
        /// The value a Set line gives: "!" flips a flag, "{name}" takes a route value, "+{name}" adds a
        /// route value to a number, anything else is read as JSON (true, false, null, numbers) or text.
        /// </summary>
        private static JsonNode Value(JsonNode current, string text, HttpContext context)
        {
            if (text == "!")
            {
                return !(current?.GetValue<bool>() ?? false);
            }

            var adds = text.StartsWith('+');
            var name = text.TrimStart('+');
            if (name.StartsWith('{'))
            {
                var routeValue = context.Request.RouteValues[name.Trim('{', '}')]?.ToString();
                if (adds)
                {
                    return (int.TryParse(current?.ToString(), out var number) ? number : 0) + int.Parse(routeValue, CultureInfo.InvariantCulture);
                }

                return routeValue;
            }

            try
            {
                return JsonNode.Parse(text);
            }
            catch (JsonException)
            {
                return text;
            }
        }

        /// <summary>
        /// The file of a record that holds a file id (an investigation's uploaded file).
        /// </summary>
        private static (byte[] Bytes, string ContentType, string FileName)? FileOf(DocumentStore store, string resource, Guid id)
        {
            var owner = store.Get(resource, id);
            return owner?.Select(p => Guid.TryParse(p.Value?.ToString(), out var fileId) ? store.GetFile(fileId) : null).FirstOrDefault(f => f is not null);
        }
        #endregion
    }
}
