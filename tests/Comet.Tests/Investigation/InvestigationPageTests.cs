using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using Bunit;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Application.Investigation.Summary;
using Comet.DialogSystem;
using Comet.Model.InvestigationUser;
using Comet.Model.Models.AutoSaveTextField;
using Comet.Services.Interface;
using Comet.Tests.Administration;
using Comet.Tests.Infrastructure;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Comet.Tests.Investigation
{
    /// <summary>
    /// The investigation pages, behind the Investigate flag, rendered directly with the dialog host
    /// beside them, over investigations made through the dashboard's dialog.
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
        /// An open COMET investigation made through the dashboard's dialog (led by the signed-in user), with one event added
        /// as the SID grid adds it and assessed a comet factor, which the server makes the investigation's comet factor.
        /// </summary>
        protected async Task<(Guid InvestigationId, Guid CometFactorId)> CreateInvestigationAsync(string name)
        {
            var investigationId = await this.CreateInvestigationThroughDialogAsync(name);
            var investigationEvent = await this.CreateAsync("investigationevent", new { investigationId, description = "Load slipped", order = 0 });
            investigationEvent["isCometFactor"] = true;
            var assessed = await (await this.Http.PutAsJsonAsync($"investigationevent/{Text(investigationEvent, "investigationEventId")}", investigationEvent)).Content.ReadFromJsonAsync<JsonObject>();
            return (investigationId, Guid.Parse(Text(assessed, "investigationCometFactorId")));
        }

        /// <summary>
        /// An investigation whose checklist is met (its incident, its comet factor opted out with a justification, its team and
        /// summary fields), closed from its summary by its lead, with the approval workflow off; the summary stays rendered.
        /// </summary>
        protected async Task<(Guid InvestigationId, IRenderedComponent<Summary> Summary)> CloseFromTheSummaryAsync(string name)
        {
            var (investigationId, cometFactorId) = await this.CreateInvestigationAsync(name);
            await this.CreateAsync("investigationevent", new { investigationId, description = "The incident", isIncident = true, order = 1 });
            var lead = Text(this.Api.Store.Get("investigation", investigationId), "userId");
            await this.Services.GetRequiredService<IInvestigationToolbarUiService>().OverwriteInvestigationMembersAsync(
                new List<InvestigationUserModel> { new() { InvestigationId = investigationId, UserId = Guid.Parse(lead) } }, investigationId);
            await this.Services.GetRequiredService<IInvestigationCometFactorUiService>().ToggleThirdPartyOptOut(cometFactorId, investigationId, "A contractor's work.");
            foreach (var (field, value) in new (string, object)[] { ("BackgroundInfo", "Day shift."), ("Summary", "What happened."), ("CompletionDate", (DateTime?)DateTime.Today) })
            {
                await this.Services.GetRequiredService<IInvestigationUiService>().UpdateInvestigationByFieldAsync(investigationId, new AutoSaveFieldModel { FieldName = field, FieldValue = JsonSerializer.Serialize(value) });
            }

            var page = this.RenderPage<Summary>(investigationId);
            await ClickAsync(page, "Close investigation");
            await this.WaitForStoreAsync("investigation", all => all.Any(i => Text(i, "investigationId") == investigationId.ToString() && Text(i, "status") == "CLS"));
            return (investigationId, page);
        }
    }
}
