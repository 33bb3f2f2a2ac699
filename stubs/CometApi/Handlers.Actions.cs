// Stand-in for the COMET REST API server: the Action Tracker's records of the actions of investigations, audits and cases.
using System.Text.Json.Nodes;

namespace CometApi
{
    public static partial class Handlers
    {
        /// <summary>
        /// "action=Field": the record is an action of an investigation, audit or case, whose Action Tracker record (actionentity)
        /// the server keeps and answers as the record's actionEntity. A new action gets one: named after its Field, open, dated,
        /// with what the dialog sent of the action (assignee, due date) and the names of the assignee and of what it belongs to.
        /// An action naming one (one linked to another root cause) keeps it, renamed when its Field changes.
        /// "done=Field": an Action Tracker record whose status becomes CMP (closed) is dated in its Field. An Action Tracker record
        /// saved names its assignee anew (the action dialog sends the name it read with a new assignee).
        /// </summary>
        private static JsonObject Tracked(DocumentStore store, Route route, JsonObject record, Guid id)
        {
            if (route.Arg("done") is string done && TextOf(record, "status") == "CMP" && TextOf(store.Get(route.Store, id) ?? new JsonObject(), "status") != "CMP")
            {
                DocumentStore.Set(record, done, DateTime.UtcNow);
            }

            if (route.Store == "actionentity")
            {
                Assigned(store, record);
            }

            if (route.Arg("action") is not string field)
            {
                return record;
            }

            var entity = Guid.TryParse(TextOf(record, "actionEntityId"), out var entityId) ? store.Get("actionentity", entityId) : null;
            if (entity is null)
            {
                // The action's own fields (as the action dialogs send them) are kept in its Action Tracker record, with the id of
                // what it belongs to.
                entity = new JsonObject();
                var (moved, kept) = (Fields("actionupdate").ToList(), Fields("action").ToList());
                foreach (var sent in record.ToList())
                {
                    if (moved.Contains(sent.Key, StringComparer.OrdinalIgnoreCase))
                    {
                        record.Remove(sent.Key);
                    }

                    if (sent.Value is not null && kept.Contains(sent.Key, StringComparer.OrdinalIgnoreCase))
                    {
                        entity[sent.Key] = sent.Value.DeepClone();
                    }
                }

                DocumentStore.Set(entity, "status", "OPE");
                DocumentStore.Set(entity, "created", DateTime.UtcNow);
                Assigned(store, entity);

                if (Linked(store, entity, "investigation", "investigationId") is JsonObject investigation)
                {
                    DocumentStore.Set(entity, "investigationName", TextOf(investigation, "name"));
                    DocumentStore.Set(entity, "investigationFormat", TextOf(investigation, "format"));
                    DocumentStore.Set(entity, "investigationFromAudit", Guid.TryParse(TextOf(investigation, "auditId"), out var auditId) && auditId != Guid.Empty);
                }

                foreach (var (owner, holder, key, name, ownerField) in new[] { ("audit", entity, "auditId", "auditTitle", "title"), ("case", entity, "caseId", "caseName", "name"),
                    ("auditsectionquestionfinding", record, "auditSectionQuestionFindingId", "auditSectionQuestionFindingName", "name") })
                {
                    if (Linked(store, holder, owner, key) is JsonObject linked)
                    {
                        DocumentStore.Set(entity, name, TextOf(linked, ownerField));
                    }
                }
            }

            DocumentStore.Set(entity, "name", DocumentStore.Find(record, field)?.DeepClone() ?? DocumentStore.Find(entity, "name")?.DeepClone());
            entity = store.Save("actionentity", entity, DocumentStore.IdOf("actionentity", entity) ?? Guid.NewGuid());
            DocumentStore.Set(record, "actionEntityId", DocumentStore.IdOf("actionentity", entity).ToString());
            DocumentStore.Set(record, "actionEntity", entity);
            return record;
        }

        /// <summary>
        /// The Action Tracker record with its assignee's name and e-mail address (none while it has no assignee).
        /// </summary>
        private static void Assigned(DocumentStore store, JsonObject entity)
        {
            var assignee = Linked(store, entity, "user", "assigneeId");
            DocumentStore.Set(entity, "assigneeName", assignee is null ? null : FullName(assignee));
            DocumentStore.Set(entity, "assigneeEmailAddress", assignee is null ? null : TextOf(assignee, "emailAddress"));
        }

        private static string TextOf(JsonObject record, string property) => DocumentStore.Find(record, property)?.ToString();

        /// <summary>
        /// The record of the store whose id the record holds in the property.
        /// </summary>
        private static JsonObject Linked(DocumentStore store, JsonObject record, string resource, string property) =>
            Guid.TryParse(TextOf(record, property), out var linkedId) ? store.Get(resource, linkedId) : null;
    }
}
