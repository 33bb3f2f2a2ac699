// Stand-in for the COMET REST API server: the generic handlers that answer every route of the table from the store.
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Comet.Model.Auth;
using Comet.Model.Models.Paging;

namespace CometApi
{
    public static partial class Handlers
    {
        public static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

        #region Mapping
        public static void MapRouteTable(this WebApplication app)
        {
            foreach (var route in RouteTable.All())
            {
                var endpoint = app.MapMethods(route.Template, new[] { route.Verb }, (HttpContext context, DocumentStore store) => HandleAsync(context, store, route));
                if (Derived.ContainsKey(route.Store))
                {
                    endpoint.AddEndpointFilter((invocation, next) => DeriveAsync(invocation, next, route.Store));
                }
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
                    var listed = Where(store.All(resource).Where(d => Sees(context, store, resource, d)).ToList(), Fixed(route, context));
                    if (route.Arg("hide")?.Split(':') is [var hidden, var include] && !string.Equals(context.Request.Query[include], "true", StringComparison.OrdinalIgnoreCase))
                    {
                        listed = listed.Where(d => DocumentStore.Find(d, hidden)?.ToString() != "true").ToList();
                    }

                    return Results.Json(Filled(store, route, resource, listed), Json);
                case "ListBy":
                    return Results.Json(Filled(store, route, resource, Select(store, resource, keys, route, context)), Json);
                case "Get":
                    return Found(store.Get(resource, id));
                case "GetBy":
                    return Found(Select(store, resource, keys, route, context).FirstOrDefault());
                case "Current":
                    // The signed-in user (the bearer token's), as the release-note check reads it.
                    return Found(CurrentUser(context, store));
                case "GetOne":
                    return Results.Json(store.All(resource).FirstOrDefault() ?? new JsonObject(), Json);
                case "Covers":
                    // Whether the one record's "list=" holds an entry for each pairing of the records of the stores "of=" names,
                    // naming a record of the "key=" store (a risk matrix scored on every likelihood and severity); false while a store is empty.
                    var entries = (DocumentStore.Find(store.All(resource).FirstOrDefault() ?? new JsonObject(), route.Arg("list")) as JsonArray ?? new JsonArray()).OfType<JsonObject>()
                        .Where(e => Guid.TryParse(DocumentStore.Find(e, DocumentStore.IdName(route.Arg("key")))?.ToString(), out var keyId) && store.Get(route.Arg("key"), keyId) is not null).ToList();
                    var pairings = route.Arg("of").Split(',').Aggregate(new[] { new List<(string Name, string Id)>() }.AsEnumerable(),
                        (sofar, axis) => sofar.SelectMany(p => store.All(axis).Select(d => p.Append((DocumentStore.IdName(axis), DocumentStore.IdOf(axis, d).ToString())).ToList()))).ToList();
                    return Results.Json(pairings.Count > 0 && pairings.All(p => entries.Any(e => p.All(axis => DocumentStore.Find(e, axis.Name)?.ToString() == axis.Id))), Json);
                case "Snapshot":
                    // The records of each "store:property" of "with=" ("@store" its one record) as they stand now, and when; a record of
                    // the route's resource that holds them (a case, kept when it was made or by a RAM update) answers its own.
                    var taken = route.Arg("with").Split(',').Select(p => p.Split(':')).ToList();
                    var holder = store.Get(resource, id);
                    if (holder is not null && taken.All(p => DocumentStore.Find(holder, p[1]) is not null))
                    {
                        return Results.Json(new JsonObject(taken.Select(p => p[1]).Append("created").Select(p => KeyValuePair.Create(p, DocumentStore.Find(holder, p)?.DeepClone()))), Json);
                    }

                    return Results.Json(Snapshot(store, route), Json);
                case "Latest":
                    // The record of the latest "by=" date (the risk matrix's last change); an empty one while there is none.
                    return Results.Json(store.All(resource).MaxBy(d => Path(d, route.Arg("by")), JsonNodeComparer) ?? new JsonObject(), Json);
                case "Count":
                    return Results.Json(Select(store, resource, keys, route, context).Count, Json);
                case "Exists":
                    return Results.Json(id != Guid.Empty ? store.Get(resource, id) is not null : Select(store, resource, keys, route, context).Count > 0, Json);
                case "Referenced":
                    return Results.Json(store.IsReferenced(resource, id), Json);
                case "NotReferenced":
                    return Results.Json(!store.IsReferenced(resource, id), Json);
                case "Finished":
                    return Finished(context, store, resource, id);
                case "InUse":
                    return Results.Json(new JsonObject { ["inUse"] = InUse(store, route, resource, id), ["auditTemplates"] = new JsonArray(Where(store.All(resource), Fixed(route, context)).Select(d => (JsonNode)d).ToArray()) }, Json);
                case "Create":
                    var createBody = await BodyAsync(context);
                    var created = createBody as JsonObject ?? new JsonObject();
                    // "only=" names the body's properties that the route takes, as for Set; the others are the server's.
                    foreach (var other in created.Select(p => p.Key).Where(k => !Takes(route, k)).ToList())
                    {
                        created.Remove(other);
                    }

                    foreach (var key in keys.Where(k => !k.Key.Equals("id", StringComparison.OrdinalIgnoreCase)))
                    {
                        DocumentStore.Set(created, key.Key, key.Value);
                    }

                    Unsent(route, created, context);

                    // "last=Order": the new record goes after the others (of its parent), numbered from 1; "last=Field:text" holds the
                    // number as text (a case's number).
                    if (route.Arg("last")?.Split(':') is [var last, .. var asText])
                    {
                        var next = Select(store, resource, keys, route, context).Select(d => int.TryParse(DocumentStore.Find(d, last)?.ToString(), out var n) ? n : 0).DefaultIfEmpty(0).Max() + 1;
                        DocumentStore.Set(created, last, asText is ["text"] ? next.ToString(CultureInfo.InvariantCulture) : next);
                    }

                    Stamp(route, context, store, created);

                    // "with=" as for Snapshot: the new record keeps those records as they stand now, and when (a new case's risk matrix).
                    foreach (var kept in route.Arg("with") is null ? new JsonObject() : Snapshot(store, route))
                    {
                        created[kept.Key] = kept.Value?.DeepClone();
                    }

                    Derive(route, store, created);
                    var saved1 = store.Save(resource, Tracked(store, route, Joined(store, route, created), Guid.Empty), Guid.NewGuid());
                    // "copy=owner>from:to>from:to...": the records of "from" that belong to the owner the new record names
                    // (an audit's template) become records of "to" belonging to the new record, and so on down (the
                    // template's sections the audit's sections, each section's questions that section's questions).
                    if (route.Arg("copy")?.Split('>') is [var copyOwner, .. var copies]
                        && Guid.TryParse(DocumentStore.Find(saved1, DocumentStore.IdName(copyOwner))?.ToString(), out var copyOwnerId))
                    {
                        Copy(store, copyOwner, copyOwnerId, resource, DocumentStore.IdOf(resource, saved1).Value, copies);
                    }

                    // "link=store": the body is a list of ids of the store's records, each taking the new record's id (the findings
                    // sent for analysis belong to the investigation made of them).
                    foreach (var linkedId in route.Arg("link") is not null && createBody is JsonArray linkIds ? linkIds.Select(l => l?.ToString()) : Enumerable.Empty<string>())
                    {
                        if (Guid.TryParse(linkedId, out var linkId) && store.Get(route.Arg("link"), linkId) is JsonObject linked)
                        {
                            DocumentStore.Set(linked, DocumentStore.IdName(resource), DocumentStore.IdOf(resource, saved1).ToString());
                            store.Save(route.Arg("link"), linked, linkId);
                        }
                    }

                    // "one=Field=value:store": a new record whose Field holds the value gets its one record of the store, named after it
                    // and marked as that store's "owns=" flag (a new COMET Lite investigation's one event, which is its comet factor).
                    if (route.Arg("one")?.Split(':') is [var oneWhen, var oneStore] && oneWhen.Split('=') is [var oneField, var oneValue]
                        && DocumentStore.Find(saved1, oneField)?.ToString() == oneValue)
                    {
                        var owns = OwnsOf(oneStore);
                        var one = new JsonObject { ["description"] = DocumentStore.Find(saved1, "name")?.DeepClone() };
                        DocumentStore.Set(one, owns.Split(':')[0], true);
                        DocumentStore.Set(one, DocumentStore.IdName(resource), DocumentStore.IdOf(resource, saved1).ToString());
                        var oneId = Guid.NewGuid();
                        store.Save(oneStore, Owned(store, owns, oneStore, one, oneId), oneId);
                    }

                    Ruled(route, store, saved1, createBody);
                    return Results.Json(saved1, Json);
                case "Update":
                    var before = store.Get(resource, id);
                    if (before is null)
                    {
                        return Results.NotFound();
                    }

                    var updated = Joined(store, route, await BodyAsync(context) as JsonObject ?? new JsonObject());
                    Derive(route, store, updated);
                    if (route.Arg("owns") is string owned)
                    {
                        // The record owned stays with the record: the id the store keeps is not lost by a save that sends none.
                        DocumentStore.Set(updated, DocumentStore.IdName(owned.Split(':')[1]), DocumentStore.Find(before, DocumentStore.IdName(owned.Split(':')[1]))?.DeepClone());
                        updated = Owned(store, owned, resource, updated, id);
                    }

                    return Results.Json(store.Save(resource, updated, id), Json);
                case "UpdateBody":
                    var sent = await BodyAsync(context) as JsonObject ?? new JsonObject();
                    Unsent(route, sent, context);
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

                    // "then=former" answers the records that still hold the values the record had (the list it left).
                    var former = route.Values.Select(v => new KeyValuePair<string, string>(v.Key, DocumentStore.Find(current, v.Key)?.ToString() ?? "false")).ToList();
                    var body = await BodyAsync(context);
                    if (body is JsonObject changes)
                    {
                        // "only=" names the body's properties that the route takes (or the model whose settable ones they are); the others are filler.
                        foreach (var change in changes.Where(c => Takes(route, c.Key)))
                        {
                            DocumentStore.Set(current, change.Key, change.Value?.DeepClone());
                        }
                    }

                    // "{body}" takes the body sent (a text or null) as the value.
                    foreach (var value in route.Values)
                    {
                        DocumentStore.Set(current, value.Key, value.Value == "{body}" ? body?.DeepClone() : Value(DocumentStore.Find(current, value.Key), value.Value, context));
                    }

                    Stamp(route, context, store, current);
                    var saved = store.Save(resource, Tracked(store, route, current, id), id);
                    Ruled(route, store, saved, body);
                    // "tree=property": the records under the record (each naming its parent in that property) take the same values.
                    if (route.Arg("tree") is string treeKey)
                    {
                        foreach (var belowId in Subtree(store, resource, id, treeKey).Skip(1))
                        {
                            var below = store.Get(resource, belowId);
                            foreach (var value in route.Values)
                            {
                                DocumentStore.Set(below, value.Key, DocumentStore.Find(saved, value.Key)?.DeepClone());
                            }

                            store.Save(resource, below, belowId);
                        }
                    }

                    // "then=read": the record as the resource's read by id answers it (an audit deleted or restored, with what that read derives).
                    if (route.Arg("then") == "read")
                    {
                        return await HandleAsync(context, store, RouteTable.All().First(r => r.Verb == "GET" && r.Template == $"{resource}/{{id:guid}}"));
                    }

                    return route.Arg("then") == "list" ? Results.Json(store.All(resource), Json)
                        : route.Arg("then") == "former" ? Results.Json(Where(store.All(resource), former), Json) : Results.Json(saved, Json);
                case "SaveBy":
                    var replacement = await BodyAsync(context) as JsonObject ?? new JsonObject();
                    // "by=Property": the record is the one that also holds the body's value of that property (a case's classification of
                    // a category), and it takes the values the body carries, keeping the others.
                    if (route.Arg("by") is string by)
                    {
                        keys.Add(new(by, DocumentStore.Find(replacement, by)?.ToString()));
                    }

                    var existing = Select(store, resource, keys, route, context).FirstOrDefault();
                    if (route.Arg("by") is not null && existing is not null)
                    {
                        foreach (var carried in replacement.Where(p => p.Value is not null).ToList())
                        {
                            DocumentStore.Set(existing, carried.Key, carried.Value.DeepClone());
                        }

                        replacement = existing;
                    }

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

                    // "value=json": the value is sent as JSON text (an investigation's fields), and is held as what it reads.
                    var fieldValue = DocumentStore.Find(field, "fieldValue");
                    DocumentStore.Set(record, DocumentStore.Find(field, "fieldName")?.ToString(), route.Arg("value") == "json" && fieldValue is not null ? JsonNode.Parse(fieldValue.ToString()) : fieldValue?.DeepClone());
                    store.Save(resource, record, id);
                    return Results.Ok();
                case "Comment":
                    var comment = await BodyAsync(context) as JsonObject ?? new JsonObject();
                    var reviewId = Guid.TryParse(DocumentStore.Find(comment, "reviewId")?.ToString(), out var parsed) ? parsed : Guid.Empty;
                    // An edit names the comment (its review is the one holding it); a new comment names its review.
                    var commentId = DocumentStore.Find(comment, "reviewCommentId")?.ToString();
                    var review = Guid.TryParse(commentId, out var editedId) && editedId != Guid.Empty
                        ? store.All(resource).FirstOrDefault(r => (DocumentStore.Find(r, "comments") as JsonArray)?.OfType<JsonObject>().Any(c => DocumentStore.Find(c, "reviewCommentId")?.ToString() == commentId) == true)
                        : store.Get(resource, reviewId);
                    if (review is null)
                    {
                        return Results.NotFound();
                    }

                    var now = DateTimeOffset.UtcNow.ToString("o");
                    var comments = DocumentStore.Find(review, "comments") as JsonArray ?? new JsonArray();
                    if (comments.OfType<JsonObject>().FirstOrDefault(c => DocumentStore.Find(c, "reviewCommentId")?.ToString() == commentId) is JsonObject edited)
                    {
                        DocumentStore.Set(edited, "comment", DocumentStore.Find(comment, "comment")?.DeepClone());
                        DocumentStore.Set(edited, "updatedAt", now);
                    }
                    else
                    {
                        // The commenter is the signed-in user; the newest comment comes first (the history ends with the request).
                        var commenter = CurrentUser(context, store);
                        DocumentStore.Set(comment, "reviewCommentId", Guid.NewGuid().ToString());
                        DocumentStore.Set(comment, "createdAt", now);
                        DocumentStore.Set(comment, "updatedAt", now);
                        DocumentStore.Set(comment, "userId", (commenter is null ? Guid.Empty : DocumentStore.IdOf("user", commenter)).ToString());
                        DocumentStore.Set(comment, "user", commenter);
                        comments.Insert(0, comment);
                    }

                    DocumentStore.Set(review, "comments", comments.DeepClone());
                    return Results.Json(store.Save(resource, Answered(store, resource, review), DocumentStore.IdOf(resource, review)), Json);
                case "Review":
                    // A request for review or approval: the server keeps who sent it and when, and the users it
                    // went to (from the ids sent); a sent id of a kept request edits that request.
                    var sentReview = await BodyAsync(context) as JsonObject ?? new JsonObject();
                    var requested = store.Get(resource, DocumentStore.IdOf(resource, sentReview) ?? Guid.Empty);
                    if (requested is null)
                    {
                        var sender = CurrentUser(context, store);
                        requested = new JsonObject
                        {
                            ["createdByUserId"] = (sender is null ? Guid.Empty : DocumentStore.IdOf("user", sender)).ToString(),
                            ["createdByUser"] = sender,
                            ["createdAt"] = DateTimeOffset.UtcNow.ToString("o"),
                            ["closed"] = false,
                            ["deleted"] = false,
                            ["comments"] = new JsonArray(),
                        };
                    }
                    else
                    {
                        DocumentStore.Set(requested, "updatedAt", DateTimeOffset.UtcNow.ToString("o"));
                    }

                    foreach (var sentValue in sentReview)
                    {
                        DocumentStore.Set(requested, sentValue.Key, sentValue.Value?.DeepClone());
                    }

                    var reviewUsers = store.GetMany("user", DocumentStore.Find(sentReview, "reviewUserIds"));
                    DocumentStore.Set(requested, "reviewUsers", new JsonArray(reviewUsers.ToArray<JsonNode>()));
                    return Results.Json(store.Save(resource, requested, DocumentStore.IdOf(resource, requested) ?? Guid.NewGuid()), Json);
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
                    // each child with its own children, to any depth. A list sent inside the record stays while no such record exists.
                    var composed = store.Get(resource, id);
                    if (composed is null || !Sees(context, store, resource, composed))
                    {
                        return Results.NotFound();
                    }

                    foreach (var part in route.Arg("with").Split(','))
                    {
                        Compose(store, composed, resource, id, part.Split('>').Select(l => l.Split(':')).ToArray());
                    }

                    return Results.Json(composed, Json);
                case "ComposeAll":
                    // Every record, each composed as "Compose" composes one.
                    var everyRecord = store.All(resource);
                    foreach (var one in everyRecord)
                    {
                        foreach (var part in route.Arg("with").Split(','))
                        {
                            Compose(store, one, resource, DocumentStore.IdOf(resource, one) ?? Guid.Empty, part.Split('>').Select(l => l.Split(':')).ToArray());
                        }
                    }

                    return Results.Json(everyRecord, Json);
                case "Delete":
                    // "with=store": the store's records that belong to the record go with it, each taking what it owns (an event's data tiles).
                    if (route.Arg("with") is string withStore)
                    {
                        foreach (var child in Children(store, withStore, resource, id))
                        {
                            Deleted(store, withStore, DocumentStore.IdOf(withStore, child).Value);
                        }
                    }

                    return Deleted(store, resource, id) ? Results.Json(id, Json) : Results.NotFound();
                case "DeleteUnused":
                    if (InUse(store, route, resource, id))
                    {
                        return Results.Conflict($"The {resource} is still in use.");
                    }

                    if (!store.Remove(resource, id))
                    {
                        return Results.NotFound();
                    }

                    return route.Arg("then") == "list" ? Results.Json(Where(store.All(resource), Fixed(route, context)), Json) : Results.Json(id, Json);
                case "Remove":
                    var removed = store.Get(resource, id);
                    foreach (var belowId in removed is not null && route.Arg("tree") is string removedKey ? Subtree(store, resource, id, removedKey).Skip(1) : Enumerable.Empty<Guid>())
                    {
                        store.Remove(resource, belowId);
                    }

                    return removed is not null && store.Remove(resource, id) ? Results.Json(removed, Json) : Results.NotFound();
                case "DeleteBy":
                    foreach (var match in Select(store, resource, keys, route, context))
                    {
                        store.Remove(resource, DocumentStore.IdOf(resource, match).Value);
                    }

                    return Results.Ok();
                case "RemoveMatch":
                    var pattern = Renamed(route, await BodyAsync(context) as JsonObject ?? new JsonObject());
                    var matched = Matching(store.All(resource), pattern);
                    foreach (var match in matched)
                    {
                        store.Remove(resource, DocumentStore.IdOf(resource, match).Value);
                    }

                    return Results.Json(matched.Count > 0, Json);
                case "RemoveMany":
                    var ids = (await BodyAsync(context) as JsonArray ?? new JsonArray()).Select(n => Guid.Parse(n.ToString())).ToList();
                    return Results.Json($"{ids.Count(i => store.Remove(resource, i))} removed", Json);
                case "Permitted":
                    // The users holding, through the records of "from=" (roles) that their "key=" ids name, every right the
                    // body's Permissions asks of each module, and at its LocationId (one of their "at=" ids) when one is given.
                    var asked = await BodyAsync(context) as JsonObject ?? new JsonObject();
                    var rights = DocumentStore.Find(asked, "permissions") as JsonObject ?? new JsonObject();
                    var at = DocumentStore.Find(asked, "locationId")?.ToString();
                    return Results.Json(store.All(resource).Where(user =>
                    {
                        var roles = store.GetMany(route.Arg("from"), DocumentStore.Find(user, route.Arg("key")));
                        return rights.All(right => (roles.Aggregate(0L, (held, role) => held | Flags(DocumentStore.Find(role, right.Key))) & Flags(right.Value)) == Flags(right.Value))
                            && (at is null || DocumentStore.Holds(DocumentStore.Find(user, route.Arg("at")), at));
                    }).ToList(), Json);
                case "Totals":
                    // The records matching the body but for its "as=sent:held" date, up to which they count: their "sum=held:sent"
                    // added up per month of that date (a location's hours worked per month, up to the month asked).
                    var totalled = Renamed(route, await BodyAsync(context) as JsonObject ?? new JsonObject());
                    var (month, dated) = (route.Arg("as").Split(':')[0], route.Arg("as").Split(':')[1]);
                    var upTo = Month(totalled[dated]);
                    totalled.Remove(dated);
                    var (summed, total) = (route.Arg("sum").Split(':')[0], route.Arg("sum").Split(':')[1]);
                    return Results.Json(Matching(store.All(resource), totalled).GroupBy(d => Month(DocumentStore.Find(d, dated))).Where(g => g.Key <= upTo).OrderBy(g => g.Key)
                        .Select(g => new JsonObject { [month] = g.Key, [total] = g.Sum(d => (int?)DocumentStore.Find(d, summed) ?? 0) }).ToList(), Json);
                case "Complete":
                    // The "value=" of the records of the body's "as=sent:held" date that, between them, hold one for each record of the
                    // "of=" store flagged "flag=" (the locations with the month's hours worked of each reported affected party).
                    var completed = Renamed(route, await BodyAsync(context) as JsonObject ?? new JsonObject());
                    var monthHeld = route.Arg("as").Split(':')[1];
                    var wanted = store.All(route.Arg("of")).Where(d => DocumentStore.Find(d, route.Arg("flag"))?.ToString() == "true").Select(d => DocumentStore.IdOf(route.Arg("of"), d).ToString()).ToList();
                    return Results.Json(store.All(resource).Where(d => Month(DocumentStore.Find(d, monthHeld)) == Month(completed[monthHeld])).GroupBy(d => DocumentStore.Find(d, route.Arg("value"))?.ToString())
                        .Where(g => wanted.All(w => g.Any(d => DocumentStore.Find(d, DocumentStore.IdName(route.Arg("of")))?.ToString() == w))).Select(g => g.Key).ToList(), Json);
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

                    var replaced = items.Select(item =>
                    {
                        var child = new JsonObject();
                        foreach (var key in keys)
                        {
                            DocumentStore.Set(child, key.Key, key.Value);
                        }

                        DocumentStore.Set(child, route.Arg("item"), item?.DeepClone());
                        return store.Save(resource, child, Guid.NewGuid());
                    }).ToList();
                    // "then=sent" answers the items sent (an audit's criteria ids), not the records made of them.
                    return route.Arg("then") == "sent" ? Results.Json(items, Json) : Results.Json(replaced, Json);
                case "ReplaceDocs":
                    var documents = await BodyAsync(context) as JsonArray ?? new JsonArray();
                    foreach (var old in Select(store, resource, keys, route, context))
                    {
                        store.Remove(resource, DocumentStore.IdOf(resource, old).Value);
                    }

                    var stored = documents.OfType<JsonObject>().Select(d => store.Save(resource, d, Guid.NewGuid())).ToList();
                    return Results.Json(stored.FirstOrDefault(), Json);
                case "Bulk":
                    var batch = (await BodyAsync(context) as JsonArray ?? new JsonArray()).OfType<JsonObject>().Select(d => store.Save(resource, d, DocumentStore.IdOf(resource, d) ?? Guid.NewGuid())).ToList();
                    // "then=ok" answers no records (the client reads none back).
                    return route.Arg("then") == "ok" ? Results.Ok() : Results.Json(batch, Json);
                case "Reorder":
                    var moved = store.Get(resource, id);
                    if (moved is null)
                    {
                        return Results.NotFound();
                    }

                    // The moved record takes the new place and the others close up around it, numbered anew from 1.
                    var ordered = store.All(resource).Where(d => DocumentStore.IdOf(resource, d) != id).OrderBy(d => (int?)DocumentStore.Find(d, "order") ?? 0).ToList();
                    ordered.Insert(Math.Clamp(int.Parse(context.Request.RouteValues["order"].ToString(), CultureInfo.InvariantCulture), 0, ordered.Count), moved);
                    for (var place = 0; place < ordered.Count; place++)
                    {
                        DocumentStore.Set(ordered[place], "order", place + 1);
                        store.Save(resource, ordered[place], DocumentStore.IdOf(resource, ordered[place]));
                    }

                    return Results.Json(Filled(store, route, resource, ordered), Json);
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
                    var clone = store.Save(resource, Stamp(route, context, store, source), Guid.NewGuid());
                    // "copy=" as for Create: the records that belong to the source are copied to belong to the clone.
                    if (route.Arg("copy")?.Split('>') is [_, .. var cloned])
                    {
                        Copy(store, resource, sourceId, resource, DocumentStore.IdOf(resource, clone).Value, cloned);
                    }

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
                case "Daily":
                    // The records counted per day of their "by=" date, within the From and To the body gives (either may be missing).
                    var range = await BodyAsync(context) as JsonObject ?? new JsonObject();
                    var from = DateTime.TryParse(DocumentStore.Find(range, "from")?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out var fromDate) ? fromDate.Date : DateTime.MinValue;
                    var to = DateTime.TryParse(DocumentStore.Find(range, "to")?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out var toDate) ? toDate.Date : DateTime.MaxValue.Date;
                    var days = store.All(resource)
                        .Select(d => DateTime.TryParse(Path(d, route.Arg("by"))?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out var at) ? at.Date : (DateTime?)null)
                        .Where(day => day >= from && day <= to).GroupBy(day => day.Value).OrderBy(g => g.Key);
                    return Results.Json(days.Select(g => new JsonObject
                    {
                        ["category"] = g.Key.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture),
                        ["date"] = g.Key,
                        ["count"] = g.Count(),
                    }).ToList(), Json);
                case "Tally":
                    // The records the user may see counted per value of their "by=" property, as { key, value } (the investigations per
                    // status); the counts are no records, so nothing is derived in them.
                    return Results.Json(Where(Select(store, resource, keys, route, context), Fixed(route, context)).GroupBy(d => Path(d, route.Arg("by"))?.ToString())
                        .Select(g => new { Key = g.Key, Value = g.Count() }).ToList(), Json);
                case "Page":
                    var paging = await context.Request.ReadFromJsonAsync<PagedRequestModel>(Json) ?? new PagedRequestModel();
                    var rows = Filter(Where(Filled(store, route, resource, Select(store, resource, keys, route, context)), Fixed(route, context)), paging.Filters);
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
                    var values = Filter(Where(Filled(store, route, resource, Select(store, resource, keys, route, context)), Fixed(route, context)), fieldRequest.Filters)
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

                        Stamp(route, context, store, document);
                        Derive(route, store, document);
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
                    // A rule of the server that the kinds above don't express stands in a file of its own (Handlers.<Area>.cs), as the
                    // method named after its kind with "Async", taking what this method takes.
                    var rule = typeof(Handlers).GetMethod(route.Kind + "Async", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                        ?? throw new InvalidOperationException($"No handler for {route.Kind}.");
                    return await (Task<IResult>)rule.Invoke(null, new object[] { context, store, route, id });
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

        /// <summary>
        /// The signed-in user: the stored user whose id the bearer token's unique_name claim holds.
        /// </summary>
        private static JsonObject CurrentUser(HttpContext context, DocumentStore store)
        {
            var bearer = context.Request.Headers.Authorization.ToString();
            var handler = new Microsoft.IdentityModel.JsonWebTokens.JsonWebTokenHandler();
            if (!bearer.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) || !handler.CanReadToken(bearer[7..].Trim()))
            {
                return null;
            }

            return handler.ReadJsonWebToken(bearer[7..].Trim()).TryGetPayloadValue<string>("unique_name", out var userId) && Guid.TryParse(userId, out var id)
                ? store.Get("user", id) : null;
        }

        /// <summary>
        /// A user's name as the server writes it: first name and last name.
        /// </summary>
        private static string FullName(JsonObject user) => $"{DocumentStore.Find(user, "firstname")} {DocumentStore.Find(user, "lastname")}";

        private static IResult Found(JsonObject document) => document is null ? Results.NotFound() : Results.Json(document, Json);

        /// <summary>
        /// The route and query values that select records: those named like a parent key ("...Id",
        /// other than the record's own "id") and the other route values, by the property "match=" names
        /// (only the route value of that name where the route has one).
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
                else if (route.Arg("match") is string match && context.Request.RouteValues.ContainsKey(value.Key)
                    && (!context.Request.RouteValues.ContainsKey(match) || string.Equals(value.Key, match, StringComparison.OrdinalIgnoreCase)))
                {
                    keys.Add(new KeyValuePair<string, string>(match, value.Value));
                }
            }

