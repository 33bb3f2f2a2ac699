/*
 * Backs a modal for editing one audit question. Init subscribes to the audit-state and question
 * services, binds an EditContext to a clone of the question, initialises the question service for
 * the current audit, then loads the document count and sets StateLoaded. The OnNext callbacks copy
 * each stream's latest value into bindable properties. Saving runs validation through
 * HandleQuestionValidation before calling the service, and CheckCanComplete can undo the Completed
 * flag. Subscriptions live in a CompositeDisposable released by Dispose.
 */
using Comet.Model.AuditCriteria;
using Comet.Model.AuditSectionQuestion;
using Comet.Model.AuditSectionQuestionFinding;

namespace Comet.Application.Assured.QuestionModal;

using Comet.DialogSystem;
using Comet.Model.Audit;
using Comet.Model.AuditReferenceFile;
using Comet.Model.ScoringSet;
using Comet.Model.Tag;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.IdentityModel.Tokens;
using System.Reactive.Disposables;

public class QuestionDialogViewModel : ViewModelBase, IDisposable
{
    public QuestionDialogViewModel(IAuditStateUiService auditStateUiService, IQuestionUiService questionUiService, IToastUiService toastUiService)
    {
        this.auditStateUiService = auditStateUiService;
        this.questionUiService = questionUiService;
        this.toastUiService = toastUiService;

        // Starts empty rather than null, so the view can read the filters before any are chosen.
        ScoreFilters = new List<Guid>();

        // Gives bindings a non-null finding before Init has run.
        Finding = new AuditSectionQuestionFindingModel();
    }

    #region Fields

    private readonly IAuditStateUiService auditStateUiService;
    private readonly IQuestionUiService questionUiService;
    private readonly IToastUiService toastUiService;

    /// <summary>
    /// Only OnNextCurrentAudit assigns this. Init and OnNextAuditCriteria both read it.
    /// </summary>
    private AuditModel currentAudit;
    private AuditSectionQuestionModel currentQuestion;
    private bool isReview;
    private EditContext questionEditContext = null!;
    private ValidationMessageStore validationMessageStore = null!;
    private List<Guid> scoreFilters;
    private IEnumerable<ScoreModel> questionScores;
    private IEnumerable<TagModel> tags;
    private List<AuditCriteriaModel> auditCriterias;
    private AuditSectionQuestionFindingModel finding;
    private bool questionReferenceDocumentsVisible;
    private bool questionAttachmentVisible;
    private bool questionDocumentsVisible;
    private int questionDocumentsCount;
    private List<AuditReferenceFileModel> auditReferenceFiles;
    private ModalDialogReference modalDialogReference = null!;
    private string disabledLabel;
    private bool auditCriteriaHasValue;
    private bool questionCantComplete;
    private bool questionHasScores;
    private bool scoringSetAssigned;
    private bool stateLoaded;
    private bool isReadOnly;

    /// <summary>
    /// Collects the four subscriptions made in Init so Dispose can end them together.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();
    public string ScoreDisabledMessage = "Your Audit Template does not have a Question scoring set.";
    #endregion Fields
    #region Propeties

    public AuditSectionQuestionModel CurrentQuestion
    {
        get => currentQuestion;
        set => SetValue(ref currentQuestion, value);
    }

    public bool IsReview
    {
        get => isReview;
        set => SetValue(ref isReview, value);
    }

    public EditContext QuestionEditContext
    {
        get => questionEditContext;
        set => SetValue(ref questionEditContext, value);
    }

    public List<Guid> ScoreFilters
    {
        get => scoreFilters;
        set => SetValue(ref scoreFilters, value);
    }

    public IEnumerable<ScoreModel> QuestionScores
    {
        get => questionScores;

        set => SetValue(ref questionScores, value);
    }

    public IEnumerable<TagModel> Tags
    {
        get => tags;
        set => SetValue(ref tags, value);
    }

    public List<AuditCriteriaModel> AuditCriteria
    {
        get => auditCriterias;
        set => SetValue(ref auditCriterias, value);
    }

    public AuditSectionQuestionFindingModel Finding
    {
        get => finding;
        set => SetValue(ref finding, value);
    }

