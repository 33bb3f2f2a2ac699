/*
 * Gives the finding screens one place to reach the finding, document, action, note, user, type and
 * notepad REST services and the finding modals. Most methods forward a single call and return its
 * result. It also keeps state: LoadCurrentFinding records the latest finding and pushes it to
 * CurrentFinding, and the action methods reload that finding's actions into CurrentActions after
 * each add, update or delete. Each stream is a ReplaySubject of size one, so a subscriber joining
 * later receives the most recent value at once.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common.Enums;
using Comet.Model.Action;
using Comet.Model.AuditFindingNote;
using Comet.Model.AuditFindingType;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.AuditSectionQuestionFindingDocument;
using Comet.Model.Models.AssuredAction;
using Comet.Model.Models.AuditSectionQuestionFinding;
using Comet.Model.NotepadRootMap;
using Comet.Model.User;
using Comet.RestServices.Interfaces;
using Comet.Services.Interfaces;
using Comet.Shared.Abstractions;
using System.Net.Http;
using Comet.Assured.Services.Interfaces;

namespace Comet.Application.Assured.Services
{
    public class FindingUiService : IFindingUiService, IUiService
    {
        private readonly IAssuredModalUiService assuredModalUiService;
        private readonly IInvestigationStateUiService investigationStateUiService;
        private readonly IAuditFindingNoteRestService auditFindingNoteRestService;
        private readonly IAuditSectionQuestionFindingRestService auditSectionQuestionFindingRestService;
        private readonly IAuditSectionQuestionFindingDocumentRestService auditSectionQuestionFindingDocumentRestService;
        private readonly IAssuredActionRestService assuredActionRestService;
        private readonly IUserRestService userRestService;
        private readonly IAuditFindingTypeRestService auditFindingTypeRestService;
        private readonly INotepadRootMapRestService notepadRootMapRestService;
        private readonly IActionEntityRestService actionEntityRestService;

        /// <summary>
        /// Set only by LoadCurrentFinding; LoadFindingActions uses its id, so action changes are
        /// not republished until a finding has been loaded.
        /// </summary>
        private AuditSectionQuestionFindingModel latestFinding;

        /// <summary>
        /// Buffer size 1: each new subscriber immediately gets the last value pushed, and older
        /// values are dropped.
        /// </summary>
        private ReplaySubject<AuditSectionQuestionFindingModel> currentFindingSubject = new ReplaySubject<AuditSectionQuestionFindingModel>(1);
        private ReplaySubject<List<AssuredActionModel>> currentActionsSubject = new ReplaySubject<List<AssuredActionModel>>(1);
        private ReplaySubject<List<AuditSectionQuestionFindingDocumentModel>> currentFindingDocumentsSubject = new ReplaySubject<List<AuditSectionQuestionFindingDocumentModel>>(1);
        private ReplaySubject<FindingDetailsModel> currentFindingDetails = new ReplaySubject<FindingDetailsModel>(1);

        public FindingUiService(IAssuredModalUiService assuredModalUiService, IInvestigationStateUiService investigationStateUiService, IAuditSectionQuestionFindingRestService auditSectionQuestionFindingRestService,
            IAuditSectionQuestionFindingDocumentRestService auditSectionQuestionFindingDocumentRestService, IAuditFindingNoteRestService auditFindingNoteRestService,
            IAssuredActionRestService assuredActionRestService, IUserRestService userRestService, IAuditFindingTypeRestService auditFindingTypeRestService, 
            INotepadRootMapRestService notepadRootMapRestService, IActionEntityRestService actionEntityRestService)
        {
            this.assuredModalUiService = assuredModalUiService;
            this.auditSectionQuestionFindingRestService = auditSectionQuestionFindingRestService;
            this.auditSectionQuestionFindingDocumentRestService = auditSectionQuestionFindingDocumentRestService;
            this.investigationStateUiService = investigationStateUiService;
            this.auditFindingNoteRestService = auditFindingNoteRestService;
            this.assuredActionRestService = assuredActionRestService;
            this.userRestService = userRestService;
            this.auditFindingTypeRestService = auditFindingTypeRestService;
            this.notepadRootMapRestService = notepadRootMapRestService;
            this.actionEntityRestService = actionEntityRestService;
        }

        /// <summary>
        /// AsObservable hides the subject, so callers can subscribe but cannot push values.
        /// </summary>
        public IObservable<AuditSectionQuestionFindingModel> CurrentFinding { get => currentFindingSubject.AsObservable(); }
        public IObservable<List<AssuredActionModel>> CurrentActions { get => currentActionsSubject.AsObservable(); }
        public IObservable<List<AuditSectionQuestionFindingDocumentModel>> CurrentFindingDcuments { get => currentFindingDocumentsSubject.AsObservable(); }

        /// <summary>
        /// The finding is stored before it is published, so a subscriber that reacts by calling
        /// LoadFindingActions already sees it as latestFinding.
        /// </summary>
        public void LoadCurrentFinding(AuditSectionQuestionFindingModel finding)
        {
            latestFinding = finding;
            currentFindingSubject.OnNext(finding);
        }

        public async Task ShowFindingModal(AuditSectionQuestionFindingModel finding)
        {
            await assuredModalUiService.ShowFindingModal(finding, false);
        }

        /// <summary>
        /// Returns the details directly without publishing them to any stream.
        /// </summary>
        public async Task<FindingDetailsModel> GetCurrentFindingDetails(Guid findingId)
        {
            return await auditSectionQuestionFindingRestService.GetFindingDetails(findingId);
        }

        #region Finding Document

        public async Task DeleteDocumentAsync(Guid documentId)
        {
            await auditSectionQuestionFindingDocumentRestService.DeleteAsync(documentId);

            // Deleting refreshes the investigation state rather than the finding documents stream;
            // LoadCurrentFindingDocumentsByFindingIdAsync is what republishes that stream.
            await investigationStateUiService.RefreshInvestigationAsync();
        }

        public Task<byte[]> GetFileBytesAsync(Guid documentId)
        {
            return auditSectionQuestionFindingDocumentRestService.DownloadFileByte(documentId);
        }

        public async Task ShowRemedialActionModal(Guid findingId)
        {
            await assuredModalUiService.ShowRemedialActionModal(findingId);
        }

        #endregion Finding Document

        #region Finding Actions

        /// <summary>
        /// Posts the action, then reloads the actions of latestFinding into CurrentActions before
        /// returning the created model.
        /// </summary>
        public async Task<AssuredActionModel> AddRemedialAction(AssuredActionUpdateModel createModel)
        {
            AssuredActionModel model;

            model = await assuredActionRestService.PostAsync(createModel);

            await LoadFindingActions();

            return model;
        }

        /// <summary>
        /// Does nothing while no finding has been loaded; otherwise fetches actions by the latest
        /// finding's AuditSectionQuestionFindingId and replaces the value in CurrentActions.
        /// </summary>
        public async Task LoadFindingActions()
        {
            if (latestFinding != null)
            {
                var actions = await assuredActionRestService.GetByFindingIdAsync(latestFinding.AuditSectionQuestionFindingId);

                currentActionsSubject.OnNext(actions);
            }
        }

        public async Task<List<UserModel>> GetAllUsers()
        {
            return await userRestService.GetAllAsync();
        }
        #endregion Finding Actions

        /// <summary>
        /// Deletes, then republishes the action list so subscribers stop showing the removed
        /// action.
        /// </summary>
        public async Task DeleteRemedialActionAsync(Guid actionId)
        {
            await assuredActionRestService.DeleteAsync(actionId);

            await LoadFindingActions();
        }

        public async Task<AuditSectionQuestionFindingDocumentModel> UploadFileAsync(Guid findingId, MultipartFormDataContent content)
        {
            return await auditSectionQuestionFindingDocumentRestService.UploadFile(findingId, content);
        }

        public async Task<List<AuditSectionQuestionFindingDocumentModel>> GetDocumentsByFindingIdAsync(Guid findingId)
        {
           return await auditSectionQuestionFindingDocumentRestService.GetByAuditQuestionFinding(findingId);
        }

        public async Task<AuditSectionQuestionFindingModel> CreateFindingAsync(AuditSectionQuestionFindingModel createModel)
        {
           return await auditSectionQuestionFindingRestService.PostAsync(createModel);
        }

        public async Task<AuditSectionQuestionFindingModel> UpdateFindingAsync(AuditSectionQuestionFindingModel updateModel)
        {
           // The model's own AuditSectionQuestionFindingId supplies the id for the PUT, so it must
           // be set on updateModel.
           return await auditSectionQuestionFindingRestService.PutAsync(updateModel.AuditSectionQuestionFindingId, updateModel);
        }

        public async Task DeleteFindingAsync(Guid findingId)
        {
            await auditSectionQuestionFindingRestService.DeleteAsync(findingId);
        }

        public async Task<List<AuditFindingTypeModel>> GetFindingTypes()
        {
           return await auditFindingTypeRestService.GetAllAsync();
        }

        public async Task<List<AuditFindingNoteModel>> GetFindingNotes(Guid findingId)
        {
            return await auditFindingNoteRestService.GetByFinding(findingId);
        }

        public async Task<AuditFindingNoteModel> GetFindingNoteByCode(Guid findingId, string code)
        {
            return await auditFindingNoteRestService.GetByFindingAndCode(findingId, code);
        }

        public async Task<List<NotepadRootMapModel>> GetNotepadRootMaps(CometTabIndexEnum.CometTabIndex tab, Guid auditId)
        {
            return await notepadRootMapRestService.GetByNavigationPosition(tab, auditId);
        }

        public async Task DeleteAuditFindingNote(Guid noteId)
        {
            await auditFindingNoteRestService.DeleteAsync(noteId);
        }

        public async Task CreateAuditFindingNote(AuditFindingNoteUpdateModel noteUpdateModel)
        {
            await auditFindingNoteRestService.PostAsync(noteUpdateModel);
        }

        /// <summary>
        /// Note updates take the id separately from the update model, unlike UpdateFindingAsync,
        /// which reads the id from its model.
        /// </summary>
        public async Task UpdateAuditFindingNote(Guid noteId, AuditFindingNoteUpdateModel noteUpdateModel)
        {
            await auditFindingNoteRestService.PutAsync(noteId, noteUpdateModel);
        }

        public async Task<List<List<NotepadRootMapModel>>> GetCategorisedNotepadRootMaps(Guid auditId)
        {
            return await notepadRootMapRestService.GetCategorisedNotepadRootMaps(auditId);
        }

        /// <summary>
        /// Updates go through the action entity service keyed by ActionEntityId, while adds and
        /// deletes use the assured action service; the list is reloaded the same way afterwards.
        /// </summary>
        public async Task UpdateRemedialAction(ActionUpdateModel updateModel)
        {
             await actionEntityRestService.PutAsync(updateModel.ActionEntityId, updateModel);

            await LoadFindingActions();
        }

        /// <summary>
        /// Fetches the same list as GetDocumentsByFindingIdAsync but publishes it to
        /// CurrentFindingDcuments instead of returning it.
        /// </summary>
        public async Task LoadCurrentFindingDocumentsByFindingIdAsync(Guid findingId)
        {
            var data = await auditSectionQuestionFindingDocumentRestService.GetByAuditQuestionFinding(findingId);
            currentFindingDocumentsSubject.OnNext(data);
        }

        /// <summary>
        /// Publishes to the details subject, whose latest value is replayed to later subscribers,
        /// whereas GetCurrentFindingDetails only returns what it fetches.
        /// </summary>
        public async Task LoadCurrentFindingDetails(Guid findingId)
        {
            var data = await auditSectionQuestionFindingRestService.GetFindingDetails(findingId);
            currentFindingDetails.OnNext(data);
        }
    }
}