            return keys;
        }

        /// <summary>
        /// The records of a resource whose "<parent>Id" is the parent's id, in their "order".
        /// </summary>
        private static List<JsonObject> Children(DocumentStore store, string resource, string parent, Guid parentId, string key = null) =>
            store.All(resource).Where(d => DocumentStore.Find(d, key ?? DocumentStore.IdName(parent))?.ToString() == parentId.ToString())
                .OrderBy(d => (int?)DocumentStore.Find(d, "order") ?? 0).ToList();

        /// <summary>
        /// Puts into the owner the records of the first level that belong to it, each filled with the next levels.
        /// </summary>
        private static void Compose(DocumentStore store, JsonObject owner, string resource, Guid id, string[][] levels)
        {
            // "@store:property": the one record whose id the owner holds in "<store>Id" (a root cause's root map), put
            // into that property ("@store:property:field" that record's field, an impact's category name) as its store's answers
            // derive it (a member's user with its group); the next levels go on filling the owner. One sent stays while no such
            // record exists.
            if (levels[0][0].StartsWith('@'))
            {
                var named = levels[0][0][1..];
                if (Guid.TryParse(DocumentStore.Find(owner, DocumentStore.IdName(named))?.ToString(), out var namedId) && store.Get(named, namedId) is JsonObject one)
                {
                    Derived.GetValueOrDefault(named)?.Invoke(one, null, store);
                    DocumentStore.Set(owner, levels[0][1], levels[0].Length > 2 ? DocumentStore.Find(one, levels[0][2])?.DeepClone() : one);
                }

                if (levels.Length > 1)
                {
                    Compose(store, owner, resource, id, levels[1..]);
                }

                return;
            }

            // "+store:property": the records that belong to the owner, put into that property; the next levels go on filling
            // the owner (an event's notes beside its data tiles).
            var beside = levels[0][0].StartsWith('+');
            var childStore = levels[0][0].TrimStart('+');
            var children = Children(store, childStore, resource, id, levels[0].ElementAtOrDefault(2));
            foreach (var child in levels.Length > 1 && !beside ? children : new List<JsonObject>())
            {
                Compose(store, child, childStore, DocumentStore.IdOf(childStore, child) ?? Guid.Empty, levels[1..]);
            }

            // "store:property:key:wrap": children that hold the owner's id in "key" (a review's entityId), each
            // put into the list as { its id, key, wrap: the child } (an entity's reviews).
            if (levels[0].Length > 3)
            {
                children = children.Select(c => new JsonObject { [DocumentStore.IdName(childStore)] = DocumentStore.IdOf(childStore, c)?.ToString(), [levels[0][2]] = id.ToString(), [levels[0][3]] = c }).ToList();
            }

            // The list is the store's: a copy that a save sent back is not kept (a tile deleted since would come back).
            DocumentStore.Set(owner, levels[0][1], new JsonArray(children.ToArray<JsonNode>()));

            if (beside && levels.Length > 1)
            {
                Compose(store, owner, resource, id, levels[1..]);
            }
        }

