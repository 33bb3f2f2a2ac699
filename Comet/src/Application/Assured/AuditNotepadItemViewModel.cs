/*
 * Keeps one notepad item in step with the note stored for the current finding under the item's
 * code. Init subscribes to the finding service's CurrentFinding stream, and SetStateAsync supplies
 * the title, details and code from a root map. Either order works, because a finding change
 * reloads only once the code is known, and SetStateAsync loads whenever a finding id is held.
 * OnInfluenceSelected turns an influence choice into a create, update or delete of the note.
 * SaveNotePadItem writes the held note's evidence and questions back.
 */
using Comet.Application.Assured.Services.Interfaces;
using Comet.Common.Enums;
using Comet.Model.AuditFindingNote;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.NotepadRootMap;
using Comet.Shared.Abstractions;
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace Comet.Application.Assured
{
    public class AuditNotepadItemViewModel : ViewModelBase, IDisposable
    {
        #region Private
        private readonly IFindingUiService findingUiService;

        private Guid findingId;
        /// <summary>
        /// Holds the CurrentFinding subscription made by Init, released by Dispose.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new();
        #endregion

        #region Properties

        public AuditFindingNoteModel NoteModel
        {
            get => noteModel;
            set => SetValue(ref noteModel, value);
        }
        private AuditFindingNoteModel noteModel;
        
        public InfluenceEnum.Influence SelectedInfluence
        {
            get => selectedInfluence;
            set => SetValue(ref selectedInfluence, value);
        }
        private InfluenceEnum.Influence selectedInfluence;

        public string Title
        {
            get => title;
            set => SetValue(ref title, value);
        }
        private string title;

        public string Details
        {
            get => details;
            set => SetValue(ref details, value);
        }
        private string details;
        
        /// <summary>
        /// Root map code naming which note of the finding this item shows; null until SetStateAsync
        /// runs.
        /// </summary>
        private string code;
        #endregion

        #region Constructor
        public AuditNotepadItemViewModel(IFindingUiService findingUiService)
        {
            this.findingUiService = findingUiService;
        }
        #endregion

        #region Public Methods

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        public void Init()
        {
            subscriptionSink.Add(findingUiService.CurrentFinding.Subscribe(OnNextCurrentFinding));
        }

        public async Task SetStateAsync(NotepadRootMapModel rootMap)
        {
            Title = rootMap.Title;
            Details = rootMap.SubQuestion;
            code = rootMap.Code;
            await GetNotpadItem();
        }

        /// <summary>
        /// The finding id is tracked here. Switching findings clears the loaded note and reloads it
        /// once the code is set.
        /// </summary>
        public void OnNextCurrentFinding(AuditSectionQuestionFindingModel incomingCurrentFinding)
        {
            // Example: the same finding pushed twice keeps its loaded note. A different id clears
            // NoteModel, then refetches only if SetStateAsync has already set the code. The reload
            // is not awaited, so the stream callback returns at once.
            var previousFindingId = findingId;
            findingId = incomingCurrentFinding.AuditSectionQuestionFindingId;
            if (findingId != previousFindingId)
            {
                NoteModel = null;
                if (code != null)
                {
                    _ = GetNotpadItem();
                }
            }
        }

        public async Task GetNotpadItem()
        {
            // With no finding yet (Guid.Empty) nothing is fetched and NoteModel keeps its current
            // value. SelectedInfluence is then derived from whatever note is held, falling back to
            // None.
            if (findingId != Guid.Empty)
            {
                NoteModel = await findingUiService.GetFindingNoteByCode(findingId, code);
            }
            if (NoteModel != null) {
                SelectedInfluence = NoteModel.Influence;
            } else
            {
                SelectedInfluence = InfluenceEnum.Influence.None;

            }
        }

        public async Task OnInfluenceSelected(InfluenceEnum.Influence selectedInfluence)
        {
            // Picking the influence already selected does nothing, and with no finding id the
            // choice is dropped without changing SelectedInfluence.
            if (SelectedInfluence == selectedInfluence) {
                return;
            }
            if (findingId != Guid.Empty)
            {
                var updateModel = new AuditFindingNoteUpdateModel();
                updateModel.AuditSectionQuestionFindingId = findingId;
                updateModel.Code = code;
                updateModel.Influence = SelectedInfluence;

                // None deletes an existing note. Support and Work create a note when none is held,
                // or update the held one, carrying over its Evidence and Questions. Any other enum
                // value leaves the store untouched.
                switch (selectedInfluence)
                {
                    case InfluenceEnum.Influence.None:
                        if (NoteModel != null)
                        {
                            await findingUiService.DeleteAuditFindingNote(NoteModel.AuditFindingNoteId);
                        }
                        break;
                    case InfluenceEnum.Influence.Support:
                        updateModel.Influence = InfluenceEnum.Influence.Support;
                        if (NoteModel == null)
                        {
                            await findingUiService.CreateAuditFindingNote(updateModel);
                        }
                        else
                        {
                            updateModel.Evidence = NoteModel.Evidence;
                            updateModel.Questions = NoteModel.Questions;
                            await findingUiService.UpdateAuditFindingNote(NoteModel.AuditFindingNoteId, updateModel);
                        }
                        break;
                    case InfluenceEnum.Influence.Work:
                        updateModel.Influence = InfluenceEnum.Influence.Work;
                        if (NoteModel == null)
                        {
                            await findingUiService.CreateAuditFindingNote(updateModel);
                        }
                        else
                        {
                            updateModel.Evidence = NoteModel.Evidence;
                            updateModel.Questions = NoteModel.Questions;
                            await findingUiService.UpdateAuditFindingNote(NoteModel.AuditFindingNoteId, updateModel);
                        }
                        break;
                }
                // SelectedInfluence is set only after the store call, and the reload then resyncs
                // NoteModel and SelectedInfluence with what the service returns.
                SelectedInfluence = selectedInfluence;
                await GetNotpadItem();
            }
        }

        public async Task SaveNotePadItem()
        {
            // Without a loaded note there is nothing to update, so nothing is sent.
            if (NoteModel != null) {
                var updateModel = new AuditFindingNoteUpdateModel() { AuditSectionQuestionFindingId = findingId, Code = code, Influence = SelectedInfluence, Evidence = NoteModel.Evidence, Questions = NoteModel.Questions };
                await findingUiService.UpdateAuditFindingNote(NoteModel.AuditFindingNoteId, updateModel);
            }
        }
        #endregion
       
    }
}
