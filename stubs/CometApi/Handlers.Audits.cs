// Stand-in for the COMET REST API server: its rules for audits and cases that the route table's kinds don't express.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using Comet.Common.Enums;
using Comet.Common.Permissions;
using Comet.Model.Models.DataSet;
using Comet.Model.Models.QuestionSet;
using Comet.Model.QuestionSet;
using Json.Patch;
using static Comet.Common.Enums.RecurrenceEnum;

namespace CometApi
{
    public static partial class Handlers
    {
        /// <summary>
        /// "AuditRead": the audit of the id, or without one the audits of the line's filter, composed by "with=" and carrying what
        /// the server takes from each audit's template and references: the template (its approval and review flags), its name, whether
        /// it allows editing, its reference files, its question and audit scoring sets and the scores of its finding scoring set; the
        /// names of the location, lead auditor and function; the planned end, the planned duration's days after the planned start;
        /// whether it is a parent (of recurring audits), or its parent's task number; whether the reader may delete and restore it
        /// (their roles hold the right to manage audits); and the ids of its criteria, as its criteria selection holds them.
        /// </summary>
        private static Task<IResult> AuditReadAsync(HttpContext context, DocumentStore store, Route route, Guid id)
        {
            var audits = id == Guid.Empty ? Where(store.All(route.Store), Fixed(route, context)) : new[] { store.Get(route.Store, id) }.Where(a => a is not null).ToList();
            audits = Filled(store, route, route.Store, audits);
            var rights = store.GetMany("role", DocumentStore.Find(CurrentUser(context, store) ?? new JsonObject(), "roleIds"))
                .Aggregate(0L, (held, role) => held | Flags(DocumentStore.Find(role, "assuredPermission")));
            foreach (var audit in audits)
            {
                var template = Held(store, "audittemplate", audit);
                DocumentStore.Set(audit, "auditTemplate", template);
                DocumentStore.Set(audit, "auditTemplateName", Field(template, "name"));
                DocumentStore.Set(audit, "auditTemplateCanEdit", Field(template, "canEdit") ?? false);
                DocumentStore.Set(audit, "auditTemplateAuditReferenceFiles", new JsonArray(Children(store, "auditreferencefile", "audittemplate", DocumentStore.IdOf("audittemplate", audit) ?? Guid.Empty).ToArray<JsonNode>()));
                DocumentStore.Set(audit, "auditTemplateQuestionScoringSetId", Field(template, "questionScoringSetId"));
                DocumentStore.Set(audit, "auditTemplateAuditScoringSetId", Field(template, "auditScoringSetId"));
                var findingSet = Guid.TryParse(Field(template, "findingScoringSetId")?.ToString(), out var setId) ? setId : Guid.Empty;
                DocumentStore.Set(audit, "auditTemplateFindingScoringSetScores", new JsonArray(Children(store, "score", "scoringset", findingSet).ToArray<JsonNode>()));
                DocumentStore.Set(audit, "locationName", Field(Held(store, "location", audit), "name"));
                DocumentStore.Set(audit, "auditFunctionName", Field(Held(store, "auditfunction", audit), "name"));
                DocumentStore.Set(audit, "userName", Held(store, "user", audit) is JsonObject lead ? FullName(lead) : null);
                if (DateTime.TryParse(DocumentStore.Find(audit, "plannedStartDate")?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var start))
                {
                    DocumentStore.Set(audit, "plannedEndDate", start.AddDays((int?)DocumentStore.Find(audit, "plannedDuration") ?? 0));
                }

                var auditId = DocumentStore.IdOf(route.Store, audit)?.ToString();
                DocumentStore.Set(audit, "isParent", store.All(route.Store).Any(a => DocumentStore.Find(a, "parentId")?.ToString() == auditId));
                DocumentStore.Set(audit, "parentTaskId", Field(Linked(store, audit, route.Store, "parentId"), "taskId"));
                DocumentStore.Set(audit, "canDeleteRestore", (rights & (long)AssuredPermissions.ManageAudits) != 0);
                DocumentStore.Set(audit, "auditCriteriaIds", new JsonArray(Children(store, "auditcriteriaselection", route.Store, DocumentStore.IdOf(route.Store, audit).Value).Select(c => Field(c, "auditCriteriaId")).ToArray()));
            }

            return Task.FromResult(id == Guid.Empty ? Results.Json(audits, Json) : audits.Count == 1 ? Results.Json(audits[0], Json) : Results.NotFound());
        }