    public bool QuestionReferenceDocumentsVisible
    {
        get => questionReferenceDocumentsVisible;
        set => SetValue(ref questionReferenceDocumentsVisible, value);
    }

    public bool QuestionAttachmentVisible
    {
        get => questionAttachmentVisible;
        set => SetValue(ref questionAttachmentVisible, value);
    }

    public bool QuestionDocumentsVisible
    {
        get => questionDocumentsVisible;
        set => SetValue(ref questionDocumentsVisible, value);
    }

    public int QuestionDocumentCount
    {
        get => questionDocumentsCount;
        set => SetValue(ref questionDocumentsCount, value);
    }

    public List<AuditReferenceFileModel> AuditReferenceFiles
    {
        get => auditReferenceFiles;
        set => SetValue(ref auditReferenceFiles, value);
    }

    public ModalDialogReference ModalDialogReference
    {
        get => modalDialogReference;
        set => SetValue(ref modalDialogReference, value);
    }

    public bool StateLoaded
    {
        get => stateLoaded;
        set => SetValue(ref stateLoaded, value);
    }

    public string DisabledLabel
    {
        get => disabledLabel;
        set => SetValue(ref disabledLabel, value);
    }

    public bool AuditCriteriaHasValue { get => auditCriteriaHasValue; set => SetValue(ref auditCriteriaHasValue, value); }
    public bool QuestionCantComplete { get => questionCantComplete; set => SetValue(ref questionCantComplete, value); }
    public bool QuestionHasScores { get => questionHasScores; set => SetValue(ref questionHasScores, value); }
    public bool ScoringSetAssigned { get => scoringSetAssigned; set => SetValue(ref scoringSetAssigned, value); }
    public bool IsReadOnly { get => isReadOnly; set => SetValue(ref isReadOnly, value); }
    #endregion Propeties

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    #region Methods

    /// <summary>
    /// The audit subscription is added first. OnNextAuditCriteria filters on currentAudit, and the
    /// line after the subscriptions reads it. Both need the CurrentAudit stream to have delivered a
    /// value during its Subscribe call.
    /// </summary>
    public async Task Init(ModalDialogReference modalDialogReference, AuditSectionQuestionModel question, bool isReview)
    {
        subscriptionSink.Add(auditStateUiService.CurrentAudit.Subscribe(OnNextCurrentAudit));
        subscriptionSink.Add(questionUiService.AuditCriteria.Subscribe(OnNextAuditCriteria));
        subscriptionSink.Add(questionUiService.QuestionScores.Subscribe(OnNextScores));
        subscriptionSink.Add(questionUiService.Tags.Subscribe(OnNextTags));

        QuestionHasScores = currentAudit.AuditTemplateQuestionScoringSetId != null;

        // Edits are bound to the clone, not to the question object passed in. CheckCanComplete and
        // saving work on that clone.
        CurrentQuestion = question.Clone();

        QuestionEditContext = new EditContext(CurrentQuestion);
        // The store is tied to this context, so messages added in HandleQuestionValidation decide
        // the result of QuestionEditContext.Validate.
        validationMessageStore = new ValidationMessageStore(QuestionEditContext);
        QuestionEditContext.OnValidationRequested += HandleQuestionValidation;

        ModalDialogReference = modalDialogReference;
        IsReview = isReview;

        // This takes the audit id and scoring set id, so it must follow the subscriptions that set
        // currentAudit.
        await questionUiService.InitAsync(currentAudit.AuditId, currentAudit.AuditTemplateQuestionScoringSetId);

        // In review mode the view gets the "disabled" label. Otherwise it gets an empty one.
        DisabledLabel = IsReview ? "disabled" : string.Empty;
        // Questions without a template question id have no template documents, so the count is 0
        // and no service call is made.
        QuestionDocumentCount = question.AuditTemplateSectionQuestionId != null ? await questionUiService.GetAuditTemplateSectionQuestionDocumentCount(question.AuditTemplateSectionQuestionId.Value) : 0;
        // Set last, so the view only sees a loaded state after the awaited service work has
        // finished.
        StateLoaded = true;
    }

    public void OnNextTags(List<TagModel> incomingTags)
    {
        Tags = incomingTags;
    }