        /// <summary>
        /// Copies the records of the first level's "from" store that belong to the owner as records of its "to" store
        /// belonging to the copy's owner, each with the fields that the two stores' models share, and their own records
        /// by the next levels.
        /// </summary>
        private static void Copy(DocumentStore store, string from, Guid fromId, string to, Guid toId, string[] levels)
        {
            if (levels.Length == 0 || levels[0].Split(':') is not [var source, var target])
            {
                return;
            }

            var shared = Fields(source).Intersect(Fields(target), StringComparer.OrdinalIgnoreCase).ToList();
            foreach (var record in Children(store, source, from, fromId))
            {
                var copy = new JsonObject();
                foreach (var field in record.Where(p => shared.Contains(p.Key, StringComparer.OrdinalIgnoreCase)))
                {
                    copy[field.Key] = field.Value?.DeepClone();
                }

                DocumentStore.Set(copy, DocumentStore.IdName(to), toId.ToString());
                var copied = store.Save(target, copy, Guid.NewGuid());
                Copy(store, source, DocumentStore.IdOf(source, record).Value, target, DocumentStore.IdOf(target, copied).Value, levels[1..]);
            }
        }

        /// <summary>
        /// The properties of the model library's model of a store ("auditsection" -> AuditSectionModel).
        /// </summary>
        private static IEnumerable<string> Fields(string resource) => typeof(TokenModel).Assembly.GetTypes()
            .Where(t => string.Equals(t.Name, resource + "Model", StringComparison.OrdinalIgnoreCase)).SelectMany(t => t.GetProperties()).Select(p => p.Name);

