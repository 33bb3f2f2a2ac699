using System.Text.Json.Nodes;
using Bunit;
using Comet.Tests.Administration;
using Comet.Tests.Infrastructure;
using Xunit;
using Microsoft.AspNetCore.Components;

namespace Comet.Tests.CometLite
{
    /// <summary>
    /// A COMET Lite page rendered with the dialog host beside it, over an investigation held by
    /// the API stand-in as the server holds one.
    /// </summary>
    public abstract class CometLitePageTests : AdminPageTests
    {
        protected CometLitePageTests(ApiServer api) : base(api)
        {
        }

        /// <summary>
        /// An open COMET Lite investigation led by the signed-in user, with its one event and comet
        /// factor, as the server makes one. Seeded with its id, as the server's comet factor names its
        /// investigation, number and description (the model requires them).
        /// </summary>
        protected (Guid InvestigationId, Guid EventId, Guid CometFactorId) SeedLiteInvestigation(string name)
        {
            var investigationId = Guid.NewGuid();
            var eventId = Guid.NewGuid();
            var cometFactor = new { investigationCometFactorId = Guid.NewGuid(), investigationId, investigationEventId = eventId, number = 1, description = name, investigationRootCauses = Array.Empty<object>() };
            this.Seed("investigationcometfactor", cometFactor);
            // The server keeps the event apart from the investigation.
            this.Seed("investigationevent", new { investigationEventId = eventId, investigationId, cometFactor.investigationCometFactorId });
            this.Seed("investigation", new
            {
                investigationId,
                name,
                format = "C60",
                sidType = "GRD",
                type = "SAF",
                locationId = Guid.NewGuid(),
                status = "OPE",
                isInvestigator = true,
                investigationReviews = Array.Empty<object>(),
            });
            return (investigationId, eventId, cometFactor.investigationCometFactorId);
        }

        /// <summary>
        /// A COMET Lite investigation meeting every requirement for approval: a note with evidence,
        /// a root cause with evidence and an action, its team, background, findings and completion
        /// date.
        /// </summary>
        protected Guid SeedFinishedLiteInvestigation(string name)
        {
            var (investigationId, eventId, cometFactorId) = this.SeedLiteInvestigation(name);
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