        /// <summary>
        /// "Recurring": the audit made as "Create" makes it; one with a recurrence and its end date is the parent of an audit for each
        /// full period from its start up to that end, each a copy of it planned that many periods on, numbered after it, with its
        /// template's sections and questions.
        /// </summary>
        private static async Task<IResult> RecurringAsync(HttpContext context, DocumentStore store, Route route, Guid id)
        {
            var answer = await HandleAsync(context, store, route with { Kind = "Create" });
            if ((answer as IValueHttpResult)?.Value is not JsonObject parent
                || !Enum.TryParse<Recurrence>(DocumentStore.Find(parent, "recurrence")?.ToString(), out var recurrence) || recurrence == Recurrence.None
                || !DateTime.TryParse(DocumentStore.Find(parent, "plannedStartDate")?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var start)
                || !DateTime.TryParse(DocumentStore.Find(parent, "recurrenceEndDate")?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var end))
            {
                return answer;
            }

            DateTime Period(int n) => recurrence switch
            {
                Recurrence.Daily => start.AddDays(n),
                Recurrence.Weekly => start.AddDays(7 * n),
                Recurrence.Monthly => start.AddMonths(n),
                Recurrence.Quarterly => start.AddMonths(3 * n),
                Recurrence.HalfYearly => start.AddMonths(6 * n),
                _ => start.AddYears(n),
            };

            var copy = route.Arg("copy").Split('>');
            var template = Guid.TryParse(DocumentStore.Find(parent, DocumentStore.IdName(copy[0]))?.ToString(), out var templateId) ? templateId : Guid.Empty;
            for (var n = 0; Period(n + 1).Date <= end.Date; n++)
            {
                var child = (JsonObject)parent.DeepClone();
                DocumentStore.Set(child, "plannedStartDate", Period(n).ToString("o", CultureInfo.InvariantCulture));
                DocumentStore.Set(child, "parentId", DocumentStore.IdOf(route.Store, parent)?.ToString());
                DocumentStore.Set(child, "taskId", (int?)DocumentStore.Find(parent, "taskId") + n + 1);
                var childId = DocumentStore.IdOf(route.Store, store.Save(route.Store, child, Guid.NewGuid())).Value;
                Copy(store, copy[0], template, route.Store, childId, copy[1..]);
            }

            return answer;
        }

        /// <summary>
        /// "FindingDetails": a finding's details as texts: its audit's template name, reference number and lead auditor's name, the names
        /// of its finding type and score, its question's text, audit sample and evidence (the auditors' commentary, as the finding dialog
        /// shows it), and its description (the issue identified).
        /// </summary>
        private static Task<IResult> FindingDetailsAsync(HttpContext context, DocumentStore store, Route route, Guid id)
        {
            var finding = store.Get(route.Store, id);
            if (finding is null)
            {
                return Task.FromResult(Results.NotFound());
            }

            var question = Held(store, "auditsectionquestion", finding) ?? new JsonObject();
            var audit = Held(store, "audit", Held(store, "auditsection", question) ?? new JsonObject()) ?? new JsonObject();
            return Task.FromResult(Results.Json(new JsonObject
            {
                ["auditTemplateName"] = Field(Held(store, "audittemplate", audit), "name"),
                ["auditReferenceNumber"] = Field(audit, "referenceNo"),
                ["leadAuditor"] = Held(store, "user", audit) is JsonObject lead ? FullName(lead) : null,
                ["findingType"] = Field(Linked(store, finding, "auditfindingtype", "findingTypeId"), "name"),
                ["findingScoreName"] = Field(Held(store, "score", finding), "name"),
                ["question"] = Field(question, "question"),
                ["auditSample"] = Field(question, "auditSample"),
                ["auditorsCommentary"] = Field(question, "evidence"),
                ["issueIdentified"] = Field(finding, "description"),
            }, Json));
        }

        /// <summary>
        /// "ChildrenNotStarted": true while no child audit of the audit (one naming it its parent) has started (has a start date); so for a new audit.
        /// </summary>
        private static Task<IResult> ChildrenNotStartedAsync(HttpContext context, DocumentStore store, Route route, Guid id) =>
            Task.FromResult(Results.Json(!store.All(route.Store).Any(a => DocumentStore.Find(a, "parentId")?.ToString() == id.ToString() && DocumentStore.Find(a, "startDate") is not null), Json));

        /// <summary>
        /// "RiskRating": the rating sent (a cell of the risk matrix) is kept, dated, as the case's RiskMatrixScoreLocation, with its score
        /// (and so that score's minimum required action) as the case's snapshot of the matrix holds it, or the matrix while it holds none.
        /// </summary>
        private static async Task<IResult> RiskRatingAsync(HttpContext context, DocumentStore store, Route route, Guid id)
        {
            var rated = store.Get(route.Store, id);
            if (rated is null)
            {
                return Results.NotFound();
            }

            var rating = await BodyAsync(context) as JsonObject ?? new JsonObject();
            var scoreId = DocumentStore.Find(rating, "riskMatrixScoreId")?.ToString();
            var score = (DocumentStore.Find(rated, "riskMatrixScores") as JsonArray)?.OfType<JsonObject>().FirstOrDefault(s => DocumentStore.Find(s, "riskMatrixScoreId")?.ToString() == scoreId)
                ?? (Guid.TryParse(scoreId, out var scoreGuid) ? store.Get("riskmatrixscore", scoreGuid) : null);
            DocumentStore.Set(rating, "riskMatrixScore", score?.DeepClone());
            DocumentStore.Set(rating, "created", DateTime.UtcNow);
            DocumentStore.Set(rated, "riskMatrixScoreLocation", rating);
            return Results.Json(store.Save(route.Store, rated, id), Json);
        }

