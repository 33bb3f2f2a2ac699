/*
 * Shared setup for the SID grid tests, built on AdminPageTests. It holds Host, which a derived
 * test must set before any host helper runs. The host helpers wait up to Wait for a dialog element
 * and only then act on it. CreateEventAsync seeds an event through the API and returns its id.
 */
using System.Text.Json.Nodes;
using AngleSharp.Dom;
using Bunit;
using Comet.DialogSystem;
using Comet.Tests.Administration;
using Comet.Tests.Infrastructure;
using Xunit;

namespace Comet.Tests.InvestigationSidGrid
{
    /// <summary>
    /// An investigation made through the dashboard's dialog, with its events stored as the SID grid stores them.
    /// </summary>
    public abstract class SidGridTestsBase : AdminPageTests
    {
        protected SidGridTestsBase(ApiServer api) : base(api)
        {
        }

        /// <summary>The dialog host, rendered beside the page as the layout places it.</summary>
        protected IRenderedComponent<ModalDialogHost> Host { get; set; }

        /// <summary>
        /// The helper waits until a dialog button with exactly this trimmed text exists, then looks
        /// it up again and clicks the first match.
        /// </summary>
        protected void ClickInHost(string text)
        {
            this.Host.WaitForAssertion(() => Assert.NotNull(this.HostButton(text)), Wait);
            this.HostButton(text).Click();
        }

        protected IElement HostInput(string placeholder)
        {
            this.Host.WaitForAssertion(() => this.Host.Find($".e-dialog input[placeholder='{placeholder}']"), Wait);
            return this.Host.Find($".e-dialog input[placeholder='{placeholder}']");
        }

        protected void WaitForHostText(string text) =>
            this.Host.WaitForAssertion(() => Assert.Contains(text, this.Host.Markup), Wait);

        /// <summary>Waits until the API stand-in's records of the resource meet the condition.</summary>
        protected async Task WaitForStoreAsync(string resource, Func<List<JsonObject>, bool> condition)
        {
            // The condition is always checked at least once and is re-read every 50 ms. The
            // assertion fails only when a check comes back false after the deadline has passed.
            var until = DateTime.UtcNow + Wait;
            while (!condition(this.Api.Store.All(resource)))
            {
                Assert.True(DateTime.UtcNow < until, $"The API stand-in's {resource} never met the condition.");
                await Task.Delay(50);
            }
        }

        protected async Task<Guid> CreateEventAsync(Guid investigationId, string description, int order)
        {
            // An event is sent with an empty investigationEventDatas array, so each test adds its
            // supporting data separately.
            var created = await this.CreateAsync("investigationevent", new
            {
                investigationId,
                description,
                order,
                investigationEventDatas = Array.Empty<object>(),
            });
            // Guid.Parse throws if the created record carries no valid id.
            return Guid.Parse(Text(created, "investigationEventId"));
        }

        private IElement HostButton(string text) =>
            this.Host.FindAll(".e-dialog button").FirstOrDefault(b => b.TextContent.Trim() == text);
    }
}
