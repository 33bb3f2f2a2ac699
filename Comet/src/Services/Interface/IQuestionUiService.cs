using System.Collections.Generic;
using Comet.Model.AuditCriteria;
using Comet.Model.AuditSectionQuestion;
using Comet.Model.AuditSectionQuestionAttachment;
using Comet.Model.ScoringSet;
using Comet.Model.Tag;
using Comet.Shared.Abstractions;

namespace Comet.Services.Interface
{
    /// <summary>
    /// Client-side contract for audit section questions, their criteria, scores and attachments.
    /// </summary>
    public interface IQuestionUiService : IUiService
    {
        /// <summary>
        /// The currently selected question
        /// </summary>
        IObservable<AuditSectionQuestionModel> CurrentQuestion { get; }

        /// <summary>
        /// List of all current tags
        /// </summary>
        IObservable<List<TagModel>> Tags { get; }

        /// <summary>
        /// Carries a list of audit criteria
        /// </summary>
        IObservable<List<AuditCriteriaModel>> AuditCriteria { get; }


        /// <summary>
        /// Carries a list of question scores
        /// </summary>
        IObservable<List<ScoreModel>> QuestionScores { get; }

        /// <summary>
        /// Loads the Audit criteria
        /// </summary>
        Task InitAsync(Guid auditId, Guid? questionScoringSetId);

        /// <summary>
        /// Loads all known audit criteria (only used when setting up audit templates)
        /// </summary>
        Task LoadAuditCriteria();

        /// <summary>
        /// Updates a single question
        /// </summary>
        /// <param name="question"></param>
        /// <returns></returns>
        Task<AuditSectionQuestionModel> UpdateQuestionDetails(AuditSectionQuestionModel question);

        /// <summary>
        /// Gets the Document Count of Section Question
        /// </summary>
        /// <param name="questionId"></param>
        /// <returns></returns>
        Task<int> GetAuditTemplateSectionQuestionDocumentCount(Guid questionId);

        /// <summary>
        /// Gets the Document By Id
        /// </summary>
        /// <param name="questionId"></param>
        /// <returns></returns>
        Task<List<AuditSectionQuestionAttachmentModel>> GetDocumentsByIdAsync(Guid questionId);

        /// <summary>
        /// Downloads the selected image file bytes
        /// </summary>
        /// <param name="id">Id of the image being downloaded</param>
        /// <returns>byte array</returns>
        Task<byte[]> DownloadFileByteAsync(Guid id);

        /// <summary>
        /// Creates Document for the Audit Template Section Question
        /// </summary>
        /// <param name="content"></param>
        /// <param name="questionId"></param>
        Task UploadDocumentAsync(MultipartFormDataContent content, Guid questionId);

        /// <summary>
        /// Deletes the Question Attachment
        /// </summary>
        /// <param name="documentId"></param>
        /// <returns></returns>
        Task DeleteAttachmentAsync(Guid documentId);

        /// <summary>
        /// Gets the current question
        /// </summary>
        /// <param name="questionId"></param>
        /// <returns></returns>
        Task<AuditSectionQuestionModel> GetCurrentQuestion(Guid questionId);

        /// <summary>
        /// Creates a new question
        /// </summary>
        /// <param name="createModel"></param>
        /// <returns></returns>
        Task<AuditSectionQuestionModel> CreateQuestion(AuditSectionQuestionCreateModel createModel);

        /// <summary>
        /// Loads the question
        /// </summary>
        /// <param name="questionId"></param>
        /// <returns></returns>
        Task LoadCurrentQuestion(Guid questionId);

        /// <summary>
        /// Loads the question scores
        /// </summary>
        /// <param name="questionScoringSetId"></param>
        /// <returns></returns>
        Task LoadQuestionScores(Guid questionScoringSetId);

        /// <summary>
        /// Gets Question Attachments By Question ID
        /// </summary>
        /// <param name="questionId"></param>
        /// <returns></returns>
        Task<List<AuditSectionQuestionAttachmentModel>> GetQuestionAttachmentsAsync(Guid questionId);
        
        /// <summary>
        /// Validates whether a question can be completed
        /// </summary>
        Task<bool> ValidateQuestionCanBeCompleted(Guid questionId);
    }
}