        /// <summary>
        /// "rule=InvestigatedCase": an investigation made from a case (naming its caseId) is the case's: the case takes its id and
        /// format, and the status Investigation.
        /// </summary>
        private static void InvestigatedCase(DocumentStore store, JsonObject investigation, JsonNode sent)
        {
            if (Held(store, "case", investigation) is JsonObject investigated)
            {
                DocumentStore.Set(investigated, "investigationId", DocumentStore.IdOf("investigation", investigation)?.ToString());
                DocumentStore.Set(investigated, "investigationFormat", Field(investigation, "format"));
                DocumentStore.Set(investigated, "status", (int)CaseStatusEnum.Status.Investigation);
                store.Save("case", investigated, DocumentStore.IdOf("case", investigated));
            }
        }

        /// <summary>
        /// "rule=AdditionalDetails": a new case gets the snapshot of its additional details: the question sets switched on for its report
        /// type and event type (a set naming no report type, or no event type, is for all of them) and the data sets, with their values,
        /// that their questions use, written as the client's models write it (the patches of its answers name its properties so).
        /// </summary>
        private static void AdditionalDetails(DocumentStore store, JsonObject record, JsonNode sent)
        {
            bool For(JsonObject set, string types, string type) => DocumentStore.Find(set, types) is not JsonArray { Count: > 0 } codes || DocumentStore.Holds(codes, TextOf(record, type));
            var questionSets = store.All("questionset").Where(s => TextOf(s, "isActive") == "true" && For(s, "questionSetReportTypes", "caseType") && For(s, "questionSetIncidentTypes", "incidentType"))
                .Select(s => s.Deserialize<QuestionSetModel>(Json)).ToList();
            var dataSets = questionSets.SelectMany(s => s.Questions).OfType<DropdownQuestionModel>().Select(q => store.Get("dataset", q.DataSetId)).Where(d => d is not null).DistinctBy(d => DocumentStore.IdOf("dataset", d)).ToList();
            dataSets.ForEach(d => DeriveDataSet(d, null, store));
            var snapshot = new AdditionalDetailsSnapshotModel { QuestionSets = questionSets, DataSets = dataSets.Select(d => d.Deserialize<DataSetModel>(Json)).ToList() };
            var caseId = DocumentStore.IdOf("case", record).Value;
            store.Save("additionaldetails", new JsonObject { ["caseId"] = caseId.ToString(), ["snapshotJson"] = JsonSerializer.Serialize(snapshot) }, caseId);
        }

        /// <summary>
        /// A data set as the server answers it: its values are the datasetvalue records naming it, in place of any the data set was sent with.
        /// </summary>
        private static void DeriveDataSet(JsonObject dataSet, JsonObject user, DocumentStore store) =>
            DocumentStore.Set(dataSet, "dataSetValues", new JsonArray(Children(store, "datasetvalue", "dataset", DocumentStore.IdOf("dataset", dataSet).Value).ToArray<JsonNode>()));

        /// <summary>
        /// "rule=PatchedAdditionalDetails": the JSON Patch of the case's additional details that an update sends is applied to their snapshot.
        /// </summary>
        private static void PatchedAdditionalDetails(DocumentStore store, JsonObject record, JsonNode sent)
        {
            var caseId = DocumentStore.IdOf("case", record).Value;
            if (sent is JsonObject update && DocumentStore.Find(update, "additionalDetailsPatch") is JsonArray patch && store.Get("additionaldetails", caseId) is JsonObject details
                && patch.Deserialize<JsonPatch>().Apply(JsonNode.Parse(TextOf(details, "snapshotJson"))) is { IsSuccess: true } patched)
            {
                DocumentStore.Set(details, "snapshotJson", patched.Result.ToJsonString());
                store.Save("additionaldetails", details, caseId);
            }
        }

        /// <summary>
        /// The record of the store whose id the record holds in "&lt;store&gt;Id" (an audit's template, location, lead auditor).
        /// </summary>
        private static JsonObject Held(DocumentStore store, string resource, JsonObject record) => Linked(store, record, resource, DocumentStore.IdName(resource));

        private static JsonNode Field(JsonObject record, string name) => record is null ? null : DocumentStore.Find(record, name)?.DeepClone();
    }
}
