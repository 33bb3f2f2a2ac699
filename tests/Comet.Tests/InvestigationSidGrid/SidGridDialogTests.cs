/*
 * Covers what the SID grid reaches: barriers, changes, the time log, constraints between
 * supporting data, parent changes and new supporting data. Each test signs in, creates an
 * investigation through the inherited dialog helper and seeds records with CreateAsync. It then
 * calls IInvestigationStateUiService.InitAsync, so services and dialogs work on that
 * investigation. Chart tests call ISidChartUiService.Init and then LoadNodesForInvestigationAsync
 * before any chart operation, so the service holds the seeded nodes. Each test drives a view
 * model, a rendered panel or a modal shown into a rendered ModalDialogHost. Success is read from
 * the API store, either by waiting with WaitForStoreAsync or by reading it directly once an
 * awaited call has returned.
 */
using Bunit;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Application.Investigation.InvestigationBarriers;
using Comet.Application.Investigation.InvestigationBarriersModal;
using Comet.Application.Investigation.InvestigationChanges;
using Comet.DialogSystem;
using Comet.Model.InvestigationEvent;
using Comet.Model.Models.SidChart;
using Comet.Reliability.Chart.InvestigationChart;
using Comet.Reliability.Services.Interfaces;
using Comet.Services.Interface;
using Comet.Tests.Infrastructure;
using Xunit;
using Microsoft.Extensions.DependencyInjection;
using Syncfusion.Blazor.Diagram;

namespace Comet.Tests.InvestigationSidGrid
{
    /// <summary>
    /// What the SID grid's toolbar and chart open: barriers, changes, the time log, constraints
    /// between supporting data and new supporting data, each through the program's services and
    /// dialogs against the API stand-in.
    /// </summary>
    public class SidGridDialogTests : SidGridTestsBase
    {
        public SidGridDialogTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task Barrier_Created_IsStoredForTheInvestigation()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Guard removed");
            await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(investigationId);
            var barriers = this.Services.GetRequiredService<InvestigationBarriersModalViewModel>();
            // The view model is loaded for the investigation before the new barrier is filled in,
            // so CreateBarrier knows which investigation to store it under.
            await barriers.InitAsync(investigationId);

            barriers.NewBarrier.Barrier = "Machine guard";
            // The status is given as a stored code, the way these records keep it.
            barriers.NewBarrier.Status = "PEN";
            await barriers.CreateBarrier();

            await this.WaitForStoreAsync("investigationbarrier", stored => stored.Any(b =>
                Text(b, "investigationId") == investigationId.ToString() && Text(b, "barrier") == "Machine guard"));
        }

        [Fact]
        public async Task Barrier_AssignedToAnEvent_IsStoredOnTheEvent()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Gas release");
            var eventId = await this.CreateEventAsync(investigationId, "Gas released", 0);
            // The barrier exists only at investigation level, so the panel must offer it for the
            // event to pick.
            var barrier = await this.CreateAsync("investigationbarrier", new { investigationId, barrier = "Gas detector", status = "FAI" });
            await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(investigationId);
            // The event starts with an empty barrier list, so any barrier on the stored event came
            // from the assignment.
            var panel = this.Render<InvestigationBarriers>(p => p.Add(c => c.Event, new InvestigationEventModel
            {
                InvestigationEventId = eventId,
                InvestigationId = investigationId,
                InvestigationBarriers = new(),
            }));

            // Clicking inside WaitForAssertion retries until the drop-down has drawn its input.
            // The next line retries in the same way until the list holds the barrier.
            panel.WaitForAssertion(() => panel.Find(".e-ddl div.e-input").Click(), Wait);
            panel.WaitForAssertion(() => panel.FindAll("li.e-list-item").First(li => li.TextContent.Contains("Gas detector")).Click(), Wait);
            ClickInPage(panel, "Assign Barrier");

