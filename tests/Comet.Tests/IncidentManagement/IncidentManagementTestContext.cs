using System.Text.Json;
using System.Text.Json.Nodes;
using AngleSharp.Dom;
using Bunit;
using Comet.Application.IncidentManagement.Dashboard;
using Comet.Application.IncidentManagement.Workflow;
using Comet.Common.Enums;
using Comet.Model.Category;
using Comet.Model.Models.Case;
using Comet.Model.RiskMatrix;
using Comet.Model.RiskMatrixCategory;
using Comet.Model.RiskMatrixImpact;
using Comet.Model.RiskMatrixLikelihood;
using Comet.Model.RiskMatrixScore;
using Comet.Model.RiskMatrixScoreLocation;
using Comet.Model.RiskMatrixSeverity;
using Comet.Tests.Administration;
using Comet.Tests.Infrastructure;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Comet.Tests.IncidentManagement
{
    /// <summary>
    /// The program's services over the API stand-in, with the dialog host for pages rendered as a user
    /// meets them, and the stand-in's records written and read the way the client's JSON carries them.
    /// </summary>
    public abstract class IncidentManagementTestContext : AdminPageTests
    {
        protected static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

        // The risk matrix of the cases' snapshot: likely meets major at the high score, rare meets minor at the low one.
        protected static readonly Guid CategoryId = Guid.NewGuid();
        protected static readonly Guid Minor = Guid.NewGuid();
        protected static readonly Guid Major = Guid.NewGuid();
        protected static readonly Guid Rare = Guid.NewGuid();
        protected static readonly Guid Likely = Guid.NewGuid();
        protected static readonly Guid LowScore = Guid.NewGuid();
        protected static readonly Guid HighScore = Guid.NewGuid();
        protected static readonly Guid MajorImpact = Guid.NewGuid();

        protected IncidentManagementTestContext(ApiServer api) : base(api)
        {
        }

        protected T Service<T>() => this.Services.GetRequiredService<T>();

        /// <summary>
        /// A record only the server would hold (a case's risk matrix snapshot, a stored case).
        /// </summary>
        protected void Seed(string resource, Guid id, object model) =>
            this.Api.Store.Save(resource, (JsonObject)JsonSerializer.SerializeToNode(model, Json), id);

        protected List<JsonObject> Records(string resource) => this.Api.Store.All(resource);

        /// <summary>
        /// The risk matrix a case's snapshot is made of: its category, impact, likelihoods, severities and scores, and the
        /// tiles scored on the stand-in's one matrix.
        /// </summary>
        protected void SeedRiskMatrixSnapshot()
        {
            var location = (Guid likelihood, Guid severity, Guid score) => new RiskMatrixScoreLocationModel
            {
                RiskMatrixLikelihoodId = likelihood, RiskMatrixSeverityId = severity, RiskMatrixScoreId = score
            };
            var riskMatrixId = Guid.Parse(Text(this.Records("riskmatrix").Single(), "riskMatrixId"));
            this.Seed("riskmatrix", riskMatrixId, new RiskMatrixModel
            {
                RiskMatrixId = riskMatrixId,
                RiskMatrixScoreLocations = new List<RiskMatrixScoreLocationModel> { location(Likely, Major, HighScore), location(Rare, Minor, LowScore) }
            });
            this.Seed("riskmatrixcategory", CategoryId, new RiskMatrixCategoryModel { RiskMatrixCategoryId = CategoryId, Name = "People" });
            this.Seed("riskmatriximpact", MajorImpact, new RiskMatrixImpactModel { RiskMatrixImpactId = MajorImpact, RiskMatrixCategoryId = CategoryId, RiskMatrixSeverityId = Major, Impact = "Lost time injury", Order = 1 });
            this.Seed("riskmatrixlikelihood", Rare, new RiskMatrixLikelihoodModel { RiskMatrixLikelihoodId = Rare, Name = "Rare", Order = 1 });
            this.Seed("riskmatrixlikelihood", Likely, new RiskMatrixLikelihoodModel { RiskMatrixLikelihoodId = Likely, Name = "Likely", Order = 2 });
            this.Seed("riskmatrixseverity", Minor, new RiskMatrixSeverityModel { RiskMatrixSeverityId = Minor, Order = 1 });
            this.Seed("riskmatrixseverity", Major, new RiskMatrixSeverityModel { RiskMatrixSeverityId = Major, Order = 2 });
            this.Seed("riskmatrixscore", LowScore, new RiskMatrixScoreModel { RiskMatrixScoreId = LowScore, Name = "Low" });
            this.Seed("riskmatrixscore", HighScore, new RiskMatrixScoreModel { RiskMatrixScoreId = HighScore, Name = "High" });
        }

        /// <summary>A case reported in full (its event category among the categories), waiting for the manager's review.</summary>
        protected Guid SeedCase(Action<CaseModel> change = null)
        {
            var eventCategoryId = Guid.NewGuid();
            this.Seed("category", eventCategoryId, new CategoryModel { CategoryId = eventCategoryId, Name = "Slips and trips", IncidentTypes = new List<string> { "SAF" } });
            var caseModel = new CaseModel
            {
                CaseId = Guid.NewGuid(), Name = "Slip on stairs", CaseType = "OBS", IncidentType = "SAF", LocationId = Guid.NewGuid(),
                AffectedPartyIds = new List<Guid> { Guid.NewGuid() }, CategoryIds = new List<Guid> { eventCategoryId },
                EventDateTime = new DateTime(2024, 3, 5, 9, 0, 0), ActionTaken = "Area closed", WorkActivity = "Walking", Description = "Slipped",
                Status = CaseStatusEnum.Status.ManagerReview, CaseReviews = new()
            };
            change?.Invoke(caseModel);
            this.Seed("case", caseModel.CaseId, caseModel);
            return caseModel.CaseId;
        }

        /// <summary>A case page inside the case layout (its toolbar above it), with the dialog host beside it.</summary>
        protected IRenderedComponent<CaseLayout> RenderCase<TPage>(Guid caseId) where TPage : IComponent
        {
            // The browser measures the stepper's steps; a width of 0 would have it measure again after every render.
            this.JSInterop.Setup<double>("getContainerChildrenTotalWidth", _ => true).SetResult(600);
            var layout = this.RenderPage<CaseLayout>();
            layout.Render(p => p.Add(l => l.Body, b =>
            {
                b.OpenComponent<TPage>(0);
                b.AddAttribute(1, "CaseId", caseId);
                b.CloseComponent();
            }));
            return layout;
        }

        /// <summary>Picks the item of the case toolbar's menu.</summary>
        protected void OpenCaseMenu(IRenderedComponent<CaseLayout> page, string item)
        {
            page.WaitForAssertion(() => page.Find(".e-dropdown-btn").Click(), Wait);
            page.WaitForAssertion(() => page.FindAll("li.e-item").First(li => li.TextContent.Trim() == item).Click(), Wait);
        }

        /// <summary>
        /// Reports a case on the case dashboard's "Create Case" dialog, with the event category and location given (set up
        /// before), its report and event types by their texts, marked legally privileged if asked, and each text field given its
        /// own label's words; its id.
        /// </summary>
        protected async Task<Guid> ReportCaseAsync(IRenderedComponent<CaseDashboard> page, string name, string category, string location,
            string reportType = "Observation", string eventType = "Safety", bool privileged = false)
        {
            ClickInPage(page, "Create Case");
            this.WaitForDialogText("Work activity being undertaken*");
            CaseField("Name*").QuerySelector("input").Change(name);
            foreach (var (field, item) in new[] { ("Report Type*", reportType), ("Event Type*", eventType), ("Event Categories*", category), ("Location*", location), ("Affected Parties*", "Employee") })
            {
                this.Dialogs.WaitForAssertion(() => Assert.DoesNotContain("e-disabled", CaseField(field).QuerySelector(".e-input-group").ClassName), Wait);
                CaseField(field).QuerySelector("div.e-input").Click();
                this.Dialogs.WaitForAssertion(() => CaseField(field).QuerySelectorAll("li.e-list-item").First(li => li.TextContent.Trim() == item).Click(), Wait);
                if (CaseField(field).QuerySelector(".e-multiselect") is { } multiSelect)
                {
                    multiSelect.FocusOut();
                }
            }

            if (privileged)
            {
                this.Dialogs.WaitForAssertion(() => CaseField("Legally Privileged?").QuerySelector("input").Change(true), Wait);
            }

            foreach (var field in new[] { "Description of event*", "Work activity being undertaken*", "Immediate action taken*" })
            {
                CaseField(field).QuerySelector("textarea").Change(field.TrimEnd('*'));
            }

            this.ClickInDialog("Save");
            this.WaitForDialogsClosed();
            await this.WaitForStoreAsync("case", c => c.Any(r => Text(r, "name") == name));
            return Guid.Parse(Text(this.Records("case").Single(c => Text(c, "name") == name), "caseId"));

            IElement CaseField(string label) => this.Dialogs.FindAll(".e-dialog form .row > div").First(p => p.QuerySelector("label:not(.e-checkbox-wrapper)")?.TextContent.Trim() == label);
        }

        /// <summary>Waits until the stand-in's records of the resource meet the condition.</summary>
        protected async Task WaitForStoreAsync(string resource, Func<List<JsonObject>, bool> condition)
        {
            var until = DateTime.UtcNow + Wait;
            while (!condition(this.Records(resource)))
            {
                Assert.True(DateTime.UtcNow < until, $"The API stand-in's {resource} never met the condition.");
                await Task.Delay(50);
            }
        }

        protected static string Text(JsonNode node, string path)
        {
            foreach (var name in path.Split('.'))
            {
                node = node is JsonObject o ? o.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).Value : null;
            }

            return node?.ToString();
        }
    }
}
