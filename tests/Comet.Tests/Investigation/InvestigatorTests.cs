using Bunit;
using Comet.Application.Dashboard;
using Comet.Application.Investigation.HumanFactorsAnalysis;
using Comet.Services.Interface;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Application.Investigation.SidGrid;
using Comet.Common.Settings;
using Comet.Tests.Infrastructure;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Comet.Tests.Investigation
{
    /// <summary>
    /// A new investigation as the server gives it to its maker, who investigates it: made through the dashboard's dialog, it is
    /// open and editable on each step.
    /// </summary>
    public class InvestigatorTests : InvestigationPageTests
    {
        public InvestigatorTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task NewInvestigation_IsEditedByItsMaker_EventsAChangeACometFactorAndItsFailureStage()
        {
            this.Services.Configure<CometSettings>(settings => settings.HumanFactors = true);
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Bridge strike");
            var change = await this.CreateAsync("investigationchange", new { investigationId, category = "E", change = "New crane", description = "Crane hired that week" });

            var grid = this.RenderPage<SidGrid>(investigationId);
            foreach (var description in new[] { "Jib raised", "Jib struck the bridge" })
            {
                // The grid renders again once an event is added; its "Add new" is clicked until the box shows.
                grid.WaitForAssertion(() =>
                {
                    if (grid.FindAll("#input-new-event").Count == 0)
                    {
                        grid.Find(".investigation-event-tile-create button").Click();
                    }

                    grid.Find("#input-new-event").Input(description);
                }, Wait);
                grid.Find(".investigation-event-tile-create .event-textbox").KeyPress(new KeyboardEventArgs { Key = "Enter" });
                grid.WaitForAssertion(() => Assert.Contains(description, grid.Find(".event-columns").TextContent), Wait);
            }

            // Each event's editor: the first takes the change and is assessed a human error leading to the incident, the second is the incident.
            void Edit(string tile) => grid.WaitForAssertion(() => grid.FindAll(".investigation-event-tile").First(t => t.TextContent.Contains(tile)).Click(), Wait);
            Edit("Jib raised");
            this.ClickInHost("Comet factor");
            foreach (var (question, answer) in new[] { ("cfQuestion1", "2"), ("cfQuestion2", "1"), ("cfQuestion3", "1") })
            {
                this.Host.WaitForAssertion(() => this.Host.Find($"input[name='{question}'][value='{answer}']").Change(answer), Wait);
            }

            this.Host.WaitForAssertion(() => Assert.Single(this.Host.FindAll(".e-dialog")), Wait);
            this.ClickInHost("Changes");
            this.Host.WaitForAssertion(() => this.Host.Find(".e-dialog .e-ddl div.e-input").Click(), Wait);
            this.Host.WaitForAssertion(() => this.Host.FindAll("li.e-list-item").First(li => li.TextContent.Contains("Crane hired that week")).Click(), Wait);
            this.ClickInHost("Assign change");
            await this.WaitForStoreAsync("investigationevent", events => events.Any(e => Text(e, "description") == "Jib raised"
                && Text(e, "isCometFactor") == "true" && Text(e, "isHumanFactor") == "true" && e["investigationChanges"]?.ToJsonString().Contains(Text(change, "investigationChangeId")) == true));
            this.ClickInHost("Close");
            this.Host.WaitForAssertion(() => Assert.Empty(this.Host.FindAll(".e-dialog")), Wait);
            Edit("Jib struck the bridge");
            this.ClickInHost("Assign as incident");
            this.ClickInHost("Yes");
            await this.WaitForStoreAsync("investigationevent", events => events.Any(e => Text(e, "description") == "Jib struck the bridge" && Text(e, "isIncident") == "true"));
            this.ClickInHost("Close");

            // The page selects the factor anew for each of the two comet factor lists it loads; the pick follows the second.
            var selections = 0;
            this.Services.GetRequiredService<IHumanFactorAnalysisUiService>().CurrentHumanFactor.Subscribe(_ => selections++);
            var page = this.Render<HumanFactorsAnalysis>(p => p.Add(c => c.InvestigationId, investigationId));
            for (var until = DateTime.UtcNow + Wait; selections < 2; await Task.Delay(20))
            {
                Assert.True(DateTime.UtcNow < until, "The page never selected its comet factor.");
            }

            ClickInPage(page, "No");
            page.WaitForAssertion(() => page.Find("input[value='MIS']").Change("MIS"), Wait);
            this.Host.WaitForAssertion(() => this.Host.Find("textarea").Change("Jib height taken from the wrong drawing."), Wait);
            this.ClickInHost("Save");

            await this.WaitForStoreAsync("investigationcometfactor", all => all.Any(c => Text(c, "investigationId") == investigationId.ToString()
                && Text(c, "failureStageIdentification") == "DECISION" && Text(c, "failureSubStageIdentification") == "MIS"));
        }

        /// <summary>
        /// An investigation whose checklist is met (its incident, its comet factor opted out with a justification, its team and
        /// summary fields), with the approval workflow off, closes from its summary and reopens there; the dashboard still lists it.
        /// </summary>
        [Fact]
        public async Task ChecklistMet_ClosesFromTheSummary_ReopensAndStaysListed()
        {
            await this.SignInAsync();
            var (investigationId, page) = await this.CloseFromTheSummaryAsync("Trench collapse");
            var investigations = this.Services.GetRequiredService<IInvestigationRestService>();
            Assert.Contains(await investigations.GetAllClosedAsync(), i => i.InvestigationId == investigationId);
            await ClickAsync(page, "Re open investigation");
            await this.WaitForStoreAsync("investigation", all => all.Any(i => Text(i, "investigationId") == investigationId.ToString() && Text(i, "status") == "ACT"));
            Assert.Contains(await investigations.GetOpenInvestigations(), i => i.InvestigationId == investigationId);
            // The summary saves the whole model; what reads derive (isClosed, categories) is not kept.
            Assert.DoesNotContain(this.Api.Store.Get("investigation", investigationId), p => p.Key is "isClosed" or "categories" or "isInvestigator");

            var dashboard = this.Render<Dashboard>();
            dashboard.WaitForAssertion(() => Assert.Contains("Trench collapse", dashboard.Markup), Wait);
        }
    }
}
