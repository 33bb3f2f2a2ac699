using System.Text.Json.Nodes;
using Bunit;
using Comet.Tests.Administration;
using Comet.Tests.Infrastructure;
using Xunit;
using Microsoft.AspNetCore.Components;

namespace Comet.Tests.CometLite
{
    /// <summary>
    /// A COMET Lite page rendered with the dialog host beside it, over an investigation made through
    /// the dashboard's dialog.
    /// </summary>
    public abstract class CometLitePageTests : AdminPageTests
    {
        protected CometLitePageTests(ApiServer api) : base(api)
        {
            // The browser measures the layout's stepper; a width of 0 would have it measure and render again after every render.
            this.JSInterop.Setup<double>("getContainerChildrenTotalWidth", _ => true).SetResult(600);
        }

        /// <summary>
        /// An open COMET Lite investigation made through the dashboard's dialog (led by the signed-in user), with the one event
        /// and comet factor the server gives it.
        /// </summary>
        protected async Task<(Guid InvestigationId, Guid EventId, Guid CometFactorId)> CreateLiteInvestigationAsync(string name)
        {
            var investigationId = await this.CreateInvestigationThroughDialogAsync(name, "C60");
            var investigationEvent = (await this.ListAsync($"investigationevent/byinvestigation/{investigationId}")).Single();
            return (investigationId, Guid.Parse(Text(investigationEvent, "investigationEventId")), Guid.Parse(Text(investigationEvent, "investigationCometFactorId")));
        }

        /// <summary>
        /// A COMET Lite investigation meeting every requirement for approval: a note with evidence,
        /// a root cause with evidence and an action, its team, background, findings and completion
        /// date.
        /// </summary>
        protected async Task<Guid> CreateFinishedLiteInvestigationAsync(string name)
        {
            var (investigationId, eventId, cometFactorId) = await this.CreateLiteInvestigationAsync(name);
            this.Seed("cometlitenote", new { cometLiteNoteId = Guid.NewGuid(), investigationEventId = eventId, evidence = "Permit unsigned" });
            this.Seed("investigationuser", new { investigationUserId = Guid.NewGuid(), investigationId, userId = Guid.NewGuid() });
            var investigation = this.Api.Store.Get("investigation", investigationId);
            investigation["backgroundInfo"] = "Night shift, yard 2.";
            investigation["summary"] = "The forklift reversed into a pedestrian route.";
            investigation["completionDate"] = DateTime.Today.ToString("o");
            this.Api.Store.Save("investigation", investigation, investigationId);
            var rootCauseId = Guid.NewGuid();
            this.Seed("investigationrootcause", new { investigationRootCauseId = rootCauseId, investigationCometFactorId = cometFactorId, rootMapId = this.LibraryId("rootmap", "C1"), details = "No written method" });
            this.Seed("investigationaction", new { investigationActionId = Guid.NewGuid(), investigationRootCauseId = rootCauseId, investigationId, action = "Write the method" });
            return investigationId;
        }

        protected static async Task WaitForAsync(Func<bool> condition)
        {
            var until = DateTime.UtcNow + Wait;
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < until, "The API stand-in never met the condition.");
                await Task.Delay(50);
            }
        }
    }
}