        /// <summary>
        /// The records as a read answers them: each with the records of "with=" as Compose puts them in, "names=Ids:store:field:Property"
        /// the named records' field for the ids held (a question set's category names), "count=List:Property" the entries of
        /// the list, in their "sort=" order.
        /// </summary>
        private static List<JsonObject> Filled(DocumentStore store, Route route, string resource, List<JsonObject> records)
        {
            foreach (var part in route.Arg("with")?.Split(',') ?? Array.Empty<string>())
            {
                records.ForEach(d => Compose(store, d, resource, DocumentStore.IdOf(resource, d) ?? Guid.Empty, part.Split('>').Select(l => l.Split(':')).ToArray()));
            }

            if (route.Arg("names")?.Split(':') is [var ids, var named, var field, var into])
            {
                records.ForEach(d => DocumentStore.Set(d, into, new JsonArray(store.GetMany(named, DocumentStore.Find(d, ids)).Select(r => DocumentStore.Find(r, field)?.DeepClone()).ToArray())));
            }

            // "row=Model": each record also holds what that model of the model library works out from it and the record lacks (a
            // dashboard row's status, type and format texts, its location's and lead's names; a case's descriptions of its codes), so
            // reads filter and sort on them.
            if (typeof(TokenModel).Assembly.GetTypes().FirstOrDefault(t => t.Name == route.Arg("row")) is Type row)
            {
                records.ForEach(d =>
                {
                    foreach (var shown in JsonSerializer.SerializeToNode(d.Deserialize(row, Json), row, Json).AsObject().Where(p => DocumentStore.Find(d, p.Key) is null).ToList())
                    {
                        DocumentStore.Set(d, shown.Key, shown.Value?.DeepClone());
                    }
                });
            }

            if (route.Arg("count")?.Split(':') is [var list, var counted])
            {
                records.ForEach(d => DocumentStore.Set(d, counted, (DocumentStore.Find(d, list) as JsonArray)?.Count ?? 0));
            }

            // A record an upload made (its id its file's) of a picture is read with its "image", a data: address of the file's bytes
            // that the attachment lists and galleries draw; it is drawn anew from the file at each read.
            foreach (var record in records)
            {
                if (store.GetFile(DocumentStore.IdOf(resource, record) ?? Guid.Empty) is { } file && file.ContentType.StartsWith("image/", StringComparison.OrdinalIgnoreCase))
                {
                    DocumentStore.Set(record, "image", $"data:{file.ContentType};base64,{Convert.ToBase64String(file.Bytes)}");
                }
            }

            return route.Arg("sort") is string sort ? records.OrderBy(d => (int?)DocumentStore.Find(d, sort) ?? 0).ToList() : records;
        }

