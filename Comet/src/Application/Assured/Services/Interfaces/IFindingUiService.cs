/*
 * Declares the UI contract for working with audit findings. It exposes the current finding, its
 * actions and its documents as observables. Async operations create, update and delete findings,
 * manage remedial actions, upload, fetch and delete finding documents, and read or edit finding
 * notes and notepad root maps. LoadFindingActions takes no finding id and returns nothing, so its
 * input and output can only be state held by the implementation.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Comet.Model.Action;
using Comet.Model.AuditSectionQuestion;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.AuditSectionQuestionFindingDocument;
using Comet.Model.User;
using Comet.Model.Models.AssuredAction;
using Comet.Model.Models.AuditSectionQuestionFinding;
using Comet.Model.AuditFindingNote;
using Comet.Model.AuditFindingType;
using Comet.Model.NotepadRootMap;
using Comet.Common.Enums;
using Comet.Shared.Abstractions;

namespace Comet.Application.Assured.Services.Interfaces
{
    public interface IFindingUiService : IUiService
    {
        public IObservable<AuditSectionQuestionFindingModel> CurrentFinding { get; }
        public IObservable<List<AssuredActionModel>> CurrentActions { get; }
        public IObservable<List<AuditSectionQuestionFindingDocumentModel>> CurrentFindingDcuments { get; }

        public Task ShowFindingModal(AuditSectionQuestionFindingModel finding);
        Task DeleteDocumentAsync(Guid documentId);
        Task<byte[]> GetFileBytesAsync(Guid documentId);
        Task ShowRemedialActionModal(Guid findingId);
        Task<AssuredActionModel> AddRemedialAction(AssuredActionUpdateModel createModel);
        Task LoadFindingActions();
        Task<List<UserModel>> GetAllUsers();
        Task DeleteRemedialActionAsync(Guid actionId);

        /// <summary>
        /// The caller builds the whole MultipartFormDataContent, including parts and headers, and
        /// gets back a document model for the upload.
        /// </summary>
        Task<AuditSectionQuestionFindingDocumentModel> UploadFileAsync(Guid findingId,
            MultipartFormDataContent content);

        Task<List<AuditSectionQuestionFindingDocumentModel>> GetDocumentsByFindingIdAsync(Guid findingId);

        /// <summary>
        /// This is the only synchronous member, and it takes the whole finding model rather than an
        /// id.
        /// </summary>
        void LoadCurrentFinding(AuditSectionQuestionFindingModel finding);

        Task<AuditSectionQuestionFindingModel> CreateFindingAsync(AuditSectionQuestionFindingModel createModel);
        Task<AuditSectionQuestionFindingModel> UpdateFindingAsync(AuditSectionQuestionFindingModel updateModel);
        Task DeleteFindingAsync(Guid findingId);
        Task<List<AuditFindingTypeModel>> GetFindingTypes();
        Task<List<AuditFindingNoteModel>> GetFindingNotes(Guid findingId);
        Task<AuditFindingNoteModel> GetFindingNoteByCode(Guid findingId, string code);
        Task<List<NotepadRootMapModel>> GetNotepadRootMaps(CometTabIndexEnum.CometTabIndex tab, Guid auditId);
        Task DeleteAuditFindingNote(Guid noteId);
        Task CreateAuditFindingNote(AuditFindingNoteUpdateModel noteUpdateModel);
        Task UpdateAuditFindingNote(Guid noteId, AuditFindingNoteUpdateModel noteUpdateModel);
        /// <summary>
        /// Returns nested lists rather than a flat list, and takes only the audit id, whereas
        /// GetNotepadRootMaps also takes a tab.
        /// </summary>
        Task<List<List<NotepadRootMapModel>>> GetCategorisedNotepadRootMaps(Guid auditId);
        Task UpdateRemedialAction(ActionUpdateModel updateModel);
        Task LoadCurrentFindingDocumentsByFindingIdAsync(Guid findingId);
        /// <summary>
        /// Returns nothing, while GetCurrentFindingDetails returns the FindingDetailsModel for the
        /// same finding id.
        /// </summary>
        Task LoadCurrentFindingDetails(Guid findingId);
        Task<FindingDetailsModel> GetCurrentFindingDetails(Guid findingId);
    }
}
