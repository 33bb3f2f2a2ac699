/*
 * Backs one notepad row for a root map within an event. InitAsync copies the root map's display
 * fields and looks up any existing note by event and code. From that lookup it sets the checked
 * state, evidence and note id, and reports the row's sub-category to the shared notepad service as
 * checked or unchecked. HandleCheck creates a note when the box is ticked, or, after a yes/no
 * confirmation, cascade-deletes it when the box is unticked, again reporting the sub-category.
 * SendModelForEvaluation pushes the current evidence, and both it and HandleCheck finish by
 * refreshing the investigation state.
 */
using System;
using System.Threading.Tasks;
using Comet.Application.CometLite.Models;
using Comet.Application.CometLite.Services.Interfaces;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common.Constants;
using Comet.Model.Models;
using Comet.Model.Models.CometLiteNote;
using Comet.Model.NotepadRootMap;
using Comet.Model.User;
using Comet.Resources.InvestigateModule.Investigation.DiscoverAndAnalyse;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Syncfusion.Blazor.Buttons;

namespace Comet.Application.CometLite.Notepad.RootMapRow
{
    public class NotepadRootMapRowViewModel : ViewModelBase
    {
        private readonly ICometLiteNotepadUiService cometLiteNotepadUiService;
        private readonly ICometModalUiService cometModalUiService;
        private readonly IInvestigationStateUiService investigationStateUiService;
        
        private Guid notepadRootMapId;
        /// <summary>
        /// Guid.Empty until a note is found or added, and sent unchanged in every edit model built
        /// by this row.
        /// </summary>
        private Guid cometLiteNoteId;
        private Guid eventId;
        
        private bool isChecked;

        private string code;
        
        private string details;
        
        private string evidence;
        
        private string guidance;
        
        private string title;

        public NotepadRootMapRowViewModel(ICometLiteNotepadUiService cometLiteNotepadUiService, ICometModalUiService cometModalUiService, IInvestigationStateUiService investigationStateUiService)
        {
            this.cometLiteNotepadUiService = cometLiteNotepadUiService;
            this.cometModalUiService = cometModalUiService;
            this.investigationStateUiService = investigationStateUiService;
        }

        public string Code
        {
            get => code;
            set => SetValue(ref code, value);
        }

        public string Details
        {
            get => details;
            set => SetValue(ref details, value);
        }

        public string Evidence
        {
            get => evidence;
            set => SetValue(ref evidence, value);
        }

        public string Guidance
        {
            get => guidance;
            set => SetValue(ref guidance, value);
        }

        public bool IsChecked
        {
            get => isChecked;
            set => SetValue(ref isChecked, value);
        }

        public string Title
        {
            get => title;
            set => SetValue(ref title, value);
        }
        
        /// <summary>
        /// Fetches the note stored for this code in the given event; InitAsync treats null or an
        /// empty id as no note.
        /// </summary>
        public async Task<CometLiteNoteModel> GetCometLiteNote(Guid eventId, string code)
        {
            return await cometLiteNotepadUiService.GetCometLiteNoteForNotepadRowByCode(eventId, code);
        }

        public async Task HandleCheck(Syncfusion.Blazor.Buttons.ChangeEventArgs<bool> args)
        {
            // The checkbox's new value decides the path: true adds a note, false asks before
            // deleting.
            if (args.Checked)
            {
                IsChecked = true;

                var model = new CometLiteNoteEditModel
                {
                    CometLiteNoteId = cometLiteNoteId, NotepadRootMapId = notepadRootMapId, InvestigationEventId = eventId, Code = Code,
                    Evidence = Evidence,
                };

                // Keeps the returned id so a later untick or evidence update refers to the newly
                // added note.
                cometLiteNoteId = await cometLiteNotepadUiService.AddCometLiteNote(model);
                


                // The sub-category derived from the row code is reported as checked to the notepad
                // service.
                cometLiteNotepadUiService.UpdateCheckedNotepadSubCategories(new(RootCauseConstant.SetSubCategoryFromNotepadCode(Code), true));
            }
            else
            {
                // The title joins the delete-notes text and the row title with a space; on a no
                // answer, no state in this view model changes.
                if (await cometModalUiService.ConfirmYesNoAsync(Comet.Resources.InvestigateModule.Investigation.DiscoverAndAnalyse.DiscoverAndAnalyse.DeleteNotes + " " + Title, Comet.Resources.InvestigateModule.Investigation.DiscoverAndAnalyse.DiscoverAndAnalyse.DeleteNotesText))
                {
                    // Deletes by the stored note id, which comes from InitAsync or from the
                    // earlier add.
                    await cometLiteNotepadUiService.CascadeDeleteCometLiteNote(cometLiteNoteId);

                    IsChecked = false;
                    Evidence = string.Empty;

                    cometLiteNotepadUiService.UpdateCheckedNotepadSubCategories(new(RootCauseConstant.SetSubCategoryFromNotepadCode(Code), false));
                }
            }
            
            // Runs on every path, including a declined delete.
            await investigationStateUiService.RefreshInvestigationAsync();
        }
        
        public async Task InitAsync(NotepadRootMapModel rootMap, Guid eventId)
        {
            notepadRootMapId = rootMap.NotepadRootMapId;
            this.eventId = eventId;
            Code = rootMap.Code;
            Guidance = rootMap.Guidance;
            Title = rootMap.Title;
            Details = rootMap.SubQuestion;

            var note = await GetCometLiteNote(eventId, rootMap.Code);
            // A note counts as existing only when it has a non-empty id; otherwise the fields are
            // reset so a reused view model carries nothing over.
            if (note is not null && note.CometLiteNoteId != Guid.Empty)
            {
                cometLiteNoteId = note.CometLiteNoteId;
                Evidence = note.Evidence;
                IsChecked = true;
                
                // Each InitAsync reports the code's sub-category, true here and false below, so
                // the shared state matches every loaded row.
                cometLiteNotepadUiService.UpdateCheckedNotepadSubCategories(new(RootCauseConstant.SetSubCategoryFromNotepadCode(Code), true));
            }
            else
            {
                IsChecked = false;
                cometLiteNoteId = Guid.Empty;
                Evidence = string.Empty;
                
                cometLiteNotepadUiService.UpdateCheckedNotepadSubCategories(new(RootCauseConstant.SetSubCategoryFromNotepadCode(Code), false));
            }
        }

        public async Task SendModelForEvaluation()
        {
            var model = new CometLiteNoteEditModel
            {
                CometLiteNoteId = cometLiteNoteId, NotepadRootMapId = notepadRootMapId, InvestigationEventId = eventId, Code = Code,
                Evidence = Evidence,
            };
            
            // The edit model carries the current id and evidence, and the note id is not updated
            // from this call.
            await cometLiteNotepadUiService.CreateUpdateOrDeleteCometLiteNote(model);
            await investigationStateUiService.RefreshInvestigationAsync();
        }
    }
}
