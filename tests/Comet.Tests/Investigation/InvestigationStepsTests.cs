using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Bunit;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Services.Interface;
using Comet.Application.ActionTracker;
using Comet.Application.Investigation.Actions;
using Comet.Application.Investigation.CometFactors;
using Comet.Application.Investigation.HumanFactorsAnalysis;
using Comet.Application.Investigation.InvestigationActionTracker;
using Comet.Application.Investigation.InvestigationReviewAndApproval;
using Comet.Application.Investigation.PifRow;
using Comet.Application.Investigation.RootCauseReview;
using Comet.Application.Investigation.RootCauseAnalysis;
using Comet.Application.Investigation.Summary;
using Comet.Common.Settings;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.InvestigationRootCause;
using Comet.Model.PerformanceFactor;
using Comet.Tests.Infrastructure;
using Comet.UiServices.Interface;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Comet.Tests.Investigation
{
    /// <summary>
    /// The steps of one COMET investigation: a comet factor opted out with its justification, its
    /// root causes and their categories, a human factor's failure stage, preventive actions on the
    /// actions page, the action tracker, the summary of what was entered, and review and approval
    /// (not gated) while the approval workflow is off.
    /// </summary>
    public class InvestigationStepsTests : InvestigationPageTests
    {
        public InvestigationStepsTests(ApiServer api) : base(api)
        {
        }

        [Fact]
        public async Task CometFactor_OptedOutOnlyWithAJustification_IsStoredAsOptedOut()
        {
            await this.SignInAsync();
            var (investigationId, cometFactorId) = await this.CreateInvestigationAsync("Dropped object");
            this.RenderHost();
            var viewModel = this.Services.GetRequiredService<CometFactorsViewModel>();
            await viewModel.InitAsync(investigationId);

            var optingOut = this.Host.InvokeAsync(() => viewModel.ShowCometFactorOptOutModalAsync(new InvestigationCometFactorModel
            {
                InvestigationCometFactorId = cometFactorId,
                Number = 1,
                InvestigationId = investigationId,
                Description = "Load slipped",
                InvestigationRootCauses = new List<InvestigationRootCauseModel>(),
            }));
            this.ClickInHost("Save");
            this.WaitForHostText("The Justification field is required.");
            Assert.DoesNotContain(await this.ListAsync("investigationcometfactor"), c => Text(c, "thirdPartyOptOutJustification") != null);

            this.Host.Find("textarea").Change("A contractor's crane, outside our control.");
            this.ClickInHost("Save");
            await optingOut;

            await this.WaitForApiAsync("investigationcometfactor", all => all.Any(c =>
                Text(c, "investigationCometFactorId") == cometFactorId.ToString() && Text(c, "thirdPartyOptOutJustification") == "A contractor's crane, outside our control."));
        }

        /// <summary>
        /// /comet-factors draws each factor as the tile of the event it was raised on, also once the factor was edited (its failure
        /// stage saved, as the human factors analysis saves it).
        /// </summary>
        [Fact]
        public async Task CometFactors_TheFactorRaisedOnAnEvent_ShowsTheEventsTile()
        {
            await this.SignInAsync();
            var (investigationId, cometFactorId) = await this.CreateInvestigationAsync("Crane overturned");
            var cometFactors = this.Services.GetRequiredService<IInvestigationCometFactorUiService>();
            var factor = await cometFactors.GetSingleCometFactor(cometFactorId);
            factor.FailureStageIdentification = "DECISION";
            Assert.NotNull(await cometFactors.UpdateCometFactor(factor));

            var page = this.RenderPage<CometFactors>(investigationId);

            page.WaitForAssertion(() => Assert.Contains("Load slipped", page.Find($".cf[class~='{cometFactorId}']").TextContent), Wait);
        }

        /// <summary>
        /// On /comet-factors of an investigation with four events, two raised as comet factors, "Up" on the second factor's tile makes
        /// it the first, and "Down" on it then puts it back; the tiles follow.
        /// </summary>
        [Fact]
        public async Task CometFactors_UpOnTheSecondFactor_MakesItFirst_AndDownPutsItBack()
        {
            await this.SignInAsync();
            var (investigationId, _) = await this.CreateInvestigationAsync("Barge collision");
            // Each assessed on the grid: two not comet factors, one raised as one.
            await this.CreateAsync("investigationevent", new { investigationId, description = "Tug lost power", order = 1, isCometFactor = false });
            var drifted = await this.CreateAsync("investigationevent", new { investigationId, description = "Barge drifted", order = 2 });
            await this.CreateAsync("investigationevent", new { investigationId, description = "Fender gave way", order = 3, isCometFactor = false });
            drifted["isCometFactor"] = true;
            (await this.Http.PutAsJsonAsync($"investigationevent/{Text(drifted, "investigationEventId")}", drifted)).EnsureSuccessStatusCode();

            var page = this.RenderPage<CometFactors>(investigationId);
            string[] Tiles() => page.FindAll(".investigation-event-tile.cf .event-description").Select(p => p.TextContent).ToArray();
            page.WaitForAssertion(() => Assert.Equal(new[] { "Load slipped", "Barge drifted" }, Tiles()), Wait);
            await page.InvokeAsync(() => page.FindAll(".icons .e-chevron-up-double")[1].Click());

            page.WaitForAssertion(() => Assert.Equal(new[] { "Barge drifted", "Load slipped" }, Tiles()), Wait);
            await page.InvokeAsync(() => page.FindAll(".icons .e-chevron-down-double")[0].Click());
            page.WaitForAssertion(() => Assert.Equal(new[] { "Load slipped", "Barge drifted" }, Tiles()), Wait);
        }

        /// <summary>
        /// On the SID grid, an event and its event data raised as comet factors through their dialog (answered "Yes", "Equipment system
        /// process", "Directly lead incident text") are both listed on /comet-factors, the event data's numbered next and read with its
        /// tile; answered "No" again and removed, the event data's factor goes.
        /// </summary>
        [Fact]
        public async Task CometFactors_EventDataRaisedInItsDialog_IsListedNextToTheEvents_AndGoesWhenAnsweredNo()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Pump restarted");
            var state = this.Services.GetRequiredService<IInvestigationStateUiService>();
            await state.InitAsync(investigationId);
            var opened = await this.Services.GetRequiredService<IInvestigationEventUiService>().CreateAsync(new() { InvestigationId = investigationId, Description = "Valve opened" });
            var tagMissing = await this.Services.GetRequiredService<IInvestigationEventDataUiService>().CreateAsync(new() { InvestigationEventId = opened.InvestigationEventId, Description = "Isolation tag missing" });
            this.RenderHost();
            state.SetSelectedEvent(opened);
            await this.AnswerCometFactorDialogAsync(false, "2", "2", "1");
            state.SetSelectedEventData(tagMissing);
            await this.AnswerCometFactorDialogAsync(true, "2", "2", "1");

            var viewModel = this.Services.GetRequiredService<CometFactorsViewModel>();
            await viewModel.InitAsync(investigationId);
            Assert.Equal(new (int, string, string)[] { (1, "Valve opened", null), (2, null, "Isolation tag missing") }, viewModel.CometFactors.Select(f => (f.Number, f.Event?.Description, f.EventData?.Description)));

            await this.AnswerCometFactorDialogAsync(true, "1");
            await viewModel.InitAsync(investigationId);
            Assert.Equal(new[] { "Valve opened" }, viewModel.CometFactors.Select(f => f.Event?.Description));
        }

        /// <summary>
        /// On the SID grid, the evidence picked for an event data tile and saved with it is still picked when evidence is picked for
        /// it again.
        /// </summary>
        [Fact]
        public async Task Evidence_SavedWithAnEventDataTile_IsStillPickedWhenItsEvidenceIsPickedAgain()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Pump restarted");
            var state = this.Services.GetRequiredService<IInvestigationStateUiService>();
            await state.InitAsync(investigationId);
            var opened = await this.Services.GetRequiredService<IInvestigationEventUiService>().CreateAsync(new() { InvestigationId = investigationId, Description = "Valve opened" });
            var eventDatas = this.Services.GetRequiredService<IInvestigationEventDataUiService>();
            var tagMissing = await eventDatas.CreateAsync(new() { InvestigationEventId = opened.InvestigationEventId, Description = "Isolation tag missing" });
            state.SetSelectedEventData(tagMissing);
            state.SetEvidenceMode(true);
            state.AddEvidence(opened.InvestigationEventId);
            state.ApplyEvidence();
            Assert.True(await eventDatas.SaveAsync(tagMissing));
            state.SetEvidenceMode(false);

            await state.RefreshInvestigationAsync();
            state.SetSelectedEventData(state.Investigation.InvestigationEvents.Single(e => e.Description == "Valve opened").InvestigationEventDatas.Single());
            state.SetEvidenceMode(true);

            Assert.Equal(new[] { opened.InvestigationEventId }, state.Evidence);
        }

        /// <summary>
        /// On the SID grid, an event and an event data raised as comet factors through their dialog, beside two other events so raised,
        /// and then deleted as their tiles delete them, take their factors with them, the event its two data tiles and the factor one
        /// of them owns: /comet-factors and /root-cause-analysis list only the other two, in their order and numbers, the next factor
        /// numbered after them, and the grid's read no longer holds the deleted data tiles.
        /// </summary>
        [Fact]
        public async Task CometFactors_ADeletedEventsAndEventDatasFactors_GoWithThem_AndTheOthersKeepTheirOrder()
        {
            await this.SignInAsync();
            var investigationId = await this.CreateInvestigationThroughDialogAsync("Tank overfilled");
            var state = this.Services.GetRequiredService<IInvestigationStateUiService>();
            await state.InitAsync(investigationId);
            var events = this.Services.GetRequiredService<IInvestigationEventUiService>();
            var eventDatas = this.Services.GetRequiredService<IInvestigationEventDataUiService>();
            var gauge = await events.CreateAsync(new() { InvestigationId = investigationId, Description = "Gauge stuck" });
            var needle = await eventDatas.CreateAsync(new() { InvestigationEventId = gauge.InvestigationEventId, Description = "Needle frozen" });
            await eventDatas.CreateAsync(new() { InvestigationEventId = gauge.InvestigationEventId, Description = "Glass fogged" });
            var alarm = await events.CreateAsync(new() { InvestigationId = investigationId, Description = "Alarm ignored" });
            var reading = await eventDatas.CreateAsync(new() { InvestigationEventId = alarm.InvestigationEventId, Description = "High level reading" });
            var valve = await events.CreateAsync(new() { InvestigationId = investigationId, Description = "Valve left open" });
            // As the grid holds it, read with its data tile, which its save sends back.
            await state.RefreshInvestigationAsync();
            alarm = state.Investigation.InvestigationEvents.Single(e => e.Description == "Alarm ignored");
            this.RenderHost();
            foreach (var raised in new[] { gauge, alarm })
            {
                state.SetSelectedEvent(raised);
                await this.AnswerCometFactorDialogAsync(false, "2", "2", "1");
            }

            state.SetSelectedEventData(reading);
            await this.AnswerCometFactorDialogAsync(true, "2", "2", "1");
            state.SetSelectedEvent(valve);
            await this.AnswerCometFactorDialogAsync(false, "2", "2", "1");
            state.SetSelectedEventData(needle);
            await this.AnswerCometFactorDialogAsync(true, "2", "2", "1");

            await events.DeleteAsync(gauge.InvestigationEventId);
            await eventDatas.DeleteAsync(reading.InvestigationEventDataId);
            state.SetSelectedEvent(await events.CreateAsync(new() { InvestigationId = investigationId, Description = "Level unchecked" }));
            await this.AnswerCometFactorDialogAsync(false, "2", "2", "1");

            var cometFactors = this.Services.GetRequiredService<CometFactorsViewModel>();
            await cometFactors.InitAsync(investigationId);
            Assert.Equal(new[] { (2, "Alarm ignored"), (4, "Valve left open"), (5, "Level unchecked") }, cometFactors.CometFactors.Select(f => (f.Number, f.Event?.Description)));
            var rootCauseAnalysis = this.Services.GetRequiredService<RootCauseAnalysisViewModel>();
            await rootCauseAnalysis.InitAsync(investigationId);
            Assert.Equal(new[] { (2, "Alarm ignored"), (4, "Valve left open"), (5, "Level unchecked") }, rootCauseAnalysis.CometFactors.Select(f => (f.Number, f.Event?.Description)));
            await state.RefreshInvestigationAsync();
            Assert.Empty(state.Investigation.InvestigationEvents.SelectMany(e => e.InvestigationEventDatas));
        }

        /// <summary>
        /// With the third-party opt-out on in the settings, "Cf opt out" in a factor's tile menu opens its dialog, whose justification
        /// opts the factor out; on the page loaded again its tile shows it opted out and its menu offers "Cf opt in", which opts it back in.
        /// </summary>
        [Fact]
        public async Task CometFactors_CfOptOutFromTheTileMenu_OptsTheFactorOut_AndAfterAReloadCfOptInOptsItBackIn()
        {
            await this.SignInAsync();
            await this.Services.GetRequiredService<IPdfSettingsUiService>().UpdateValues(new Dictionary<string, string> { ["ThirdPartyCometFactorOptOut"] = "True" });
            var (investigationId, cometFactorId) = await this.CreateInvestigationAsync("Scaffold struck");
            // At the page's address, which its warnings read (an opted-out factor is still listed here).
            this.Services.GetRequiredService<NavigationManager>().NavigateTo($"comet-factors/{investigationId}");
            var page = this.RenderPage<CometFactors>(investigationId);
            ChooseFromTileMenu(page, "Cf opt out");
            this.Host.WaitForAssertion(() => this.Host.Find("textarea").Change("The scaffolder's own crew."), Wait);
            this.ClickInHost("Save");
            await this.WaitForStoreAsync("investigationcometfactor", all => all.Any(c =>
                Text(c, "investigationCometFactorId") == cometFactorId.ToString() && Text(c, "thirdPartyOptOutJustification") == "The scaffolder's own crew."));
            await this.DisposeComponentsAsync();

            page = this.RenderPage<CometFactors>(investigationId);
            page.WaitForAssertion(() => Assert.Equal("The scaffolder's own crew.", page.Find(".cf img[alt='Cf opt out']").GetAttribute("title")), Wait);
            ChooseFromTileMenu(page, "Cf opt in");
            this.ClickInHost("OK");

            await this.WaitForStoreAsync("investigationcometfactor", all => all.Any(c =>
                Text(c, "investigationCometFactorId") == cometFactorId.ToString() && Text(c, "thirdPartyOptOutJustification") == null));
        }

        /// <summary>
        /// /root-cause-analysis lists the root-map library the stand-in holds from its start: a comet factor's category and
        /// sub-category answered Yes, a root map ticked is a root cause of the factor; unticked, it goes.
        /// </summary>
        [Fact]
        public async Task RootCauseAnalysis_ARootMapPickedFromTheLibrary_IsARootCauseOfTheCometFactor_AndUntickingOrAnsweringNoRemovesIt()
        {
            await this.SignInAsync();
            var (investigationId, cometFactorId) = await this.CreateInvestigationAsync("Pump seal leak");
            var rootMapId = this.LibraryId("rootmap", "C1").ToString();
            InvestigationCometFactorNavModel factor = null;
            this.Services.GetRequiredService<IRootCauseAnalysisUiService>().CurrentCometFactorNav.Subscribe(nav => factor = nav);

            var page = this.RenderPage<RootCauseAnalysis>(investigationId);
            page.WaitForAssertion(() => Assert.Contains("Communication Verbal", page.Markup), Wait);
            ClickInPage(page, "Yes");
            page.WaitForAssertion(() => page.Find(".question-and-buttons button:last-child").Click(), Wait);
            // The investigation is its maker's, so the row can be ticked.
            page.WaitForAssertion(() => Assert.False(page.Find(".rootmap-row input[type='checkbox']").HasAttribute("disabled")), Wait);
            page.Find(".rootmap-row input[type='checkbox']").Change(true);

            await this.WaitForStoreAsync("investigationrootcause", all => all.Any(r =>
                Text(r, "investigationCometFactorId") == cometFactorId.ToString() && Text(r, "rootMapId") == rootMapId));
            // The row deletes the root cause its tick made, so it is unticked once it shows that tick done (ticked, enabled again).
            page.WaitForAssertion(() => Assert.True(page.Find(".rootmap-row input[type='checkbox']") is var box && box.HasAttribute("checked") && !box.HasAttribute("disabled")), Wait);
            page.WaitForAssertion(() => page.Find(".rootmap-row input[type='checkbox']").Change(false), Wait);

            await this.WaitForStoreAsync("investigationrootcause", all => !all.Any(r => Text(r, "investigationCometFactorId") == cometFactorId.ToString()));

            // Picked again once the untick is done (the row enabled again), then "No" to its category and the deletion confirmed.
            page.WaitForAssertion(() => Assert.True(page.Find(".rootmap-row input[type='checkbox']") is var box && !box.HasAttribute("checked") && !box.HasAttribute("disabled")), Wait);
            page.WaitForAssertion(() => page.Find(".rootmap-row input[type='checkbox']").Change(true), Wait);
            await this.WaitForStoreAsync("investigationrootcause", all => all.Any(r => Text(r, "investigationCometFactorId") == cometFactorId.ToString()));
            // "No" asks first only once the page has reloaded the factor with its root cause.
            page.WaitForAssertion(() => Assert.True(factor?.Communication), Wait);
            ClickInPage(page, "No");
            this.ClickInHost("Yes");
            await this.WaitForStoreAsync("investigationrootcause", all => !all.Any(r => Text(r, "investigationCometFactorId") == cometFactorId.ToString()));
        }

        [Fact]
        public async Task RootCauseReview_DetailsGivenToARootCause_AreStored()
        {
            await this.SignInAsync();
            var (investigationId, cometFactorId) = await this.CreateInvestigationAsync("Valve left open");
            var rootCauseId = this.SaveRootCause(cometFactorId, "C1", "Procedure not communicated");

            var page = this.RenderPage<RootCauseReview>(investigationId);
            page.WaitForAssertion(() => Assert.Equal("C1", page.Find(".rc-tile p").TextContent.Trim()), Wait);
            // Found and clicked in one go on the renderer: the page reads its comet factors a second time as its parameters are
            // set, drawing the tile anew.
            await page.InvokeAsync(() => page.Find(".rc-tile").Click());
            page.WaitForAssertion(() => page.Find(".e-dialog textarea"), Wait);
            page.Find(".e-dialog textarea").Change("The permit was never briefed.");
            ClickInPage(page, "Save");

            await this.WaitForStoreAsync("investigationrootcause", all => all.Any(r =>
                Text(r, "investigationRootCauseId") == rootCauseId.ToString() && Text(r, "details") == "The permit was never briefed."));
        }

        [Fact]
        public async Task RootCauseAnalysis_ACometFactorWithRootCauseM3_IsTickedUnderManagement()
        {
            await this.SignInAsync();
            var (_, cometFactorId) = await this.CreateInvestigationAsync("Permit skipped");
            this.SaveRootCause(cometFactorId, "M3", "No safe system of work");
            var rootCauseAnalysis = this.Services.GetRequiredService<IRootCauseAnalysisUiService>();
            Dictionary<string, bool> ticked = null;
            rootCauseAnalysis.CheckedCategories.Subscribe(categories => ticked = categories);

            rootCauseAnalysis.LoadSelectedCometFactorNav(await this.Services.GetRequiredService<IInvestigationCometFactorUiService>().GetSingleCometFactor(cometFactorId));
            rootCauseAnalysis.CheckCategoriesAndSubCategories();

            Assert.Equal(new[] { "M", "M_SAF" }, ticked.Where(c => c.Value).Select(c => c.Key));
        }

        [Fact]
        public async Task HumanFactorsAnalysis_ASubStagePickedWithItsEvidence_GivesTheFactorItsFailureStage()
        {
            this.Services.Configure<CometSettings>(settings => settings.HumanFactors = true);
            await this.SignInAsync();
            var (investigationId, cometFactorId) = await this.CreateInvestigationAsync("Wrong valve isolated");
            var cometFactor = this.Api.Store.Get("investigationcometfactor", cometFactorId);
            cometFactor["isHumanFactor"] = true;
            this.Api.Store.Save("investigationcometfactor", cometFactor, cometFactorId);

            var selections = 0;
            this.Services.GetRequiredService<IHumanFactorAnalysisUiService>().CurrentHumanFactor.Subscribe(_ => selections++);

            var page = this.RenderPage<HumanFactorsAnalysis>(investigationId);
            // The page selects the factor anew for each of the two comet factor lists it loads; a
            // pick made before the second would be reset.
            page.WaitForAssertion(() => Assert.Equal(2, selections), Wait);
            // On from the information stage to the decision stage, where a mistake is picked.
            ClickInPage(page, "No");
            page.WaitForAssertion(() => page.Find("input[value='MIS']").Change("MIS"), Wait);
            this.Host.WaitForAssertion(() => this.Host.Find("textarea").Change("Chose the valve from an old drawing."), Wait);
            this.ClickInHost("Save");

            await this.WaitForStoreAsync("investigationcometfactor", all => all.Any(c => Text(c, "investigationCometFactorId") == cometFactorId.ToString()
                && Text(c, "failureStageIdentification") == "DECISION" && Text(c, "failureSubStageIdentification") == "MIS"));
            page.WaitForAssertion(() => Assert.Contains("DECISION - Mistake", page.Markup), Wait);
            Assert.Contains("Performance influencing factors", page.Markup);
            var saved = await this.Services.GetRequiredService<IInvestigationCometFactorUiService>().GetSingleCometFactor(cometFactorId);
            Assert.Equal("DECISION - Mistake", saved.FailureIdentificationDesc);
        }

        /// <summary>
        /// A performance factor chosen HIGH for a human factor whose failure stage is identified is listed under "High impact", and
        /// still is when the page is shown again.
        /// </summary>
        [Fact]
        public async Task HumanFactorsAnalysis_APerformanceFactorChosenHigh_IsListedUnderHighImpact()
        {
            this.Services.Configure<CometSettings>(settings => settings.HumanFactors = true);
            await this.SignInAsync();
            var (investigationId, cometFactorId) = await this.CreateInvestigationAsync("Wrong pump isolated");
            // Its event assessed a human factor, as the comet factor dialog saves it, and its failure stage saved as the page saves it.
            var assessed = this.Api.Store.All("investigationevent").Single(e => Text(e, "investigationId") == investigationId.ToString());
            assessed["isHumanFactor"] = true;
            (await this.Http.PutAsJsonAsync($"investigationevent/{Text(assessed, "investigationEventId")}", assessed)).EnsureSuccessStatusCode();
            var cometFactors = this.Services.GetRequiredService<IInvestigationCometFactorUiService>();
            var humanFactor = await cometFactors.GetSingleCometFactor(cometFactorId);
            (humanFactor.FailureStageIdentification, humanFactor.FailureSubStageIdentification, humanFactor.FailureStageDecisionLogic) = ("DECISION", "MIS", "Chose the pump from an old drawing.");
            await cometFactors.UpdateCometFactor(humanFactor);
            var selections = 0;
            this.Services.GetRequiredService<IHumanFactorAnalysisUiService>().CurrentHumanFactor.Subscribe(_ => selections++);

            var page = this.RenderPage<HumanFactorsAnalysis>(investigationId);
            page.WaitForAssertion(() => Assert.True(selections >= 2), Wait);
            page.WaitForAssertion(() => page.FindAll(".pif-row").First(r => r.TextContent.Contains("Job factor")).QuerySelectorAll("button").First(b => b.TextContent.Trim() == "HIGH").Click(), Wait);
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("section li"), li => li.TextContent.Trim() == "Job factor"), Wait);

            await this.DisposeComponentsAsync();
            selections = 0;
            page = this.RenderPage<HumanFactorsAnalysis>(investigationId);
            page.WaitForAssertion(() => Assert.True(selections >= 2), Wait);
            page.WaitForAssertion(() => Assert.Contains(page.FindAll("section li"), li => li.TextContent.Trim() == "Job factor"), Wait);
        }

        [Theory]
        [InlineData(PifRowViewModel.PifLevel.LOW, false)]
        [InlineData(PifRowViewModel.PifLevel.HIGH, true)]
        public async Task HumanFactorsAnalysis_APerformanceFactorChosenForTheFactor_IsStoredAtItsLevel(PifRowViewModel.PifLevel level, bool isMajor)
        {
            await this.SignInAsync();
            var (investigationId, cometFactorId) = await this.CreateInvestigationAsync("Wrong valve isolated");
            var performanceFactorId = Guid.NewGuid();
            await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(investigationId);
            var row = this.Services.GetRequiredService<PifRowViewModel>();
            row.CometFactorId = cometFactorId;
            row.PerformanceFactor = new PerformanceFactorModel { PerformanceFactorId = performanceFactorId };
            await row.InitAsync();

            await row.OnPifSelected(level);

            Assert.Equal(level, row.SelectedPifLevel);
            Assert.Contains(this.Api.Store.All("cometfactorperformancefactor"), p => Text(p, "investigationCometFactorId") == cometFactorId.ToString()
                && Text(p, "performanceFactorId") == performanceFactorId.ToString() && Text(p, "isMajor") == isMajor.ToString().ToLowerInvariant());
        }

        [Fact]
        public async Task PreventativeAction_AddedToARootCause_IsStoredAgainstIt()
        {
            await this.SignInAsync();
            var (investigationId, cometFactorId) = await this.CreateInvestigationAsync("Guard removed");
            var rootCauseId = Guid.NewGuid();
            this.Api.Store.Save("investigationrootcause", new JsonObject
            {
                ["investigationCometFactorId"] = cometFactorId.ToString(),
                ["rootCause"] = "C1",
                ["description"] = "Procedure not communicated",
                ["details"] = "The permit was never briefed.",
            }, rootCauseId);
            this.RenderHost();
            await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(investigationId);

            _ = this.Host.InvokeAsync(() => this.Services.GetRequiredService<ICometModalUiService>().ShowPreventativeActionModal(cometFactorId, rootCauseId));
            this.WaitForHostText("Procedure not communicated");
            this.Host.Find(".e-combobox input").Change("Brief every permit at the gate");
            this.ClickInHost("Add action");

            await this.WaitForStoreAsync("investigationaction", all => all.Any(a =>
                Text(a, "action") == "Brief every permit at the gate"
                && Text(a, "investigationRootCauseId") == rootCauseId.ToString()
                && Text(a, "investigationId") == investigationId.ToString()));
        }

        [Fact]
        public async Task Actions_ARootCauseShownOnItsCategorysCard_TakesAPreventiveAction()
        {
            await this.SignInAsync();
            var (investigationId, cometFactorId) = await this.CreateInvestigationAsync("Pump started under repair");
            var rootCauseId = this.SaveRootCause(cometFactorId, "M3", "No safe system of work");

            var page = this.RenderPage<Actions>(investigationId);
            page.WaitForAssertion(() => Assert.Contains("M3", page.Find(".actions-card").TextContent), Wait);
            Assert.Contains("Management", page.Find(".actions-card").TextContent);
            // The card may render again between finding its button and clicking it; the click is retried then.
            page.WaitForAssertion(() => page.Find(".actions-card .root-cause-row button").Click(), Wait);
            this.Host.WaitForAssertion(() => this.Host.Find(".e-combobox input").Change("Lock out the pump before work"), Wait);
            this.ClickInHost("Add action");

            await this.WaitForStoreAsync("investigationaction", all => all.Any(a =>
                Text(a, "action") == "Lock out the pump before work" && Text(a, "investigationRootCauseId") == rootCauseId.ToString()));
        }

        /// <summary>
        /// A root cause's action renamed in its edit dialog (opened by the action alone, as the root cause table opens it) keeps its
        /// investigation and root cause.
        /// </summary>
        [Fact]
        public async Task RootCauseAction_RenamedInItsEditDialog_KeepsItsInvestigationAndRootCause()
        {
            await this.SignInAsync();
            var (investigationId, cometFactorId) = await this.CreateInvestigationAsync("Trip on stairs");
            var rootCauseId = (await this.Services.GetRequiredService<IRootCauseUiService>().CreateRootCauseAsync(new InvestigationRootCauseCreateModel
            {
                InvestigationCometFactorId = cometFactorId, RootMapId = this.LibraryId("rootmap", "M3"),
            })).InvestigationRootCauseId;
            this.RenderHost();
            await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(investigationId);
            var modals = this.Services.GetRequiredService<ICometModalUiService>();
            _ = this.Host.InvokeAsync(() => modals.ShowPreventativeActionModal(cometFactorId, rootCauseId));
            this.Host.WaitForAssertion(() => this.Host.Find(".e-combobox input").Change("Fit a handrail"), Wait);
            this.ClickInHost("Add action");
            await this.WaitForStoreAsync("investigationaction", all => all.Any(a => Text(a, "action") == "Fit a handrail"));
            var actionId = Guid.Parse(Text(this.Api.Store.All("investigationaction").Single(a => Text(a, "action") == "Fit a handrail"), "investigationActionId"));

            // The edit dialog opens over the add dialog, which lists the action it added.
            var editing = this.Host.InvokeAsync(() => modals.ShowRootCauseActionModal(actionId));
            this.WaitForHostText("Edit action");
            // Its name box, the last, shows once the action is loaded.
            this.Host.WaitForAssertion(() => Assert.Equal("Fit a handrail", this.Host.FindAll("input[placeholder='Action name*']").Last().GetAttribute("value")), Wait);
            this.Host.FindAll("input[placeholder='Action name*']").Last().Change("Fit a handrail both sides");
            this.ClickInHost("Save changes");
            await editing;

            var action = this.Api.Store.Get("investigationaction", actionId);
            Assert.Equal("Fit a handrail both sides", Text(action, "action"));
            Assert.Equal(investigationId.ToString(), Text(action, "investigationId"));
            Assert.Equal(rootCauseId.ToString(), Text(action, "investigationRootCauseId"));
        }

        [Fact]
        public async Task ActionTracker_ListsTheActionsAddedToTheInvestigation_Open()
        {
            await this.SignInAsync();
            var (investigationId, cometFactorId) = await this.CreateInvestigationAsync("Trip on stairs");
            // Its root cause picked from the root-map library, as the root-cause analysis page picks it.
            var rootCauseId = (await this.Services.GetRequiredService<IRootCauseUiService>().CreateRootCauseAsync(new InvestigationRootCauseCreateModel
            {
                InvestigationCometFactorId = cometFactorId, RootMapId = this.LibraryId("rootmap", "M3"),
            })).InvestigationRootCauseId;
            this.RenderHost();
            await this.Services.GetRequiredService<IInvestigationStateUiService>().InitAsync(investigationId);
            _ = this.Host.InvokeAsync(() => this.Services.GetRequiredService<ICometModalUiService>().ShowPreventativeActionModal(cometFactorId, rootCauseId));
            this.Host.WaitForAssertion(() => this.Host.Find(".e-combobox input").Change("Fit a handrail"), Wait);
            this.ClickInHost("Add action");
            await this.WaitForStoreAsync("investigationaction", all => all.Any(a => Text(a, "action") == "Fit a handrail"));
            // The dialog lists the action it added, read with its Action Tracker record.
            this.Host.WaitForAssertion(() => Assert.Contains(this.Host.FindAll("input"), i => i.GetAttribute("value") == "Fit a handrail"), Wait);

            var page = this.RenderPage<InvestigationActionTracker>(investigationId);

            page.WaitForAssertion(() => Assert.Contains("Fit a handrail", page.Markup), Wait);
            Assert.Contains("OPE", page.FindAll("tr").First(r => r.TextContent.Contains("Fit a handrail")).TextContent);
        }

        [Fact]
        public async Task Action_AddedOnTheActionsPage_IsListedInTheActionTracker_AndClosedThereWithItsCompletionDate()
        {
            await this.SignInAsync();
            var (investigationId, cometFactorId) = await this.CreateInvestigationAsync("Pump started under repair");
            await this.Services.GetRequiredService<IRootCauseUiService>().CreateRootCauseAsync(new InvestigationRootCauseCreateModel
            {
                InvestigationCometFactorId = cometFactorId, RootMapId = this.LibraryId("rootmap", "M3"),
            });
            var actions = this.RenderPage<Actions>(investigationId);
            actions.WaitForAssertion(() => actions.Find(".actions-card .root-cause-row button").Click(), Wait);
            this.Host.WaitForAssertion(() => this.Host.Find(".e-combobox input").Change("Lock out the pump before work"), Wait);
            this.ClickInHost("Add action");
            actions.WaitForAssertion(() => Assert.Contains("1 Preventive", actions.Find(".actions-card").TextContent), Wait);
            this.ClickInHost("Close");

            var tracker = this.Render<ActionsDashboard>();
            tracker.WaitForAssertion(() => Assert.Contains("Lock out the pump before work", tracker.Find("table").TextContent), Wait);
            var row = tracker.FindAll("tr").First(r => r.TextContent.Contains("Lock out the pump before work"));
            Assert.Contains("Pump started under repair", row.TextContent);
            Assert.Contains("OPE", row.TextContent);
            _ = tracker.InvokeAsync(() => tracker.FindAll("button").First(b => b.TextContent.Trim() == "Lock out the pump before work").Click());
            this.ClickInHost("Close action");
            // The update dialog opens over the action's, each with an update box and a Save.
            this.Host.WaitForAssertion(() => Assert.Equal(2, this.Host.FindAll("[placeholder='Update req']").Count), Wait);
            this.Host.FindAll("[placeholder='Update req']").Last().Change("Lock-out added to the permit.");
            await this.Host.InvokeAsync(() => this.Host.FindAll("button").Last(b => b.TextContent.Trim() == "Save").Click());

            await this.WaitForApiAsync("actionentity", all => all.Any(a => Text(a, "name") == "Lock out the pump before work"
                && Text(a, "status") == "CMP" && DateTimeOffset.UtcNow - DateTimeOffset.Parse(Text(a, "completionDate")) < TimeSpan.FromMinutes(1)));
            tracker.WaitForAssertion(() => Assert.Contains("CMP", tracker.FindAll("tr").First(r => r.TextContent.Contains("Lock out the pump before work")).TextContent), Wait);
        }

        [Fact]
        public async Task PreventiveAction_ClosedInTheActionTracker_IsListedWithoutEditAndDelete()
        {
            await this.SignInAsync();
            var (investigationId, cometFactorId) = await this.CreateInvestigationAsync("Guard removed");
            await this.Services.GetRequiredService<IRootCauseUiService>().CreateRootCauseAsync(new InvestigationRootCauseCreateModel
            {
                InvestigationCometFactorId = cometFactorId, RootMapId = this.LibraryId("rootmap", "M3"),
            });
            var actions = this.RenderPage<Actions>(investigationId);
            actions.WaitForAssertion(() => actions.Find(".actions-card .root-cause-row button").Click(), Wait);
            this.Host.WaitForAssertion(() => this.Host.Find(".e-combobox input").Change("Refit the guard"), Wait);
            this.ClickInHost("Add action");
            this.Host.WaitForAssertion(() => Assert.NotNull(this.Host.Find(".action-row .fa-trash")), Wait);
            this.ClickInHost("Close");

            var tracker = this.Render<ActionsDashboard>();
            tracker.WaitForAssertion(() => Assert.Contains("Refit the guard", tracker.Find("table").TextContent), Wait);
            _ = tracker.InvokeAsync(() => tracker.FindAll("button").First(b => b.TextContent.Trim() == "Refit the guard").Click());
            this.ClickInHost("Close action");
            this.Host.WaitForAssertion(() => Assert.Equal(2, this.Host.FindAll("[placeholder='Update req']").Count), Wait);
            this.Host.FindAll("[placeholder='Update req']").Last().Change("Guard refitted.");
            await this.Host.InvokeAsync(() => this.Host.FindAll("button").Last(b => b.TextContent.Trim() == "Save").Click());
            await this.WaitForApiAsync("actionentity", all => all.Any(a => Text(a, "name") == "Refit the guard" && Text(a, "status") == "CMP"));

            // Back on the actions page, the root cause's dialog lists the closed action with neither icon.
            await this.DisposeComponentsAsync();
            actions = this.RenderPage<Actions>(investigationId);
            actions.WaitForAssertion(() => actions.Find(".actions-card .root-cause-row button").Click(), Wait);
            this.Host.WaitForAssertion(() =>
            {
                Assert.Contains("Refit the guard", this.Host.Find(".action-row").TextContent);
                Assert.Empty(this.Host.FindAll(".action-row i"));
            }, Wait);
        }

        [Fact]
        public async Task Summary_ShowsWhatWasEntered()
        {
            await this.SignInAsync();
            var (investigationId, _) = await this.CreateInvestigationAsync("Crane overload");

            var page = this.RenderPage<Summary>(investigationId);

            page.WaitForAssertion(() => Assert.Contains("Crane overload", page.Markup), Wait);
        }

        [Fact]
        public async Task ReviewAndApproval_WithApprovalSwitchedOff_SaysSoAndLeadsBackToTheSidGrid()
        {
            await this.SignInAsync();
            var (investigationId, _) = await this.CreateInvestigationAsync("Vehicle reversing");

            var page = this.RenderPage<InvestigationReviewAndApproval>(investigationId);

            page.WaitForAssertion(() => Assert.Contains("Approval workflow disabled", page.Markup), Wait);
            page.FindAll("button").First(b => b.TextContent.Trim() == "Back to step 1").Click();

            page.WaitForAssertion(() => Assert.EndsWith($"sid-grid/{investigationId}", this.Services.GetRequiredService<NavigationManager>().Uri), Wait);
        }

        /// <summary>
        /// Opens the comet factor dialog on the selected event or event data, as its tile does, and answers its questions in turn; a
        /// factor answered "No" is removed.
        /// </summary>
        private async Task AnswerCometFactorDialogAsync(bool eventDataMode, params string[] answers)
        {
            var answering = this.Host.InvokeAsync(() => this.Services.GetRequiredService<ICometModalUiService>().ShowCometFactorEventModal(eventDataMode));
            foreach (var (answer, question) in answers.Select((a, i) => (a, i + 1)))
            {
                this.Host.WaitForAssertion(() => Assert.NotNull(this.Host.Find($"input[name='cfQuestion{question}'][value='{answer}']")), Wait);
                await this.Host.InvokeAsync(() => this.Host.Find($"input[name='cfQuestion{question}'][value='{answer}']").Change(answer));
            }

            if (answers is ["1"])
            {
                this.ClickInHost("Remove");
            }

            await answering;
        }

        /// <summary>Opens the factor's tile menu and picks its opt-out item, once it reads the given text.</summary>
        private static void ChooseFromTileMenu(IRenderedComponent<CometFactors> page, string text)
        {
            page.WaitForAssertion(() => page.Find("button.e-contextmenu-toggle").Click(), Wait);
            page.WaitForAssertion(() => Assert.Equal(text, page.Find("li#thirdpartyoptout").TextContent.Trim()), Wait);
            page.Find("li#thirdpartyoptout").Click();
        }

        /// <summary>
        /// A root cause of the comet factor on the library's root map of the given code, with its details given; as the client
        /// creates a root cause, it names its root map, which the server reads with it.
        /// </summary>
        private Guid SaveRootCause(Guid cometFactorId, string code, string description)
        {
            var rootCauseId = Guid.NewGuid();
            this.Api.Store.Save("investigationrootcause", new JsonObject
            {
                ["investigationCometFactorId"] = cometFactorId.ToString(),
                ["rootMapId"] = this.LibraryId("rootmap", code).ToString(),
                ["description"] = description,
                ["details"] = "Seen on the permit board.",
            }, rootCauseId);
            return rootCauseId;
        }
    }
}