        /// <summary>
        /// The records of each "store:property" of "with=" ("@store" its one record) as they stand now, and when.
        /// </summary>
        private static JsonObject Snapshot(DocumentStore store, Route route)
        {
            var snapshot = new JsonObject { ["created"] = DateTimeOffset.UtcNow };
            foreach (var part in route.Arg("with").Split(',').Select(p => p.Split(':')))
            {
                snapshot[part[1]] = part[0].StartsWith('@') ? store.All(part[0][1..]).FirstOrDefault()
                    : new JsonArray(store.All(part[0]).OrderBy(d => (int?)DocumentStore.Find(d, "order") ?? 0).ToArray<JsonNode>());
            }

            return snapshot;
        }

        /// <summary>
        /// A record as the server makes or changes it: "stamp=" names the properties it sets to the time of the request, and
        /// "author=Field:Field..." those of the signed-in user's id (a property ending in "Id") and name.
        /// </summary>
        private static JsonObject Stamp(Route route, HttpContext context, DocumentStore store, JsonObject record)
        {
            foreach (var stamp in route.Arg("stamp")?.Split(',') ?? Array.Empty<string>())
            {
                DocumentStore.Set(record, stamp, DateTime.UtcNow);
            }

            var author = CurrentUser(context, store);
            foreach (var field in author is null ? Array.Empty<string>() : route.Arg("author")?.Split(':') ?? Array.Empty<string>())
            {
                DocumentStore.Set(record, field, field.EndsWith("Id", StringComparison.OrdinalIgnoreCase)
                    ? DocumentStore.IdOf("user", author)?.ToString() : FullName(author));
            }

            return record;
        }

