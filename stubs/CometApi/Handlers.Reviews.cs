// Stand-in for the COMET REST API server: an approval request closes, with what it belongs to, once each of its users approved it.
using System.Text.Json.Nodes;
using Comet.Common.Enums;

namespace CometApi
{
    public static partial class Handlers
    {
        #region Reviews
        /// <summary>
        /// What a record of each reviewed store holds once closed, as the client closes it (an investigation's status CLS,
        /// an audit's Closed status and end date, a case's Closed status).
        /// </summary>
        private static readonly Dictionary<string, Action<JsonObject>> ClosedAs = new()
        {
            ["investigation"] = e => DocumentStore.Set(e, "status", "CLS"),
            ["audit"] = e =>
            {
                DocumentStore.Set(e, "status", (int)AuditStatusEnum.Status.Closed);
                DocumentStore.Set(e, "endDate", DateTime.UtcNow);
            },
            ["case"] = e => DocumentStore.Set(e, "status", (int)CaseStatusEnum.Status.Closed),
        };

        /// <summary>
        /// The users of an open approval request who have not approved it since it was last sent again (a PEN comment);
        /// comments are held newest first. A review (not an approval) answers none: it stays open when confirmed.
        /// </summary>
        private static List<string> Unapproved(JsonObject review)
        {
            if (DocumentStore.Find(review, "isApproval")?.ToString() != "true" || DocumentStore.Find(review, "closed")?.ToString() == "true")
            {
                return null;
            }

            var answers = (DocumentStore.Find(review, "comments") as JsonArray ?? new JsonArray()).OfType<JsonObject>()
                .TakeWhile(c => DocumentStore.Find(c, "status")?.ToString() != "PEN").ToList();
            return (DocumentStore.Find(review, "reviewUserIds") as JsonArray ?? new JsonArray()).Select(u => u?.ToString())
                .Where(u => !answers.Any(c => DocumentStore.Find(c, "userId")?.ToString() == u && DocumentStore.Find(c, "status")?.ToString() == "APP")).ToList();
        }

        /// <summary>
        /// The request as answered: an approval each of whose users approved it is closed, and so is the record it belongs to
        /// (the entityId of the resource's store, "investigationreview" an investigation's).
        /// </summary>
        private static JsonObject Answered(DocumentStore store, string resource, JsonObject review)
        {
            if (Unapproved(review) is not [] || (DocumentStore.Find(review, "reviewUserIds") as JsonArray)?.Count is not > 0)
            {
                return review;
            }

            DocumentStore.Set(review, "closed", true);
            DocumentStore.Set(review, "completedAt", DateTimeOffset.UtcNow.ToString("o"));
            var entityStore = resource[..^"review".Length];
            if (Guid.TryParse(DocumentStore.Find(review, "entityId")?.ToString(), out var entityId) && store.Get(entityStore, entityId) is JsonObject entity)
            {
                ClosedAs[entityStore](entity);
                store.Save(entityStore, entity, entityId);
            }

            return review;
        }

        /// <summary>
        /// Whether the signed-in user's approval finishes the request: they are the one user of it still to approve.
        /// </summary>
        private static IResult Finished(HttpContext context, DocumentStore store, string resource, Guid id)
        {
            var review = store.Get(resource, id);
            var user = CurrentUser(context, store);
            return review is null ? Results.NotFound()
                : Results.Json(user is not null && Unapproved(review) is [var last] && last == DocumentStore.IdOf("user", user)?.ToString(), Json);
        }
        #endregion
    }
}
