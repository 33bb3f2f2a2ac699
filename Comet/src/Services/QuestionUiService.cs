/*
 * Connects question pages to several REST services and publishes shared data on replayed streams:
 * the current question, tags, audit criteria and question scores. InitAsync must run first,
 * because it records the audit id that UpdateQuestionDetails later uses to reload the audit
 * through the audit state service. InitAsync then loads tags, scores (only when a scoring set is
 * given) and criteria in sequence. The other methods mostly pass calls through and return the
 * results directly. CreateQuestion strips newlines from its text fields before posting.
 */
using Comet.Model.AuditCriteria;
using Comet.Model.AuditSectionQuestion;
using Comet.Model.AuditSectionQuestionAttachment;
using Comet.Model.ScoringSet;
using Comet.Model.Tag;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System.Reactive.Subjects;
using System.Reactive.Linq;

namespace Comet.Services;

/// <summary>
/// Service to interact with query in pages context
/// </summary>
public class QuestionUiService : IQuestionUiService, IUiService
{
    #region Injected Services

    private readonly IAuditStateUiService auditStateUiService;
    private readonly ITagRestService tagRestService;
    private readonly IAuditCriteriaRestService auditCriteriaRestService;
    private readonly IScoreRestService scoreRestService;
    private readonly IAuditSectionQuestionRestService auditSectionQuestionRestService;
    private readonly IAuditSectionQuestionAttachmentRestService auditSectionQuestionAttachmentRestService;
    private readonly IAuditTemplateSectionQuestionDocumentRestService auditTemplateSectionQuestionDocumentRestService;

    #endregion

    #region Private Fields

    /// <summary>
    /// Set by InitAsync and read only by UpdateQuestionDetails; before InitAsync runs it holds the
    /// default Guid.
    /// </summary>
    private Guid auditId;
    /// <summary>
    /// Each subject replays only its latest value to new subscribers and emits nothing before its
    /// first load.
    /// </summary>
    private readonly ReplaySubject<AuditSectionQuestionModel> currentQuestionSubject = new(1);
    private readonly ReplaySubject<List<AuditCriteriaModel>> auditCriteriaSubject = new(1);
    private readonly ReplaySubject<List<ScoreModel>> questionScoresSubject = new(1);
    private readonly ReplaySubject<List<TagModel>> tagsSubject = new(1);

    #endregion

    public QuestionUiService(IAuditStateUiService auditStateUiService,
        ITagRestService tagRestService, IAuditCriteriaRestService auditCriteriaRestService,
        IScoreRestService scoreRestService,
        IAuditSectionQuestionRestService auditSectionQuestionRestService,
        IAuditSectionQuestionAttachmentRestService auditSectionQuestionAttachmentRestService, IAuditTemplateSectionQuestionDocumentRestService auditTemplateSectionQuestionDocumentRestService)
    {
        this.auditStateUiService = auditStateUiService;
        this.tagRestService = tagRestService;
        this.auditCriteriaRestService = auditCriteriaRestService;
        this.scoreRestService = scoreRestService;
        this.auditSectionQuestionRestService = auditSectionQuestionRestService;
        this.auditSectionQuestionAttachmentRestService = auditSectionQuestionAttachmentRestService;
        this.auditTemplateSectionQuestionDocumentRestService = auditTemplateSectionQuestionDocumentRestService;
    }

    #region Observables
    /// <summary>
    /// Observable for current Q
    /// </summary>
    public IObservable<AuditSectionQuestionModel> CurrentQuestion => currentQuestionSubject.AsObservable();

    /// <summary>
    /// Observable of all Tags
    /// </summary>
    public IObservable<List<TagModel>> Tags => tagsSubject.AsObservable();

    /// <summary>
    /// Observable of all Audit Criteria
    /// </summary>
    public IObservable<List<AuditCriteriaModel>> AuditCriteria => auditCriteriaSubject.AsObservable();

    /// <summary>
    /// Observable of all question Scores
    /// </summary>
    public IObservable<List<ScoreModel>> QuestionScores => questionScoresSubject.AsObservable();

    #endregion

    /// <summary>
    /// Perform any initalization processes needed
    /// </summary>
    /// <param name="auditId"></param>
    public async Task InitAsync(Guid auditId,Guid? questionScoringSetId)
    {
        this.auditId = auditId;

        // The loads run one after another, so an exception in one skips the loads after it and
        // leaves those streams unchanged.
        await LoadTags();

        // Without a scoring set id, QuestionScores gets no new value here. It keeps its last list,
        // or stays silent if it was never loaded.
        if (questionScoringSetId.HasValue)
        {
            await LoadQuestionScores((Guid) questionScoringSetId);
        }

        await LoadAuditCriteria();
    }

