/*
 * Mirrors the currently selected human factor from IHumanFactorAnalysisUiService into bindable
 * properties. Init reads the HumanFactors setting and subscribes to the service's
 * CurrentHumanFactor stream. The subscription is stored in a CompositeDisposable that Dispose
 * releases, so values flow only between Init and Dispose. Each non-null selection copies the
 * failure stage fields, IsHumanFactor and MajorPifs, and then copies the audit finding fields when
 * a finding is present.
 */
using System;
using Comet.Services.Interface;
using System.Reactive.Disposables;
using System.Collections.Generic;
using Comet.Common.Settings;
using Comet.Model.CometFactorPerformanceFactor;
using Comet.Model.InvestigationCometFactor;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Options;

namespace Comet.Application.Investigation.CometFactorDetails;

public class CometFactorDetailsViewModel : ViewModelBase, IDisposable
{
    private string auditSample;
    private string currentScoreColour;
    private string currentScoreName;
    private string failureStageDecisionLogic;
    private string failureStageIdentificationDesc;
    private string failureStageIdentificationDescription;
    private string failureSubStageIdentificationDesc;
    private bool humanFactorHasAuditFinding;
    private bool humanFactorHasAuditFindingId;

    private bool humanFactors;

    private readonly IHumanFactorAnalysisUiService humanFactorAnalysisUiService;

    private bool isHumanFactor;
    private string issueDescription;

    private List<CometFactorPerformanceFactorModel> majorPifs = new List<CometFactorPerformanceFactorModel>();
    private readonly IOptionsMonitor<CometSettings> cometSettings;
    /// <summary>
    /// Holds the subscriptions taken in Init until Dispose; each Init call adds one more.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();
    private string questionDescription;
    private string questionEvidence;

    public CometFactorDetailsViewModel(IHumanFactorAnalysisUiService humanFactorAnalysisUiService,
        IOptionsMonitor<CometSettings> cometSettings)
    {
        this.humanFactorAnalysisUiService = humanFactorAnalysisUiService;
        this.cometSettings = cometSettings;
    }

    public string AuditSample { get => auditSample; set => SetValue(ref auditSample, value); }
    public string CurrentScoreColour { get => currentScoreColour; set => SetValue(ref currentScoreColour, value); }
    public string CurrentScoreName { get => currentScoreName; set => SetValue(ref currentScoreName, value); }
    public string FailureStageDecisionLogic { get => failureStageDecisionLogic; set => SetValue(ref failureStageDecisionLogic, value); }
    public string FailureStageIdentificationDescription { get => failureStageIdentificationDescription; set => SetValue(ref failureStageIdentificationDescription, value); }
    public string FailureSubStageIdentificationDesc { get => failureSubStageIdentificationDesc; set => SetValue(ref failureSubStageIdentificationDesc, value); }
    public bool HumanFactorHasAuditFinding { get => humanFactorHasAuditFinding; set => SetValue(ref humanFactorHasAuditFinding, value); }
    public bool HumanFactorHasAuditFindingId { get => humanFactorHasAuditFindingId; set => SetValue(ref humanFactorHasAuditFindingId, value); }
    public bool HumanFactors { get => humanFactors; set => SetValue(ref humanFactors, value); }
    public bool IsHumanFactor { get => isHumanFactor; set => SetValue(ref isHumanFactor, value); }
    public string IssueDescription { get => issueDescription; set => SetValue(ref issueDescription, value); }
    public List<CometFactorPerformanceFactorModel> MajorPifs { get => majorPifs; set => SetValue(ref majorPifs, value, true); }
    public string QuestionDescription { get => questionDescription; set => SetValue(ref questionDescription, value); }
    public string QuestionEvidence { get => questionEvidence; set => SetValue(ref questionEvidence, value); }
    public string FailureStageIdentificationDesc { get => failureStageIdentificationDesc; set => SetValue(ref failureStageIdentificationDesc, value); }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public void Init()
    {
        // The setting is read once from CurrentValue, so a later change to it is not seen until
        // Init runs again.
        HumanFactors = cometSettings.CurrentValue.HumanFactors;
        subscriptionSink.Add(humanFactorAnalysisUiService.CurrentHumanFactor.Subscribe(OnNextCurrentHumanFactor));
    }

    public void OnNextCurrentHumanFactor(InvestigationCometFactorNavModel selectedHumanFactor)
    {
        // A null selection is ignored, so the properties keep the values from the last non-null
        // selection.
        if (selectedHumanFactor is null)
        {
            return;
        }

        FailureStageDecisionLogic = selectedHumanFactor.FailureStageDecisionLogic;
        FailureStageIdentificationDesc = selectedHumanFactor.FailureStageIdentificationDesc;
        FailureSubStageIdentificationDesc = selectedHumanFactor.FailureSubStageIdentificationDesc;
        // A null IsHumanFactor counts as false, which hides the details section in the card.
        IsHumanFactor = selectedHumanFactor.IsHumanFactor.GetValueOrDefault();
        // A null list is replaced by an empty one, so the card's foreach over MajorPifs never
        // meets null.
        MajorPifs = selectedHumanFactor.MajorPifs ?? new List<CometFactorPerformanceFactorModel>();
        var auditFinding = selectedHumanFactor.AuditFinding;
        // The flag is set before the early return, so a selection without a finding turns it
        // false. AuditSample, the score fields and the question fields keep whatever the previous
        // finding set.
        HumanFactorHasAuditFinding = auditFinding is not null;
        if (auditFinding is null)
        {
            return;
        }

        AuditSample = auditFinding.AuditSample;
        // A finding without ScoreColour yields the CSS keyword transparent instead of null.
        CurrentScoreColour = auditFinding.ScoreColour ?? "transparent";
        CurrentScoreName = auditFinding.ScoreName;
        // True only when the finding carries a non-empty AuditSectionQuestionFindingId; for
        // example, Guid.Empty gives false.
        HumanFactorHasAuditFindingId = auditFinding.AuditSectionQuestionFindingId != Guid.Empty;
        IssueDescription = auditFinding.Description;
        QuestionDescription = auditFinding.QuestionDescription;
        QuestionEvidence = auditFinding.QuestionEvidence;
    }
}
