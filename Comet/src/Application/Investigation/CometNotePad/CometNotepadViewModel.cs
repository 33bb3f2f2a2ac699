/*
 * Holds the notepad's state: root maps loaded through a UI service, notes supplied by the
 * component, and a flag that is true only when both lists have items. InitAsync subscribes to the
 * current investigation stream and then loads root maps for whatever investigation id it holds at
 * that moment. SetNotes replaces the notes and recomputes the flag. Setters go through SetValue so
 * that PropertyChanged reaches the component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Model.AuditFindingNote;
using Comet.Model.Investigation;
using Comet.Model.NotepadRootMap;
using Comet.Shared.Abstractions;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Application.Assured.Services.Interfaces;

namespace Comet.Application.Investigation.CometNotePad
{
    public class CometNotepadViewModel : ViewModelBase
    {
        #region Dependancy Injection
        private readonly IInvestigationStateUiService investigationStateUiService;
        private readonly ICometNotepadUiService cometNotepadUiService;
        #endregion

        #region Private Fields

        private bool rootMapsAndNotesLoaded;
        private List<NotepadRootMapModel> rootMaps;
        private List<AuditFindingNoteModel> notes;

        #endregion
        #region Other Fields

        /// <summary>
        /// Collects the investigation subscription made in InitAsync so it can be disposed as a
        /// group.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new();

        /// <summary>
        /// Holds its default value until the subscription delivers an investigation.
        /// </summary>
        private Guid investigationId;

        #endregion

        #region Constructor

        public CometNotepadViewModel(ICometNotepadUiService cometNotepadUiService, IInvestigationStateUiService investigationStateUiService)
        {
            this.cometNotepadUiService = cometNotepadUiService;
            this.investigationStateUiService = investigationStateUiService;
        }
        #endregion

        #region Properties

        public List<NotepadRootMapModel> RootMaps
        {
            get => rootMaps;
            set => SetValue(ref rootMaps, value, true);
        }

        public List<AuditFindingNoteModel> Notes
        {
            get => notes;
            set => SetValue(ref notes, value, true);
        }

        public bool RootMapsAndNotesLoaded
        {
            get => rootMapsAndNotesLoaded;
            set => SetValue(ref rootMapsAndNotesLoaded, value);
        }

        #endregion

        #region Methods

        public async Task InitAsync()
        {
            subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextCurrentInvestigation));
            // Uses the id held at this point, so an investigation that arrives later does not
            // reload the maps.
            RootMaps = await cometNotepadUiService.LoadNotepadRootMaps(investigationId);
        }

        public void SetNotes(List<AuditFindingNoteModel> notes)
        {
            Notes = notes;
            // For example, null notes give false, because null == true is false, and three notes
            // with an empty RootMaps list also give false. The flag is computed only here, so it
            // reflects RootMaps as of this call.
            RootMapsAndNotesLoaded = Notes?.Any() == true && RootMaps?.Any() == true;
        }

        private void OnNextCurrentInvestigation(InvestigationModel incomingInvestigationModel)
        {
            // Only records the id; in this class it is read solely by the load in InitAsync.
            this.investigationId = incomingInvestigationModel.InvestigationId;
        }

        #endregion
    }
}