    /// <summary>
    /// Get the current Question in the context of the given audit id and push to subscribers
    /// </summary>
    /// <param name="questionId">ID of question</param>
    public async Task LoadCurrentQuestion(Guid questionId)
    {
        // This reuses GetCurrentQuestion, which callers can also use directly to get the model
        // without notifying subscribers.
        var question = await this.GetCurrentQuestion(questionId);
        this.currentQuestionSubject.OnNext(question);
    }

    /// <summary>
    /// Load all Tags and push to subscribers
    /// </summary>
    public async Task LoadTags()
    {
        var tags = await this.tagRestService.GetAllAsync();
        this.tagsSubject.OnNext(tags);
    }

    /// <summary>
    /// Load Audit Criteria
    /// </summary>
    public async Task LoadAuditCriteria()
    {
        var criteria = await this.auditCriteriaRestService.GetAllAsync();
        this.auditCriteriaSubject.OnNext(criteria);
    }

    /// <summary>
    /// Load question scores and push to subscribers
    /// </summary>
    /// <param name="questionScoringSetId">ID of the question scoring set</param>
    public async Task LoadQuestionScores(Guid questionScoringSetId)
    {
        var scores = await this.scoreRestService.GetAllByScoringSetIdAsync(questionScoringSetId);
        this.questionScoresSubject.OnNext(scores);
    }

    /// <summary>
    /// Load the current question model
    /// </summary>
    /// <param name="questionId"></param>
    /// <returns></returns>
    public async Task<AuditSectionQuestionModel> GetCurrentQuestion(Guid questionId)
    {
        return await this.auditSectionQuestionRestService.GetByIdAsync(questionId);
    }

    public async Task<int> GetAuditTemplateSectionQuestionDocumentCount(Guid questionId) {
        // The question id is passed to the lookup as a template question id.
        return await auditTemplateSectionQuestionDocumentRestService.GetDocumentCountByTemplateQuestionIdAsync(questionId);
    }

    public async Task<AuditSectionQuestionModel> UpdateQuestionDetails(AuditSectionQuestionModel question)
    {
        // The PUT response is returned only after the audit reload finishes, so audit subscribers
        // are refreshed before the caller continues. If the reload throws, the response is not
        // returned.
        var response = await this.auditSectionQuestionRestService.PutAsync(question.AuditSectionQuestionId, question);
        // Reload current audit
        await this.auditStateUiService.LoadCurrentAuditAsync(this.auditId, false);
        return response;
    }

    public async Task<List<AuditSectionQuestionAttachmentModel>> GetDocumentsByIdAsync(Guid questionId)
    {
        // This is the same REST call, with the same argument, as GetQuestionAttachmentsAsync, so
        // both methods yield the same attachments.
        return await this.auditSectionQuestionAttachmentRestService.GetByAuditQuestion(questionId);
    }

    public async Task<List<AuditSectionQuestionAttachmentModel>> GetQuestionAttachmentsAsync(Guid questionId)
    {
        return await this.auditSectionQuestionAttachmentRestService.GetByAuditQuestion(questionId);
    }

    public async Task<byte[]> DownloadFileByteAsync(Guid id)
    {
        return await this.auditSectionQuestionAttachmentRestService.DownloadFileByte(id);
    }

    public Task UploadDocumentAsync(MultipartFormDataContent content, Guid questionId)
    {
        // The REST task is returned without an await, so any exception surfaces where the caller
        // awaits it. The REST method takes the question id before the content.
        return this.auditSectionQuestionAttachmentRestService.UploadFile(questionId,content);
    }

    public async Task DeleteAttachmentAsync(Guid documentId)
    {
        await this.auditSectionQuestionAttachmentRestService.DeleteAsync(documentId);
    }

    public async Task<AuditSectionQuestionModel> CreateQuestion(AuditSectionQuestionCreateModel createModel)
    {
        //update question string
        createModel.Question = createModel.Question.Replace(Environment.NewLine, string.Empty);
        // Each Environment.NewLine sequence is removed outright, not replaced with a space. For
        // example, on Windows "Line one\r\nLine two" becomes "Line oneLine two". A lone "\n" stays
        // there, because only the platform's full sequence matches.
        createModel.Name = createModel.Name.Replace(Environment.NewLine, string.Empty);
        // Compliance is cleaned only when it has content; null or empty values are posted
        // unchanged.
        if (!String.IsNullOrEmpty(createModel.Compliance))
            createModel.Compliance = createModel.Compliance.Replace(Environment.NewLine, string.Empty);

        return await this.auditSectionQuestionRestService.PostAsync(createModel);
    }

    /// <summary>
    /// Check if the question has valid data to perform the question completion process
    /// </summary>
    /// <param name="questionId"></param>
    /// <returns></returns>
    public async Task<bool> ValidateQuestionCanBeCompleted(Guid questionId)
    {
        return await auditSectionQuestionRestService.ValidateQuestionCompletion(questionId);
    }
}
