using Bunit;
using Comet.Application.ActionTracker;
using Comet.Application.Assured.AuditActions;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Model.InvestigationAction;
using Comet.Model.InvestigationRootCause;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Tests.Assured;
using Comet.Tests.Investigation;
using Comet.UiServices.Interface;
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
            // Two root causes picked from the root-map library, as the root-cause analysis page picks them.
            var rootCauseIds = new List<Guid>();
            foreach (var code in new[] { "C1", "M3" })
            {
                rootCauseIds.Add((await this.Services.GetRequiredService<IRootCauseUiService>().CreateRootCauseAsync(new InvestigationRootCauseCreateModel
                {
                    InvestigationCometFactorId = cometFactorId, RootMapId = this.LibraryId("rootmap", code),
                })).InvestigationRootCauseId);
            }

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

        /// <summary>Listed with its audit, it opens in its action dialog, which offers the users as its assignee; the one picked is kept.</summary>
        [Fact]
        public async Task FindingAction_IsListedInTheActionTracker_WithItsAudit_AndOpens_AndIsGivenTheAssigneePicked()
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

            Pick(this.Dialogs, "Assignee", "Admin User");
            this.ClickInDialog("Save");
            this.WaitForDialogsClosed();

            var reloaded = this.Render<ActionsDashboard>();
            reloaded.WaitForAssertion(() => Assert.Contains("Admin User", reloaded.FindAll("tr").First(r => r.TextContent.Contains("Replace the davit wire")).TextContent), Wait);
        }
    }
}
