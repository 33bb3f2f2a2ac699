/*
 * Holds the display state for a single finding card. SetState must be called first: it stores the
 * finding and the card options, then derives the name, notes flag, CSS class, delete permission
 * and score display from them. Selected, FindingSelected and the modal and investigation actions
 * all dereference that stored finding. Selection lives in the audit state service, so Selected is
 * read from the service on each access rather than stored here.
 */
using Comet.Application.Assured.Services.Interfaces;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Comet.Application.Assured;

public class FindingCardViewModel : ViewModelBase
{
    private readonly IAuditStateUiService auditStateUiService;
    private readonly IFindingUiService findingUiService;
    private readonly IToastUiService toastUiService;

    //subs
    private AuditSectionQuestionFindingModel finding;
    private string cssClass;
    private bool isReview;
    private bool isAnalysis;
    private bool canDelete;

    //para
    private string findingName;
    private bool hasNotes;
    private string cardDescriptionReviewClass;
    private bool canDeleteFinding;
    private bool hasScoreColour;
    private string scoreName;
    private string scoreColour;
    private bool findingIsReviewAndHasInvestigation;


    public FindingCardViewModel(
        IAuditStateUiService auditStateUiService,
        IFindingUiService findingUiService,
        IToastUiService toastUiService)
    {
        this.auditStateUiService = auditStateUiService;
        this.findingUiService = findingUiService;
        this.toastUiService = toastUiService;
    }

    public AuditSectionQuestionFindingModel Finding
    {
        get => finding;
        set => SetValue(ref finding, value, true);
    }

    public string CssClass
    {
        get => cssClass;
        set => SetValue(ref cssClass, value);
    }

    public bool IsReview
    {
        get => isReview;
        set => SetValue(ref isReview, value);
    }

    public bool IsAnalysis
    {
        get => isAnalysis;
        set => SetValue(ref isAnalysis, value);
    }

    public bool CanDelete
    {
        get => this.canDelete;
        set => SetValue(ref canDelete, value);
    }

    public string FindingName
    {
        get => findingName;
        set => SetValue(ref findingName, value);
    }

    public bool HasNotes
    {
        get => hasNotes;
        set => SetValue(ref hasNotes, value);
    }

    /// <summary>
    /// Throws if read before SetState, because Finding is null until then.
    /// </summary>
    public bool Selected => auditStateUiService.IsFindingSelected(Finding.AuditSectionQuestionFindingId);

    public string CardDescriptionReviewClass
    {
        get => cardDescriptionReviewClass;
        set => SetValue(ref cardDescriptionReviewClass, value);
    }

    public bool CanDeleteFinding
    {
        get => canDeleteFinding;
        set => SetValue(ref canDeleteFinding, value);
    }

    public bool HasScoreColour 
    {
        get => hasScoreColour;
        set => SetValue(ref hasScoreColour, value);
    }

    public string ScoreName
    {
        get => scoreName;
        set => SetValue(ref scoreName, value);
    }

    public string ScoreColour
    {
        get => scoreColour;
        set => SetValue(ref scoreColour, value);
    }

    public bool FindingIsReviewAndHasInvestigation
    {
        get => findingIsReviewAndHasInvestigation;
        set => SetValue(ref findingIsReviewAndHasInvestigation, value);
    }

    /// <summary>
    /// Builds an attribute dictionary whose inline style sets the text colour; for example, "red"
    /// gives "color: red;".
    /// </summary>
    public Dictionary<string, object> ScoreIcon(string colour)
    {
        return new Dictionary<string, object>()
        {
            { "style", $"color: {colour};" }
        };
    }

    public void SetState(AuditSectionQuestionFindingModel finding, string cssClass, bool isReview, bool isAnalysis, bool canDelete)
    {
        this.Finding = finding;
        this.CssClass = cssClass;
        this.IsReview = isReview;
        this.IsAnalysis = isAnalysis;
        this.CanDelete = canDelete;

        this.FindingName = this.Finding.Name;
        // A null notes collection counts as no notes.
        this.HasNotes = this.Finding.AuditFindingNotes?.Any() ?? default;
        // The review class applies in review mode, or when the finding is tied to an investigation
        // and deletion is allowed. For example, isReview false, an InvestigationId present and
        // canDelete true gives "card-description-review", and the next line also sets
        // CanDeleteFinding to true.
        this.CardDescriptionReviewClass = (this.IsReview || (this.Finding.InvestigationId.HasValue && this.CanDelete)) ? "card-description-review" : string.Empty;
        this.CanDeleteFinding = (this.Finding.InvestigationId.HasValue && this.CanDelete);
        // Compared against the type's default, so only a missing colour counts as none.
        this.HasScoreColour = this.Finding.ScoreColour != default;
        this.ScoreName = this.Finding.ScoreName;
        this.ScoreColour = this.Finding.ScoreColour;
        this.FindingIsReviewAndHasInvestigation = (this.Finding.InvestigationId.HasValue && this.IsReview);
    }

    public void FindingSelected()
    {
        auditStateUiService.ToggleFindingSelection(Finding.AuditSectionQuestionFindingId);
    }

    public async Task ShowFindingModal()
    {
        this.findingUiService.LoadCurrentFinding(this.Finding);
        await this.findingUiService.ShowFindingModal(this.Finding);
    }

    public async Task RemoveInvestigationId()
    {
        // The success toast appears only after the removal call completes, and an exception from
        // that call skips the toast. The card's own Finding is not updated here.
        await auditStateUiService.RemoveInvestigationIdFromFindingAsync(Finding.AuditSectionQuestionFindingId);
        toastUiService.ShowSuccess("Success", "Finding has been removed from investigation");
    }
}