    private void OnNextCurrentAudit(AuditModel incomingCurrentAudit)
    {
        // A null audit is replaced with an empty model, so later reads of its members do not start
        // from null.
        currentAudit = incomingCurrentAudit ?? new();
        // The audit is read-only when it is Closed, archived or deleted. A null audit is never
        // read-only.
        IsReadOnly = incomingCurrentAudit != null && (incomingCurrentAudit.Status == Common.Enums.AuditStatusEnum.Status.Closed || incomingCurrentAudit.Archived || incomingCurrentAudit.IsDeleted);

        // Falls back to an empty list when there is no audit or it has no reference files.
        AuditReferenceFiles = incomingCurrentAudit is { AuditTemplateAuditReferenceFiles: not null } ? incomingCurrentAudit.AuditTemplateAuditReferenceFiles : new();
    }

    private void OnNextScores(List<ScoreModel> incomingScores)
    {
        QuestionScores = incomingScores;
        // This is true only for a non-null list with at least one score. A null list or an empty
        // list gives false.
        ScoringSetAssigned = incomingScores?.Any() is true;
    }

    private void OnNextAuditCriteria(List<AuditCriteriaModel> incomingAuditCriteria)
    {
        // Keeps only the criteria the current audit references. For example, incoming A, B and C
        // with audit ids containing only B gives [B], and AuditCriteriaHasValue becomes true.
        AuditCriteria = incomingAuditCriteria.Where(x => currentAudit.AuditCriteriaIds.Contains(x.AuditCriteriaId)).ToList();
        AuditCriteriaHasValue = AuditCriteria?.Any() is true;
    }

    public void CloseQuestionDialog()
    {
        ModalDialogReference.Close();
    }

    public async Task UpdateQuestionDetails()
    {
        // Validate raises OnValidationRequested, so HandleQuestionValidation's messages decide
        // isValid. If it fails, nothing is sent and the dialog stays open.
        var isValid = QuestionEditContext.Validate();
        if (!isValid) return;

        var result = await questionUiService.UpdateQuestionDetails(CurrentQuestion);
        // A null result is treated as failure. The dialog stays open with a warning, and the
        // user's edits are kept.
        if (result != null)
        {
            QuestionReferenceDocumentsVisible = false;
            QuestionAttachmentVisible = false;

            ModalDialogReference.Close();
        }
        else
        {
            toastUiService.ShowWarning("Warning", "Unable to update question. Please contact support");
        }
    }

    public void CheckCanComplete()
    {
        // The flag is cleared first, so an earlier error disappears once the question becomes
        // completable.
        QuestionCantComplete = false;

        // Finds the selected score in the loaded scores. If there are no scores or no match, score
        // is null, and completion is allowed.
        var score = QuestionScores?.FirstOrDefault(score => score.ScoreId == currentQuestion.ScoreId);

        //Only allow completion if
        //score is null
        //score is not a nonconformance
        //score is nonconformance but there is at least 1 finding
        var canComplete = (score == null || score.NonConformance == false || CurrentQuestion.AuditSectionQuestionFindings.Any());

        //If we can't complete, we slam the form back to incomplete and show an error message detailing why.
        if (!canComplete && CurrentQuestion.Completed)
        {
            // Example: a nonconformance score, no findings and Completed true gives Completed
            // false and QuestionCantComplete true. If Completed was already false, the flag stays
            // false.
            CurrentQuestion.Completed = false;
            QuestionCantComplete = true;
        }
    }

    private void HandleQuestionValidation(object sender, ValidationRequestedEventArgs args)
    {
        // Messages from the previous validation run are removed, so fixed fields no longer report
        // errors.
        validationMessageStore.Clear();

        var hasFindings = CurrentQuestion.AuditSectionQuestionFindings.Any();
        // Commentary and sample are only required once the question has at least one finding. With
        // none, validation always passes here. With one finding and an empty Evidence, only the
        // commentary message is added.
        if (hasFindings)
        {
            if (string.IsNullOrEmpty(CurrentQuestion.Evidence))
            {
                validationMessageStore.Add(() => CurrentQuestion.Evidence, "Auditor's Commentary is required");
            }

            if (string.IsNullOrEmpty(CurrentQuestion.AuditSample))
            {
                validationMessageStore.Add(() => CurrentQuestion.AuditSample, "Audit Sample is required");
            }
        }
    }

    #endregion
}