        /// <summary>
        /// "derive=property:store>store": the property as held by the record reached through the stores' ids, each held by the record
        /// before it (an action's auditId from its finding's question's section).
        /// </summary>
        private static void Derive(Route route, DocumentStore store, JsonObject record)
        {
            if (route.Arg("derive")?.Split(':') is [var derived, var chain])
            {
                var link = record;
                foreach (var step in chain.Split('>'))
                {
                    link = link is not null && Guid.TryParse(DocumentStore.Find(link, DocumentStore.IdName(step))?.ToString(), out var linkId) ? store.Get(step, linkId) : null;
                }

                if (link is not null && DocumentStore.Find(link, derived) is JsonNode held)
                {
                    DocumentStore.Set(record, derived, held.DeepClone());
                }
            }
        }

        /// <summary>
        /// "Property=value" pairs of the line are what a record saved whole starts with where the client sent none.
        /// </summary>
        private static void Unsent(Route route, JsonObject record, HttpContext context)
        {
            foreach (var value in route.Values.Where(v => DocumentStore.Find(record, v.Key) is null))
            {
                DocumentStore.Set(record, value.Key, Value(null, value.Value, context));
            }
        }

        /// <summary>
        /// "rule=Name": a rule of the server that the options don't express, run on the record saved with the body sent: the method
        /// of that name in a file of its own (Handlers.&lt;Area&gt;.cs), as for a kind.
        /// </summary>
        private static void Ruled(Route route, DocumentStore store, JsonObject record, JsonNode body)
        {
            if (route.Arg("rule") is string rule)
            {
                typeof(Handlers).GetMethod(rule, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { store, record, body });
            }
        }