            // The event's barrier list is compared as JSON text holding the barrier's id. ?.
            // yields null when the field is absent, and == true turns that into false.
            await this.WaitForStoreAsync("investigationevent", events => events.Any(e => Text(e, "investigationEventId") == eventId.ToString()
                && e["investigationBarriers"]?.ToJsonString().Contains(Text(barrier, "investigationBarrierId")) == true));
        }

        [Fact]
        public async Task Change_PickedByCategoryInTheDialog_IsStoredForTheInvestigation()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("New contractor");
            // Two changes in different categories, T and E. Picking Training must then leave only
            // the T change to choose.
            await this.CreateAsync("change", new { category = "T", name = "New contractor crew" });
            await this.CreateAsync("change", new { category = "E", name = "New crane" });
            await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(investigationId);
            this.Host = this.Render<ModalDialogHost>();

            _ = this.Services.GetRequiredService<ICometModalUiService>().ShowInvestigationChangesModal(investigationId);
            // The dialog draws its form before it has loaded the changes and draws it again once they are in, which can take
            // a drop-down away mid-pick; heard after the dialog's own subscription, the load is drawn once the wait ends.
            this.HostInput("Description req");
            var loaded = false;
            // The subscription is disposed at the end of the test by using. loaded only records
            // that the changes have been published once.
            using var changes = this.Services.GetRequiredService<IInvestigationChangeUiService>().Changes.Subscribe(_ => loaded = true);
            this.Host.WaitForAssertion(() => Assert.True(loaded), Wait);
            Pick(this.Host, "Category req", "Training");
            // Waits until the E-category change is gone from the open list, which shows that the
            // category filter took effect before the change is picked.
            this.Host.WaitForAssertion(() => Assert.DoesNotContain(this.Host.FindAll("li.e-list-item"), li => li.TextContent.Trim() == "New crane"), Wait);
            Pick(this.Host, "Change req", "New contractor crew");
            this.HostInput("Description req").Change("Crew started the week before");
            this.ClickInHost("Save");

            // The category is stored as the code T, although it was picked by its text, Training.
            await this.WaitForStoreAsync("investigationchange", stored => stored.Any(c => Text(c, "investigationId") == investigationId.ToString()
                && Text(c, "category") == "T" && Text(c, "change") == "New contractor crew"));
            // After saving, the dialog lists the new change with its category text.
            this.Host.WaitForAssertion(() => Assert.Contains(this.Host.FindAll("tr"), r => r.TextContent.Contains("New contractor crew") && r.TextContent.Contains("Training")), Wait);
        }

        [Fact]
        public async Task Change_AssignedToAnEvent_IsStoredOnTheEvent()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Crane swap");
            var eventId = await this.CreateEventAsync(investigationId, "Load dropped", 0);
            // The change is seeded with a description, and the panel's drop-down is searched by
            // that description.
            var change = await this.CreateAsync("investigationchange", new { investigationId, category = "E", change = "New crane", description = "Crane replaced a month before" });
            await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(investigationId);
            var panel = this.Render<InvestigationChanges>(p => p
                .Add(c => c.Event, new InvestigationEventModel { InvestigationEventId = eventId, InvestigationId = investigationId, InvestigationChanges = new() })
                .Add(c => c.InvestigationId, investigationId));

            panel.WaitForAssertion(() => panel.Find(".e-ddl div.e-input").Click(), Wait);
            panel.WaitForAssertion(() => panel.FindAll("li.e-list-item").First(li => li.TextContent.Contains("Crane replaced a month before")).Click(), Wait);
            ClickInPage(panel, "Assign change");

            // Same check as for barriers: the stored event's change list, read as JSON, must
            // contain the new change's id.
            await this.WaitForStoreAsync("investigationevent", events => events.Any(e => Text(e, "investigationEventId") == eventId.ToString()
                && e["investigationChanges"]?.ToJsonString().Contains(Text(change, "investigationChangeId")) == true));
        }

        [Fact]
        public async Task TimeLog_SavedTwice_KeepsOneLogWithTheLatestText()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Night shift");
            this.Host = this.Render<ModalDialogHost>();
            var modals = this.Services.GetRequiredService<ICometModalUiService>();
            // The dialog loads the stored log as it opens and puts it over what was typed by then, so typing waits for that load.
            var loads = 0;
            // loads counts every publish of the time log, so each opening can wait for its own
            // load.
            using var loaded = this.Services.GetRequiredService<IInvestigationTimeLogUiService>().TimeLog.Subscribe(_ => loads++);

            // saved holds what the dialog should show on opening: empty the first time, then the
            // text saved in the pass before.
            var saved = string.Empty;
            foreach (var text in new[] { "09:00 arrived on site", "09:00 arrived on site\n10:30 spoke to the crew" })
            {
                // A snapshot before Show, so the wait below passes only on a load that came after
                // this opening.
                var loadsBefore = loads;
                var shown = modals.ShowInvestigationTimeLogModal(investigationId);
                this.Host.WaitForAssertion(() => Assert.True(loads > loadsBefore), Wait);
                // The dialog shows the stored log before it is written over.
                this.Host.WaitForAssertion(() => Assert.Equal(saved, this.Host.Find("textarea.time-log-input").GetAttribute("value") ?? string.Empty), Wait);
                this.Host.Find("textarea.time-log-input").Change(text);
                this.ClickInHost("Save");
                // The task returned by Show completes only after Save has closed the dialog, so
                // the next pass starts with no dialog open.
                await shown;
                await this.WaitForStoreAsync("investigationtimelog", logs => logs.Any(l => Text(l, "content") == text));
                saved = text;
            }

            // After two saves there is still one log for the investigation, so the second save
            // replaced the first log's text and didn't add a second log.
            Assert.Single(this.Api.Store.All("investigationtimelog"), l => Text(l, "investigationId") == investigationId.ToString());
        }

        /// <summary>
        /// After one investigation's log was saved, another's, which has none, opens empty (and is saved so), and the first's
        /// opens again with its own text.
        /// </summary>
        [Fact]
        public async Task TimeLog_OfAnotherInvestigationWithNone_OpensEmpty_WhileTheFirstKeepsItsText()
        {
            await this.SignInAsync();
            var first = await this.CreateInvestigationThroughDialogAsync("Day shift");
            var second = await this.CreateInvestigationThroughDialogAsync("Late shift");
            this.Host = this.Render<ModalDialogHost>();
            var modals = this.Services.GetRequiredService<ICometModalUiService>();
            var loads = 0;
            using var loaded = this.Services.GetRequiredService<IInvestigationTimeLogUiService>().TimeLog.Subscribe(_ => loads++);

            // Each tuple is the investigation to open, the text expected on opening, and what to
            // type, with null meaning nothing. The first investigation gets text, the second is
            // opened and saved empty, then the first is opened again and must show its own text.
            foreach (var (investigationId, shown, typed) in new[] { (first, "", "06:00 took over the shift"), (second, "", null), (first, "06:00 took over the shift", null) })
            {
                var loadsBefore = loads;
                var dialog = modals.ShowInvestigationTimeLogModal(investigationId);
                // Waits for this opening's own load before reading the field, so the text shown
                // isn't left over from the investigation opened before.
                this.Host.WaitForAssertion(() => Assert.True(loads > loadsBefore), Wait);
                this.Host.WaitForAssertion(() => Assert.Equal(shown, this.Host.Find("textarea.time-log-input").GetAttribute("value") ?? string.Empty), Wait);
                if (typed != null)
                {
                    this.Host.Find("textarea.time-log-input").Change(typed);
                }

                this.ClickInHost("Save");
                await dialog;
                await this.WaitForStoreAsync("investigationtimelog", logs => logs.Any(l => Text(l, "investigationId") == investigationId.ToString()));
            }

            // The second investigation's stored content must be null or empty, so it never took
            // the first investigation's text.
            Assert.True(string.IsNullOrEmpty(Text(this.Api.Store.All("investigationtimelog").Single(l => Text(l, "investigationId") == second.ToString()), "content")));
        }

        [Fact]
        public async Task Constraint_BetweenTwoSupportingData_IsStored()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Tank overflow");
            var incidentId = await this.CreateEventAsync(investigationId, "Tank overflowed", 0);
            // Two supporting data under one incident. The first is the constraint's source, and
            // the second should be the only one offered as its partner.
            var level = await this.CreateAsync("investigationeventdata", new { investigationEventId = incidentId, description = "Level alarm failed", order = 0 });
            await this.CreateAsync("investigationeventdata", new { investigationEventId = incidentId, description = "Operator was away", order = 1 });
            await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(investigationId);
            this.Host = this.Render<ModalDialogHost>();

            var sourceId = Guid.Parse(Text(level, "investigationEventDataId"));
            _ = this.Services.GetRequiredService<IReliabilityModalUiService>().ShowAddConstraintModal(investigationId, sourceId);
            this.Host.WaitForAssertion(() => this.Host.Find(".e-ddl [role='combobox']"), Wait);
            // Only the first drop-down, the partner, is opened; the constraint type is left as the
            // dialog sets it.
            this.Host.FindAll(".e-ddl [role='combobox']")[0].Click();
            this.Host.WaitForAssertion(() => Assert.Contains(this.Host.FindAll("li.e-list-item"), li => li.TextContent.Trim() == "Operator was away"), Wait);
            // The source itself isn't offered as its own partner.
            Assert.DoesNotContain(this.Host.FindAll("li.e-list-item"), li => li.TextContent.Trim() == "Level alarm failed");
            this.Host.FindAll("li.e-list-item").First(li => li.TextContent.Trim() == "Operator was away").Click();
            this.ClickInHost("Add");

            // The stored constraint has the source's id and the type AND, although the test picked
            // no type.
            await this.WaitForStoreAsync("sidchartconstraint", stored => stored.Any(c =>
                Text(c, "sourceItemId") == sourceId.ToString() && Text(c, "constraint") == "AND"));
        }

        [Fact]
        public async Task ParentChildConnector_Selected_OffersNoConstraintDelete()
        {
            await this.SignInAsync();
            var chart = this.Services.GetRequiredService<InvestigationChartViewModel>();
            var parentId = Guid.NewGuid();
            var childId = Guid.NewGuid();

            // The connector's ID is two Guids joined by a hyphen, the parent's and then the
            // child's. The collection initializer adds it to NewValue's existing list.
            chart.OnSelectionChanged(new SelectionChangedEventArgs { NewValue = { new Connector { ID = $"{parentId}-{childId}" } } });
            // Deleting with only this connector selected must leave the selection without a user
            // handle.
            await chart.DeleteSelectedConstraint();

            Assert.False(chart.SelectionSettings.Constraints.HasFlag(SelectorConstraints.UserHandle));
        }

        [Fact]
        public async Task ChangeParent_MovesTheSupportingDataUnderTheChosenNode()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Boiler trip");
            var incidentId = await this.CreateEventAsync(investigationId, "Boiler tripped", 0);
            var feed = await this.CreateAsync("investigationeventdata", new { investigationEventId = incidentId, description = "Feed pump stopped", order = 0 });
            var valve = await this.CreateAsync("investigationeventdata", new { investigationEventId = incidentId, description = "Valve stuck shut", order = 1 });
            // The incident's node is the root at level 0. Both supporting data sit under it at
            // level 1, with orders 0 and 1.
            await this.CreateAsync("sidchartnode", new { investigationId, investigationItemId = incidentId, level = 0, order = 0 });
            await this.CreateAsync("sidchartnode", new { investigationId, investigationItemId = Guid.Parse(Text(feed, "investigationEventDataId")), parentId = incidentId, level = 1, order = 0 });
            var valveNode = await this.CreateAsync("sidchartnode", new { investigationId, investigationItemId = Guid.Parse(Text(valve, "investigationEventDataId")), parentId = incidentId, level = 1, order = 1 });
            await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(investigationId);
            var chart = this.Services.GetRequiredService<ISidChartUiService>();
            // The chart is set up and loaded before the dialog opens, so the change is made
            // against the nodes it holds.
            chart.Init(50, 75, 180, 189);
            await chart.LoadNodesForInvestigationAsync(investigationId);
            this.Host = this.Render<ModalDialogHost>();

            // The dialog is opened for the valve's node as stored: under the incident at level 1.
            _ = this.Services.GetRequiredService<IReliabilityModalUiService>().ShowChangeParentModal(new SidChartNodeModel
            {
                SidChartNodeId = Guid.Parse(Text(valveNode, "sidChartNodeId")),
                InvestigationId = investigationId,
                InvestigationItemId = Guid.Parse(Text(valve, "investigationEventDataId")),
                ParentId = incidentId,
                Level = 1,
                Order = 1,
            });
            Pick(this.Host, "Select parent", "Feed pump stopped");
            this.ClickInHost("Change");

            // Moved under the feed pump, which is at level 1, the valve's node is stored one level
            // lower, at level 2.
            await this.WaitForStoreAsync("sidchartnode", nodes => nodes.Any(n =>
                Text(n, "sidChartNodeId") == Text(valveNode, "sidChartNodeId") && Text(n, "parentId") == Text(feed, "investigationEventDataId") && Text(n, "level") == "2"));
        }

        [Fact]
        public async Task ChangeParent_ToADeeperNode_StoresEachDescendantOneLevelBelowItsParent()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Pump seal leak");
            var incidentId = await this.CreateEventAsync(investigationId, "Seal leaked", 0);
            // Stores a supporting datum and its chart node under parentId at the given level, and
            // returns the datum's id. Nodes are found by that id.
            async Task<Guid> NodeAsync(string description, Guid parentId, int level)
            {
                var data = await this.CreateAsync("investigationeventdata", new { investigationEventId = incidentId, description, order = 0 });
                var itemId = Guid.Parse(Text(data, "investigationEventDataId"));
                await this.CreateAsync("sidchartnode", new { investigationId, investigationItemId = itemId, parentId, level, order = 0 });
                return itemId;
            }
            await this.CreateAsync("sidchartnode", new { investigationId, investigationItemId = incidentId, level = 0, order = 0 });
            // Tree: incident (0) → feed (1) → motor (2), and incident → valve (1) → stem (2) →
            // coating (3).
            var feed = await NodeAsync("Feed pump stopped", incidentId, 1);
            var motor = await NodeAsync("Motor tripped", feed, 2);
            var valve = await NodeAsync("Valve stuck shut", incidentId, 1);
            var stem = await NodeAsync("Stem corroded", valve, 2);
            var coating = await NodeAsync("Coating worn", stem, 3);
            await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(investigationId);
            var chart = this.Services.GetRequiredService<ISidChartUiService>();
            chart.Init(50, 75, 180, 189);
            await chart.LoadNodesForInvestigationAsync(investigationId);
            // The valve's stored node is read back to get its own id, which the model below must
            // carry.
            var valveNode = this.Api.Store.All("sidchartnode").Single(n => Text(n, "investigationItemId") == valve.ToString());

            // Called on the service and awaited directly, with no dialog. The new parent is the
            // motor at level 2.
            await chart.ChangeParentAsync(new SidChartNodeModel
            {
                SidChartNodeId = Guid.Parse(Text(valveNode, "sidChartNodeId")),
                InvestigationId = investigationId,
                InvestigationItemId = valve,
                ParentId = incidentId,
                Level = 1,
            }, motor);

            // Reads the store after the change, so the levels checked are the ones stored.
            string LevelOf(Guid itemId) => Text(this.Api.Store.All("sidchartnode").Single(n => Text(n, "investigationItemId") == itemId.ToString()), "level");
            // The valve moves from 1 to 3, one below the motor. Its stem (2 to 4) and coating (3
            // to 5) each move by the same two levels, so every node stays one level below its
            // parent.
            Assert.Equal("3", LevelOf(valve));
            Assert.Equal("4", LevelOf(stem));
            Assert.Equal("5", LevelOf(coating));
        }

        [Fact]
        public async Task SupportingData_AddedUnderTheIncident_IsStoredWithItsChartNode()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Conveyor jam");
            var incidentId = await this.CreateEventAsync(investigationId, "Conveyor jammed", 0);
            await this.CreateAsync("sidchartnode", new { investigationId, investigationItemId = incidentId, level = 0, order = 0 });
            await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(investigationId);
            this.Host = this.Render<ModalDialogHost>();
            var chart = this.Services.GetRequiredService<ISidChartUiService>();
            chart.Init(50, 75, 180, 189);
            await chart.LoadNodesForInvestigationAsync(investigationId);
            // The node model holds only the investigation id and the incident's id, as the parent
            // to add under.
            var incidentNode = new SidChartNodeModel { InvestigationId = investigationId, InvestigationItemId = incidentId };

            // Not awaited yet: AddChildAsync waits on the dialog it opens, and finishes only after
            // the text is entered and Add is clicked.
            var adding = chart.AddChildAsync(new InvestigationEventModel { InvestigationEventId = incidentId, InvestigationId = investigationId }, incidentNode);
            var input = this.HostInput("Enter supporting data");
            // Both input and change events are raised on the field with the same text before Add
            // is clicked.
            input.Input("Belt tension was low");
            input.Change("Belt tension was low");
            this.ClickInHost("Add");
            await adding;

            // Single also checks that the text was stored once, as one supporting datum.
            var data = this.Api.Store.All("investigationeventdata").Single(d => Text(d, "description") == "Belt tension was low");
            Assert.Equal(incidentId.ToString(), Text(data, "investigationEventId"));
            // A chart node must exist for the new datum, with the incident as its parent.
            Assert.Contains(this.Api.Store.All("sidchartnode"), n =>
                Text(n, "investigationItemId") == Text(data, "investigationEventDataId") && Text(n, "parentId") == incidentId.ToString());
        }
    }
}
