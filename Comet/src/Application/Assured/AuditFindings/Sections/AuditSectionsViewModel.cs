/*
 * Drives the audit section tabs: it shows the questions and findings of one section and lets the
 * user filter findings by score, raise findings and add or delete questions. Init stores its
 * options and subscribes to the current audit stream. Each push runs OnNextCurrentAudit, which
 * replaces the section list and sorts each section's questions and findings. It then restores the
 * selected tab index from the state service and handles the optional section and finding
 * parameters. SetCurrentAuditSection copies the selected section's findings into CurrentFindings,
 * and ApplyFilter narrows that list by score. Dispose ends the subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Model.Audit;
using Comet.Model.AuditSection;
using Comet.Model.AuditSectionQuestion;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.ScoringSet;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Utility;
using Microsoft.IdentityModel.Tokens;
using Syncfusion.Blazor.Navigations;
using SelectingEventArgs = Syncfusion.Blazor.Navigations.SelectingEventArgs;

namespace Comet.Application.Assured.AuditFindings.Sections;

public class AuditSectionsViewModel : ViewModelBase
{
    /// <summary>
    /// Holds the audit stream subscription made in Init, so that Dispose can end it.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = [];

    private readonly IAuditStateUiService auditStateUiService;
    private readonly IAssuredModalUiService assuredModalUiService;
    private readonly IFindingUiService findingUiService;
    private readonly IToastUiService toastUiService;

    public AuditSectionsViewModel(
        IAuditStateUiService auditStateUiService,
        IAssuredModalUiService assuredModalUiService,
        IFindingUiService findingUiService,
        IToastUiService toastUiService)
    {
        this.auditStateUiService = auditStateUiService;
        this.assuredModalUiService = assuredModalUiService;
        this.findingUiService = findingUiService;
        this.toastUiService = toastUiService;

        scoreFilters = [];
        CurrentFindings = [];
    }

    private AuditModel? audit;
    public AuditModel? Audit
    {
        get => audit;
        set => SetValue(ref audit, value, true);
    }

    private List<ScoreModel>? findingScores;
    public List<ScoreModel>? FindingScores
    {
        get => findingScores;
        set => SetValue(ref findingScores, value, true);
    }

    private bool auditHasSections;
    public bool AuditHasSections
    {
        get => auditHasSections;
        set => SetValue(ref auditHasSections, value);
    }

    private List<AuditSectionModel>? auditSections;
    public List<AuditSectionModel>? AuditSections
    {
        get => auditSections;
        set => SetValue(ref auditSections, value, true);
    }

    private AuditSectionModel? currentSection;
    public AuditSectionModel? CurrentSection
    {
        get => currentSection;
        set => SetValue(ref currentSection, value, true);
    }

    private List<AuditSectionQuestionModel>? questions;
    public List<AuditSectionQuestionModel>? Questions
    {
        get => questions;
        set => SetValue(ref questions, value, true);
    }

    private List<AuditSectionQuestionFindingModel> currentFindings;
    public List<AuditSectionQuestionFindingModel> CurrentFindings
    {
        get => currentFindings;
        set => SetValue(ref currentFindings, value, true);
    }

    private bool filtersEnabled;
    public bool FiltersEnabled
    {
        get => filtersEnabled;
        set => SetValue(ref filtersEnabled, value);
    }

    private int selectedSectionIndex;
    public int SelectedSectionIndex
    {
        get => selectedSectionIndex;
        set => SetValue(ref selectedSectionIndex, value);
    }

    private bool canAddQuestions;
    public bool CanAddQuestions
    {
        get => canAddQuestions;
        set => SetValue(ref canAddQuestions, value);
    }

    private bool reviewEnabled;
    public bool ReviewEnabled
    {
        get => reviewEnabled;
        set => SetValue(ref reviewEnabled, value);
    }

    private bool completeEnabled;
    public bool CompleteEnabled
    {
        get => completeEnabled;
        set => SetValue(ref completeEnabled, value);
    }

    /// <summary>
    /// Score ids the findings are filtered by; an empty list means no filter and every finding of
    /// the section is shown.
    /// </summary>
    private List<Guid>? scoreFilters;
    /// <summary>
    /// The section id, finding id and showActions values come from Init and are read only by
    /// HandleOptionalParameters.
    /// </summary>
    private Guid? sectionId;
    private Guid? findingId;
    private bool? showActions;

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public void Init(
        bool filtersEnabled,
        bool completeEnabled,
        Guid? sectionId,
        Guid? findingId,
        bool? showActions,
        bool reviewEnabled)
    {
        this.sectionId = sectionId;
        this.findingId = findingId;
        this.showActions = showActions;
        ReviewEnabled = reviewEnabled;
        FiltersEnabled = filtersEnabled;
        CompleteEnabled = completeEnabled;

        // CompleteEnabled is set before subscribing, so a push that arrives during Subscribe
        // already sees it when computing CanAddQuestions.
        subscriptionSink.Add(
            auditStateUiService.CurrentAudit.Subscribe(OnNextCurrentAudit));
        
        // auditHasSections is only set by OnNextCurrentAudit, so if the stream has not pushed
        // during Subscribe it is still false and Init stops here.
        if (!auditHasSections) return;

        if (Audit is not null)
        {
            SetCurrentAuditSection();
        }

        // In review mode a section with no findings cannot be shown, so the first section that has
        // findings is selected instead. FindIndex returns -1 when no section has any, and the
        // current section is then kept.
        if (ReviewEnabled && CurrentSection!.Findings.Count == 0)
        {
            var firstWithFindings = AuditSections!.FindIndex(x => x.Findings.Count > 0);

            if (firstWithFindings > -1)
            {
                SelectedSectionIndex = firstWithFindings;
                SetCurrentAuditSection();
            }
        }
    }

    private void OnNextCurrentAudit(AuditModel? incomingAudit)
    {
        // Audit falls back to an empty model, so it is never null after a push, but AuditSections
        // stays null when no audit arrived.
        Audit = incomingAudit ?? new AuditModel();
        AuditSections = incomingAudit?.AuditSections;
        CanAddQuestions = completeEnabled && Audit.AuditTemplateCanEdit;
        AuditHasSections = AuditSections?.Any() is true;

        SortQuestionsAndFindings();

        // The index is read back from the state service, where SetCurrentAuditSection stores it.
        SelectedSectionIndex = auditStateUiService.GetSelectedSectionIndex();

        FindingScores = incomingAudit?.AuditTemplateFindingScoringSetScores;
        HandleOptionalParameters();

        // A later push (the audit reloaded after a save) is shown in the current section too: the view is
        // not always recreated by the loading state between the pushes (two changes may meet in one render).
        if (CurrentSection is not null && SelectedSectionIndex < (AuditSections?.Count ?? 0)) SetCurrentAuditSection();
    }

    /// <summary>
    /// Runs its work at most once while the state service flag stays set. The flag is set only
    /// after sections exist, so a push without sections leaves the parameters for a later push.
    /// </summary>
    private void HandleOptionalParameters()
    {
        if (auditStateUiService.AreOptionalParametersHandled) return;
        if (!AuditHasSections) return;
        auditStateUiService.AreOptionalParametersHandled = true;

        if (sectionId.HasValue)
        {
            // FindIndex returns -1 for an unknown section id, and the selection is then left as it
            // was.
            var index = AuditSections!.FindIndex(s => s.AuditSectionId == sectionId.Value);

            if (index > -1)
            {
                SelectedSectionIndex = index;
                SetCurrentAuditSection();
            }
        }

        if (findingId.HasValue)
        {
            // CurrentSection is the section chosen by sectionId when that matched, otherwise
            // whatever was current before; the finding is looked for only in that section, or in
            // every section when none is current yet.
            var finding = (CurrentSection?.AuditSectionQuestions ?? AuditSections!.SelectMany(s => s.AuditSectionQuestions))
                .SelectMany(q => q.AuditSectionQuestionFindings)
                .FirstOrDefault(f => f.AuditSectionQuestionFindingId == findingId);

            if (finding is not null)
            {
                findingUiService.LoadCurrentFinding(finding);

                // showActions defaults to false when Init received null.
                assuredModalUiService.ShowFindingModal(
                    finding,
                    showActions ?? false);
            }
        }
    }

    /// <summary>
    /// Builds an attribute dictionary for a filter button; for example, "red" gives the style
    /// "color: red;".
    /// </summary>
    public Dictionary<string, object> FilterButton(string colour)
    {
        return new()
        {
            { "style", "color: " + colour + ";" },
        };
    }

    public bool IsSet(Guid scoreId)
    {
        return scoreFilters.Contains(scoreId);
    }

    public void SetCurrentAuditSection()
    {
        auditStateUiService.SetSelectedSectionIndex(SelectedSectionIndex);

        // Indexes the audit's section list directly, so SelectedSectionIndex must be within its
        // bounds or this throws.
        CurrentSection = Audit!.AuditSections[SelectedSectionIndex];
        auditStateUiService.LoadCurrentAuditSection(CurrentSection);

        if (CurrentSection is not null)
        {
            Questions = CurrentSection.AuditSectionQuestions;
            // The list is emptied and refilled in place rather than replaced with a new list.
            CurrentFindings.Clear();

            foreach (var item in CurrentSection.AuditSectionQuestions)
            {
                foreach (var finding in item.AuditSectionQuestionFindings)
                {
                    CurrentFindings.Add(finding);
                }
            }

            // Re-applies any active score filter, so switching tabs keeps the filter.
            if (scoreFilters?.Any() is true)
                ApplyFilter();
        }
    }

    /// <summary>
    /// Toggles one score id. For example, with filters {A}, ChangeFilter(A) leaves the list empty,
    /// and ApplyFilter then rebuilds the full list through SetCurrentAuditSection.
    /// </summary>
    public void ChangeFilter(Guid scoreId)
    {
        if (scoreFilters.Contains(scoreId))
        {
            scoreFilters.Remove(scoreId);
        }
        else
        {
            scoreFilters.Add(scoreId);
        }

        ApplyFilter();
    }

    public void ApplyFilter()
    {
        if (scoreFilters?.Any() is true)
        {
            CurrentFindings.Clear();

            foreach (var question in Questions!)
            {
                // Findings without a ScoreId are dropped whenever any filter is active.
                CurrentFindings.AddRange(
                    question.AuditSectionQuestionFindings.Where(x => x.ScoreId.HasValue && scoreFilters.Contains(x.ScoreId.Value)).ToList());
            }
        }
        else
        {
            // With no filter left, the full finding list of the current section is rebuilt from
            // the audit model.
            SetCurrentAuditSection();
        }
    }

    public async Task CreateFinding(AuditSectionQuestionModel question)
    {
        if (!CanCreateFinding(question))
        {
            toastUiService.ShowError(
                "Unable to raise finding",
                "Sample and Commentary fields of question must have content.");

            return;
        }

        // The new finding carries only its question id; the modal is opened without actions.
        var finding = new AuditSectionQuestionFindingModel { AuditSectionQuestionId = question.AuditSectionQuestionId };
        findingUiService.LoadCurrentFinding(finding);

        await assuredModalUiService.ShowFindingModal(finding, false);
    }

    public bool CanCreateFinding(AuditSectionQuestionModel question)
    {
        // Both the sample and the evidence text must be non-empty; null and empty strings both
        // fail.
        return !string.IsNullOrEmpty(question.AuditSample) && !string.IsNullOrEmpty(question.Evidence);
    }

    public bool AuditSectionHasQuestions(AuditSectionModel auditSection)
    {
        return auditSection.AuditSectionQuestions?.Any() is true;
    }

    public bool CanAddFinding(AuditSectionQuestionModel question)
    {
        return CompleteEnabled && question.Completed == false;
    }

    public bool CanDeleteQuestion(AuditSectionQuestionModel question)
    {
        // If the findings list is null, ?.Any() yields null, which is not false, so such a
        // question cannot be deleted; it must also be unfinished, created in this audit, and
        // completion must be enabled.
        return question.AuditSectionQuestionFindings?.Any() is false && CompleteEnabled && question.Completed == false && question.CreatedInAudit;
    }

    public async Task ShowCreateQuestionModal()
    {
        await assuredModalUiService.ShowCreateQuestionModal(Audit.AuditId, CurrentSection!.AuditSectionId);
    }

    public bool IsFindingInReview(Guid? id)
    {
        // Returns true when no id is given.
        return !id.HasValue;
    }

    public List<AuditSectionQuestionFindingModel> GetCurrentFindingsForQuestion(Guid auditSectionQuestionId)
    {
        // Findings are taken from CurrentFindings, so a question's list reflects the active score
        // filter and is ordered oldest first.
        return CurrentFindings
            .Where(x => x.AuditSectionQuestionId == auditSectionQuestionId)
            .Distinct()
            .OrderBy(x => x.Created)
            .ToList();
    }

    /// <summary>
    /// Replaces the question and finding lists on the audit's own section objects, so anything
    /// holding that model sees the sorted lists: questions by Order and findings by Created, both
    /// ascending.
    /// </summary>
    private void SortQuestionsAndFindings()
    {
        if (AuditHasSections)
        {
            foreach (var auditSection in AuditSections!)
            {
                auditSection.AuditSectionQuestions = auditSection.AuditSectionQuestions
                    .OrderBy(x => x.Order)
                    .ToList();

                foreach (var question in auditSection.AuditSectionQuestions)
                {
                    question.AuditSectionQuestionFindings = question.AuditSectionQuestionFindings
                        .OrderBy(x => x.Created)
                        .ToList();
                }
            }
        }
    }

    public void OnSelecting(SelectingEventArgs args)
    {
        // The swipe check runs first and may already cancel the switch; the review check below
        // applies only when it has not.
        SfUtility.DisableTabSwitchOnSwipe(args);

        if (args.Cancel is not true)
        {
            // In review mode a tab whose section has no findings cannot be selected, matching the
            // section that Init picks when review is enabled.
            args.Cancel = ReviewEnabled is true && AuditSections![args.SelectingIndex].Findings.Count == 0;
        }
    }
}