        /// <summary>
        /// Removes the record; one of a store whose routes name "owns=" takes the record it owns with it (a SID tile its comet factor).
        /// </summary>
        private static bool Deleted(DocumentStore store, string resource, Guid id)
        {
            if (OwnsOf(resource) is string owns && store.Get(resource, id) is JsonObject deleted)
            {
                DocumentStore.Set(deleted, owns.Split(':')[0], false);
                Owned(store, owns, resource, deleted, id);
            }

            return store.Remove(resource, id);
        }

        /// <summary>
        /// The "owns=" option that a route of the store names, or null.
        /// </summary>
        private static string OwnsOf(string resource) => RouteTable.All().Select(r => r.Store == resource ? r.Arg("owns") : null).FirstOrDefault(o => o is not null);

        /// <summary>
        /// "owns=Flag:store:Group:Field,...": while the record's Flag is true it owns one record of the store, which names the record
        /// and holds its Group and Fields, numbered next among the store's records of that Group, the record naming it in turn; when
        /// the flag is cleared, or the record deleted, that record goes (a SID tile marked a comet factor is its investigation's next comet factor).
        /// </summary>
        private static JsonObject Owned(DocumentStore store, string owns, string resource, JsonObject record, Guid id)
        {
            var (flag, ownedStore, group, fields) = (owns.Split(':')[0], owns.Split(':')[1], owns.Split(':')[2], owns.Split(':').ElementAtOrDefault(3)?.Split(',') ?? Array.Empty<string>());
            var ownedKey = DocumentStore.IdName(ownedStore);
            var ownedRecord = Guid.TryParse(DocumentStore.Find(record, ownedKey)?.ToString(), out var ownedId) ? store.Get(ownedStore, ownedId) : null;
            if (DocumentStore.Find(record, flag)?.ToString() != "true")
            {
                if (ownedRecord is not null)
                {
                    store.Remove(ownedStore, ownedId);
                }

                DocumentStore.Set(record, ownedKey, null);
                return record;
            }

            if (ownedRecord is null)
            {
                var groupValue = DocumentStore.Find(record, group)?.ToString();
                ownedRecord = new JsonObject { ["created"] = DateTime.UtcNow, ["number"] = store.All(ownedStore).Where(d => DocumentStore.Find(d, group)?.ToString() == groupValue)
                    .Select(d => (int?)DocumentStore.Find(d, "number") ?? 0).DefaultIfEmpty(0).Max() + 1 };
                ownedId = Guid.NewGuid();
            }

            foreach (var field in fields.Prepend(group))
            {
                DocumentStore.Set(ownedRecord, field, DocumentStore.Find(record, field)?.DeepClone());
            }

            DocumentStore.Set(ownedRecord, DocumentStore.IdName(resource), id.ToString());
            store.Save(ownedStore, ownedRecord, ownedId);
            DocumentStore.Set(record, ownedKey, ownedId.ToString());
            return record;
        }

