/*
 * Checks two COMET Lite rules directly against services taken from the test container, without
 * rendering a page. The view model theory passes one investigation per row into the discover and
 * analyse view model and reads whether it became editable. The note theory saves a note through
 * the notepad UI service, then reads the API's store. It checks that exactly one note exists for
 * the event, whether or not a note was there before.
 */
using Comet.Application.CometLite.DiscoverAndAnalyse;
using Comet.Application.CometLite.Models;
using Comet.Application.CometLite.Services.Interfaces;
using Comet.Model.Investigation;
using Comet.Model.InvestigationEvent;
using Comet.Tests.Administration;
using Comet.Tests.Infrastructure;
using Xunit;
using Microsoft.Extensions.DependencyInjection;

namespace Comet.Tests.CometLite
{
    /// <summary>
    /// What may be edited when in COMET Lite: discover and analyse is editable only for an open,
    /// live investigation led by the user; a note's text saved updates the row's note, or creates it.
    /// </summary>
    public class CometLiteRulesTests : AdminPageTests
    {
        public CometLiteRulesTests(ApiServer api) : base(api)
        {
        }

        /// <summary>
        /// Only the first row is editable; each other row breaks one condition: a CLS status, a
        /// user who is not the investigator, an archived investigation or a deleted one.
        /// </summary>
        [Theory]
        [InlineData("OPE", true, false, false, true)]
        [InlineData("CLS", true, false, false, false)]
        [InlineData("OPE", false, false, false, false)]
        [InlineData("OPE", true, true, false, false)]
        [InlineData("OPE", true, false, true, false)]
        public void DiscoverAndAnalyse_IsEditableOnlyWhileOpenLiveAndLed(string status, bool isInvestigator, bool archived, bool deleted, bool editable)
        {
            var viewModel = this.Services.GetRequiredService<DiscoverAndAnalyseViewModel>();

            // Every row passes an investigation with a single event, and the result must report
            // EventIdLoaded whatever its edit state.
            viewModel.OnNextInvestigation(new InvestigationModel
            {
                InvestigationId = Guid.NewGuid(),
                Status = status,
                IsInvestigator = isInvestigator,
                Archived = archived,
                IsDeleted = deleted,
                InvestigationEvents = new List<InvestigationEventModel> { new() { InvestigationEventId = Guid.NewGuid() } },
            });

            Assert.Equal(editable, viewModel.IsEdit);
            Assert.True(viewModel.EventIdLoaded);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task NoteSaved_UpdatesTheNoteItHas_OrCreatesOne(bool existing)
        {
            await this.SignInAsync();
            var eventId = Guid.NewGuid();
            var rootMapId = Guid.NewGuid();
            // When existing is true, a note is first created for the same event and root map with
            // other text, and its id is passed to the save.
            var noteId = existing
                ? Guid.Parse(Text(await this.CreateAsync("cometlitenote", new { investigationEventId = eventId, notepadRootMapId = rootMapId, evidence = "First note" }), "cometLiteNoteId"))
                : Guid.Empty;

            // Both cases send the same edit model with new text and the same root map; only the
            // note id differs.
            await this.Services.GetRequiredService<ICometLiteNotepadUiService>().CreateUpdateOrDeleteCometLiteNote(new CometLiteNoteEditModel
            {
                CometLiteNoteId = noteId, NotepadRootMapId = rootMapId, InvestigationEventId = eventId, Code = "C1", Evidence = "Permit was not signed",
            });

            // Single fails if the save added a second note beside an existing one or stored none;
            // the evidence check then shows the text was replaced.
            var notes = this.Api.Store.All("cometlitenote").Where(n => Text(n, "investigationEventId") == eventId.ToString()).ToList();
            var note = Assert.Single(notes);
            Assert.Equal("Permit was not signed", Text(note, "evidence"));
            Assert.Equal(rootMapId.ToString(), Text(note, "notepadRootMapId"));
        }
    }
}
