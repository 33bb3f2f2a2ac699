using System.Text.Json.Nodes;
using Bunit;
using Comet.DialogSystem;
using Comet.Tests.Administration;
using Comet.Tests.Infrastructure;
using Microsoft.AspNetCore.Components;
using Xunit;

namespace Comet.Tests.Investigation
{
    /// <summary>
    /// The investigation pages, behind the Investigate flag, rendered directly with the dialog host
    /// beside them, over investigations written into the API stand-in.
    /// </summary>
    public abstract class InvestigationPageTests : AdminPageTests
    {
        protected InvestigationPageTests(ApiServer api) : base(api)
        {
        }

        protected IRenderedComponent<ModalDialogHost> Host { get; private set; }

        protected IRenderedComponent<TPage> RenderPage<TPage>(Guid investigationId) where TPage : IComponent
        {
            this.Host = this.Render<ModalDialogHost>();
            return this.Render<TPage>(p => p.TryAdd("InvestigationId", investigationId));
        }

        protected IRenderedComponent<TPage> RenderWithHost<TPage>() where TPage : IComponent
        {
            this.Host = this.Render<ModalDialogHost>();
            return this.Render<TPage>();
        }

        /// <summary>Waits until the API stand-in's records of the resource meet the condition.</summary>
        protected async Task WaitForStoreAsync(string resource, Func<IEnumerable<JsonObject>, bool> condition)
        {
            var until = DateTime.UtcNow + Wait;
            while (!condition(this.Api.Store.All(resource)))
            {
                Assert.True(DateTime.UtcNow < until, $"The API stand-in's {resource} never met the condition.");
                await Task.Delay(50);
            }
        }

        protected void RenderHost() => this.Host = this.Render<ModalDialogHost>();

        protected void ClickInHost(string text)
        {
            this.Host.WaitForAssertion(() => Assert.NotNull(HostButton(this.Host, text)), Wait);
            this.Host.InvokeAsync(() => HostButton(this.Host, text).Click()).GetAwaiter().GetResult();
        }

        protected void WaitForHostText(string text) =>
            this.Host.WaitForAssertion(() => Assert.Contains(text, this.Host.Markup), Wait);

        private static AngleSharp.Dom.IElement HostButton(IRenderedComponent<ModalDialogHost> host, string text) =>
            host.FindAll("button").FirstOrDefault(b => b.TextContent.Trim() == text);

        /// <summary>
        /// An open COMET investigation led by the signed-in user, with one event assessed as a comet factor.
        /// </summary>
        protected async Task<(Guid InvestigationId, Guid CometFactorId)> CreateInvestigationAsync(string name, Guid? userId = null)
        {
            var cometFactorId = Guid.NewGuid();
            var investigation = await this.CreateAsync("investigation", new
            {
                name,
                format = "COM",
                sidType = "GRD",
                type = "SAF",
                status = "OPE",
                userId,
                isInvestigator = true,
                investigationDate = DateTime.Today,
                incidentDate = DateTime.Today,
                archived = false,
                isDeleted = false,
                investigationReviews = Array.Empty<object>(),
            });
            var investigationId = Guid.Parse(Text(investigation, "investigationId"));
            // The server keeps the events apart from the investigation, each with its own lists.
            var investigationEvent = await this.CreateAsync("investigationevent", new { investigationId, description = "Load slipped", isCometFactor = true, investigationCometFactorId = cometFactorId });
            var eventId = Guid.Parse(Text(investigationEvent, "investigationEventId"));
            this.Api.Store.Save("investigationcometfactor", new JsonObject
            {
                ["investigationId"] = investigationId.ToString(),
                ["investigationEventId"] = eventId.ToString(),
                ["description"] = "Load slipped",
                ["number"] = 1,
            }, cometFactorId);
            return (investigationId, cometFactorId);
        }
    }
}