        /// <summary>
        /// The body sent with its "as=sent:held" property named as the records hold it (the month of hours worked sent, their date held).
        /// </summary>
        private static JsonObject Renamed(Route route, JsonObject body)
        {
            if (route.Arg("as")?.Split(':') is [var sent, var held] && body.FirstOrDefault(p => string.Equals(p.Key, sent, StringComparison.OrdinalIgnoreCase)) is { Key: not null } named)
            {
                body.Remove(named.Key);
                body[held] = named.Value;
            }

            return body;
        }

        /// <summary>
        /// The first day of the month of a date held as text.
        /// </summary>
        private static DateTime Month(JsonNode date) =>
            DateTime.TryParse(date?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out var day) ? new DateTime(day.Year, day.Month, 1) : DateTime.MinValue;

        /// <summary>
        /// "join=Property:List": the list sent is kept joined by commas in the property too (a hazard's incident type codes in its Type).
        /// "held=Ids:store:Records[:Names=Field],...": the records of the store whose ids the list sent holds are put in Records, and
        /// their Field joined by ", " in Names (a user's roles and role names from the RoleIds sent, its locations from the LocationIds).
        /// </summary>
        private static JsonObject Joined(DocumentStore store, Route route, JsonObject record)
        {
            if (route.Arg("join")?.Split(':') is [var joined, var list] && DocumentStore.Find(record, list) is JsonArray items)
            {
                DocumentStore.Set(record, joined, string.Join(",", items.Select(i => i?.ToString())));
            }

            foreach (var held in route.Arg("held")?.Split(',') ?? Array.Empty<string>())
            {
                var parts = held.Split(':');
                var records = store.GetMany(parts[1], DocumentStore.Find(record, parts[0]));
                DocumentStore.Set(record, parts[2], new JsonArray(records.Select(r => (JsonNode)r).ToArray()));
                if (parts.Length > 3 && parts[3].Split('=') is [var names, var field])
                {
                    DocumentStore.Set(record, names, string.Join(", ", records.Select(r => DocumentStore.Find(r, field)?.ToString())));
                }
            }

            return record;
        }

        /// <summary>
        /// A module's rights as a number (a role's or a request's flags).
        /// </summary>
        private static long Flags(JsonNode node) => long.TryParse(node?.ToString(), out var flags) ? flags : 0;

        /// <summary>
        /// The id followed by the ids of the records under it, each record naming its parent in the given property.
        /// </summary>
        private static List<Guid> Subtree(DocumentStore store, string resource, Guid id, string parentKey)
        {
            var ids = new List<Guid> { id };
            for (var i = 0; i < ids.Count; i++)
            {
                ids.AddRange(store.All(resource).Where(d => DocumentStore.Find(d, parentKey)?.ToString() == ids[i].ToString())
                    .Select(d => DocumentStore.IdOf(resource, d).Value));
            }

            return ids;
        }

        private static List<JsonObject> Select(DocumentStore store, string resource, List<KeyValuePair<string, string>> keys, Route route, HttpContext context)
        {
            if (route.Arg("via") is string via && keys.Count > 0)
            {
                var parts = via.Split(':');
                var owner = Guid.TryParse(keys[0].Value, out var ownerId) ? store.Get(parts[0], ownerId) : null;
                keys = new List<KeyValuePair<string, string>> { new(parts[1], owner is null ? Guid.Empty.ToString() : Path(owner, parts[1])?.ToString()) };
            }

            // A key or grouping that reads a record "with=" puts in ("RootMap.Category": a root cause's root map) reads it put in.
            var records = keys.Any(k => k.Key.Contains('.')) || route.Arg("by")?.Contains('.') == true ? Filled(store, route, resource, store.All(resource)) : store.All(resource);
            // "images=name": the route value of that name (or the value itself, "images=true"), true or false, selects the records of an image's type ("image/png"), or the others.
            if (route.Arg("images") is string images && bool.TryParse(context.Request.RouteValues[images]?.ToString() ?? images, out var imagesOnly))
            {
                records = records.Where(d => (DocumentStore.Find(d, "type")?.ToString() ?? "").StartsWith("image", StringComparison.Ordinal) == imagesOnly).ToList();
            }

            return records.Where(d => keys.All(k => Selects(d, k.Key, k.Value)) && Sees(context, store, resource, d)).ToList();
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

        /// <summary>
        /// Whether a record holds the id: one of the resource that "from=" names, or without it one of any resource.
        /// </summary>
        private static bool InUse(DocumentStore store, Route route, string resource, Guid id) =>
            route.Arg("from") is string user ? store.All(user).Any(d => DocumentStore.Holds(d, id.ToString())) : store.IsReferenced(resource, id);

        private static List<KeyValuePair<string, string>> Fixed(Route route, HttpContext context) =>
            route.Values.Select(v => new KeyValuePair<string, string>(v.Key, v.Value)).ToList();

        /// <summary>
        /// The records whose properties hold the values ("null" none, "!null" any, "!value" any other).
        /// </summary>
        private static List<JsonObject> Where(List<JsonObject> documents, List<KeyValuePair<string, string>> conditions) =>
            documents.Where(d => conditions.All(c => c.Value is "null" or "!null"
                ? DocumentStore.Find(d, c.Key) is null == (c.Value == "null")
                : string.Equals(DocumentStore.Find(d, c.Key)?.ToString() ?? "false", c.Value.TrimStart('!'), StringComparison.OrdinalIgnoreCase) != c.Value.StartsWith('!'))).ToList();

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
                // A field holding any of the values; no values keeps every record.
                FilterOperator.IsIn => filter.Value is JsonElement { ValueKind: JsonValueKind.Array } values
                    ? values.GetArrayLength() == 0 || values.EnumerateArray().Any(v => DocumentStore.Holds(node, v.ToString()))
                    : DocumentStore.Holds(node, expected),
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
        /// The value a Set line gives: "!" flips a flag, "{name}" takes a route value (True or False as a flag), anything else is
        /// read as JSON (true, false, null, numbers) or text.
        /// </summary>
        private static JsonNode Value(JsonNode current, string text, HttpContext context)
        {
            if (text == "!")
            {
                return !(current?.GetValue<bool>() ?? false);
            }

            if (text.StartsWith('{'))
            {
                var routeValue = context.Request.RouteValues[text.Trim('{', '}')]?.ToString();
                return bool.TryParse(routeValue, out var flag) ? flag : routeValue;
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
