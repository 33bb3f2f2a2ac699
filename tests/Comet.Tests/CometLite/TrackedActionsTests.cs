using Bunit;
using Comet.Application.ActionTracker;
using Comet.Application.Assured.AuditActions;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Application.IncidentManagement.Workflow.Step3;
using Comet.Application.Investigation.RootMapRow;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.InvestigationAction;
using Comet.Model.RootMap;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Tests.Assured;
using Comet.Tests.IncidentManagement;
using Comet.Tests.Investigation;
using Comet.Tests.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Comet.Tests.CometLite
{
    /// <summary>
    /// An action of a root cause keeps its one Action Tracker record: renamed when the action is edited, and shared
    /// with another root cause it is linked to (the review-and-action page's action dialog).
    /// </summary>
    public class RootCauseActionTrackedTests : InvestigationPageTests
    {
        public RootCauseActionTrackedTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task RootCauseAction_Edited_RenamesItsTrackerRecord_AndLinkedToAnotherRootCause_SharesIt()
        {
            await this.SignInAsync();
            var (investigationId, cometFactorId) = await this.CreateInvestigationAsync("Valve left open");
            await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(investigationId);
            foreach (var code in new[] { "C1", "M3" })
            {
                var row = this.Services.GetRequiredService<RootMapRowViewModel>();
                row.Init();
                await row.SetState(cometFactorId, new RootMapModel { RootMapId = Guid.NewGuid(), Code = code });
                await row.OnRootMapChecked(true);
            }

            var rootCauseIds = this.Api.Store.All("investigationrootcause").Select(r => Guid.Parse(Text(r, "investigationRootCauseId"))).ToList();
            var cometFactors = this.Services.GetRequiredService<IInvestigationCometFactorUiService>();
            var actions = this.Services.GetRequiredService<IInvestigationActionRestService>();
            await cometFactors.LoadInvestigationCometFactors(investigationId);
            await cometFactors.AddRootCauseAction(new InvestigationActionUpdateModel { Action = "Tag the valve", InvestigationId = investigationId, InvestigationRootCauseId = rootCauseIds[0] });
            var added = Assert.Single(await actions.GetByInvestigation(investigationId));

            await cometFactors.UpdateRootCauseAction(new InvestigationActionUpdateModel
            {
                InvestigationActionId = added.InvestigationActionId, Action = "Tag and lock the valve", InvestigationId = investigationId, InvestigationRootCauseId = rootCauseIds[0],
            });
            await cometFactors.AddActionToRootCause(rootCauseIds[1], added.ActionEntityId);

            var read = await actions.GetByInvestigation(investigationId);
            Assert.Equal(2, read.Count);
            Assert.All(read, a => Assert.Equal((added.ActionEntityId, "Tag and lock the valve", "OPE"), (a.ActionEntity.ActionEntityId, a.ActionEntity.Name, a.ActionEntity.Status)));
            Assert.Equal(new[] { "Tag and lock the valve" }, (await actions.GetByInvestigationForTracker(investigationId)).Select(a => a.Name));
        }
    }

    /// <summary>
    /// A remedial action added to an audit finding through its dialog is listed in /actiontracker (behind the
    /// ActionTracker flag, so rendered directly) with its name, audit and status, and opens there.
    /// </summary>
    public class FindingActionTrackedTests : AuditPageTests
    {
        public FindingActionTrackedTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task FindingAction_IsListedInTheActionTracker_WithItsAudit_AndOpens()
        {
            await this.SeedAuditAsync("Lifeboat audit", completed: true);
            this.RenderPage<AuditActions>(p => p.Add(c => c.AuditId, this.AuditId));
            _ = this.Dialogs.InvokeAsync(() => this.Services.GetRequiredService<IAssuredModalUiService>().ShowRemedialActionModal(this.FindingId));
            this.DialogInput("Action*").Change("Replace the davit wire");
            this.ClickInDialog("Save");
            this.WaitForDialogsClosed();

            var tracker = this.Render<ActionsDashboard>();

            tracker.WaitForAssertion(() => Assert.Contains("Replace the davit wire", tracker.Find("table").TextContent), Wait);
            var row = tracker.FindAll("tr").First(r => r.TextContent.Contains("Replace the davit wire"));
            Assert.Contains("Lifeboat audit", row.TextContent);
            Assert.Contains("OPE", row.TextContent);
            _ = tracker.InvokeAsync(() => tracker.FindAll("button").First(b => b.TextContent.Trim() == "Replace the davit wire").Click());
            this.Dialogs.WaitForAssertion(() => Assert.Contains(this.Dialogs.FindAll("input"), i => i.GetAttribute("value") == "Replace the davit wire"), Wait);
        }
    }

    /// <summary>
    /// An action added to a case through its toolbar's dialog is listed in /actiontracker with its name, case and
    /// status, and opens there.
    /// </summary>
    public class CaseActionTrackedTests : IncidentManagementTestContext
    {
        public CaseActionTrackedTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task CaseAction_IsListedInTheActionTracker_WithItsCase_AndOpens()
        {
            await this.SignInAsync();
            var caseId = this.SeedCase(c => c.Name = "Forklift near miss");
            var page = this.RenderCase<CaseActions>(caseId);
            page.WaitForAssertion(() => page.FindAll("button").First(b => b.TextContent.Trim() == "Add Actions").Click(), Wait);
            this.DialogInput("Action*").Change("Mark the crossing");
            this.ClickInDialog("Save");
            this.WaitForDialogsClosed();

            var tracker = this.Render<ActionsDashboard>();

            tracker.WaitForAssertion(() => Assert.Contains("Mark the crossing", tracker.Find("table").TextContent), Wait);
            var row = tracker.FindAll("tr").First(r => r.TextContent.Contains("Mark the crossing"));
            Assert.Contains("Forklift near miss", row.TextContent);
            Assert.Contains("OPE", row.TextContent);
            _ = tracker.InvokeAsync(() => tracker.FindAll("button").First(b => b.TextContent.Trim() == "Mark the crossing").Click());
            this.Dialogs.WaitForAssertion(() => Assert.Contains(this.Dialogs.FindAll("input"), i => i.GetAttribute("value") == "Mark the crossing"), Wait);
        }
    }
}
