/*
 * Holds the client-side state of the audit being viewed and publishes it to the UI through replay
 * streams, so a component that subscribes late still receives the current audit, section, scores,
 * reference files, investigations, selection count and loading flag. LoadCurrentAuditAsync fetches
 * the audit into a cached field, pushes it out, then loads the scores for its scoring set. Most
 * mutating methods call a REST service and then reload the whole audit so subscribers see server
 * data. Finding selection stays in a local set until CreateHoldingInvestigationAsync sends it and
 * clears it.
 */
using Comet.Application.Assured.Services.Interfaces;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common.Enums;
using Comet.Model.Audit;
using Comet.Model.AuditReferenceFile;
using Comet.Model.AuditSection;
using Comet.Model.AuditSectionQuestion;
using Comet.Model.Investigation;
using Comet.Model.ScoringSet;
using Comet.Model.Tag;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System.Reactive.Subjects;
using System.Reactive.Linq;

namespace Comet.Services;

public class AuditStateUiService(
	IAuditRestService auditRestService,
	IAuditSectionQuestionFindingRestService auditSectionQuestionFindingRestService,
	IAuditSectionQuestionRestService auditSectionQuestionRestService,
	IInvestigationRestService investigationRestService,
	IScoreRestService scoreRestService,
	ITagRestService tagRestService,
	IToastUiService toastUiService) : IAuditStateUiService, IUiService
{
	private readonly IAuditRestService auditRestService = auditRestService;
	private readonly IAuditSectionQuestionFindingRestService auditSectionQuestionFindingRestService = auditSectionQuestionFindingRestService;
	private readonly IAuditSectionQuestionRestService auditSectionQuestionRestService = auditSectionQuestionRestService;
	private readonly IInvestigationRestService investigationRestService = investigationRestService;
	private readonly IScoreRestService scoreRestService = scoreRestService;
	private readonly ITagRestService tagRestService = tagRestService;
	private readonly IToastUiService toastUiService = toastUiService;

	public event Func<Task>? FindingsSent;

	public event Action? StateChanged;

	/// <summary>
	/// Each subject replays only its single latest value to new subscribers, and none starts with a
	/// value, so subscribers receive nothing until the first push.
	/// </summary>
	private readonly ReplaySubject<List<ScoreModel>> scoresSubject = new(1);
	private readonly ReplaySubject<int> selectedFindingsCountSubject = new(1);
	private readonly ReplaySubject<List<AuditReferenceFileModel>> auditReferenceFilesSubject = new(1);
	private readonly ReplaySubject<List<InvestigationModel>> currentAuditInvestigationsSubject = new(1);
	private readonly ReplaySubject<AuditSectionModel> currentAuditSectionSubject = new(1);
	private readonly ReplaySubject<AuditModel> currentAuditSubject = new(1);
	private readonly ReplaySubject<bool> isLoadingSubject = new(1);

	/// <summary>
	/// Cached copy of the last audit fetched by LoadCurrentAuditAsync; IsClosed and
	/// CreateHoldingInvestigationAsync read it, and audits pushed to the stream by other methods do
	/// not replace it.
	/// </summary>
	private AuditModel? audit;
	private int selectedSectionIndex;
	/// <summary>
	/// Ids of findings ticked in the UI; its count is pushed to SelectedFindingsCount after every
	/// change.
	/// </summary>
	private readonly HashSet<Guid> selectedFindings = new();

	public IObservable<List<AuditReferenceFileModel>> AuditReferenceFiles => auditReferenceFilesSubject.AsObservable();
	public IObservable<AuditModel> CurrentAudit => currentAuditSubject.AsObservable();
	public IObservable<List<InvestigationModel>> CurrentAuditInvestigations => currentAuditInvestigationsSubject.AsObservable();
	public IObservable<AuditSectionModel> CurrentAuditSection => currentAuditSectionSubject.AsObservable();
	public IObservable<bool> IsLoading => isLoadingSubject.AsObservable();
	public IObservable<List<ScoreModel>> Scores => scoresSubject.AsObservable();
	public IObservable<int> SelectedFindingsCount => selectedFindingsCountSubject.AsObservable();

	public bool IsClosed =>
		audit is not null && audit.Status == AuditStatusEnum.Status.Closed;

	public Guid AuditId { get; set; }

	public bool AreOptionalParametersHandled { get; set; }

	public async Task InitAsync(Guid auditId, bool ignoreFilters = false)
	{
		// An empty id leaves AuditId and every stream untouched.
		if (auditId == default)
		{
			return; // Display no content
		}

		var auditChanged = AuditId != auditId;
		AuditId = auditId;

		// Fetches only on the first call or when the id differs, so revisiting the same audit
		// reuses cached state; reference files are refreshed only on this path, not by later
		// reloads.
		if (audit is null || auditChanged)
		{
			await LoadCurrentAuditAsync(auditId, ignoreFilters);
			LoadReferenceFiles();
		}
	}

	/// <summary>
	/// Pushes true to IsLoading before the fetch and false after it; ignoreFilters selects the
	/// investigation-workflow endpoint. If the fetch returns null, the cached audit becomes null
	/// but no audit or scores are emitted, so subscribers keep their previous values.
	/// </summary>
	public async Task LoadCurrentAuditAsync(Guid auditId, bool ignoreFilters = false)
	{
		SetIsLoading(true);

		if (ignoreFilters)
		{
			audit = await auditRestService.GetByIdForInvestigationWorkflowAsync(auditId);
		}
		else
		{
			audit = await auditRestService.GetByIdAsync(auditId);
		}

		if (audit is not null)
		{
			currentAuditSubject.OnNext(audit);

			if (audit.AuditTemplateAuditScoringSetId is not null && audit.AuditTemplateAuditScoringSetId != Guid.Empty)
			{
				await LoadScoresAsync(audit.AuditTemplateAuditScoringSetId.GetValueOrDefault());
			}
			else
			{
				// Ensure Scores stream emits an empty list when no scoring set
				scoresSubject.OnNext(new List<ScoreModel>());
			}
		}

		SetIsLoading(false);
	}

	/// <summary>
	/// Pushes the audit that owns the finding to CurrentAudit only; the cached audit, AuditId and
	/// scores stay as they were.
	/// </summary>
	public async Task LoadAuditFromFindingId(Guid findingId)
	{
		var loadedAudit = await auditRestService.GetAuditFromFindingId(findingId);
		currentAuditSubject.OnNext(loadedAudit);
	}

	public void LoadCurrentAuditSection(AuditSectionModel auditSection)
	{
		currentAuditSectionSubject.OnNext(auditSection);
	}

	/// <summary>
	/// Reloads with ignoreFilters false, so an audit first loaded through the
	/// investigation-workflow endpoint is refetched through the default one.
	/// </summary>
	public async Task RefreshAuditAsync()
	{
		await LoadCurrentAuditAsync(AuditId);
	}

	// Selection state
	public int GetSelectedSectionIndex() => selectedSectionIndex;

	public void SetSelectedSectionIndex(int index)
	{
		selectedSectionIndex = index;
	}

	// Methods to provide RestService calls to the UI
	public async Task<List<TagModel>> GetAllTags()
	{
		return await tagRestService.GetAllAsync();
	}

	public async Task<AuditModel> UpdateAuditAsync(AuditModel model)
	{
		var updatedAudit = await auditRestService.PutAsync(model.AuditId, model);

		// Refresh the audit state
		await LoadCurrentAuditAsync(model.AuditId);

		return updatedAudit;
	}

	/// <summary>
	/// An id already present is removed instead of added, so toggling the same id twice moves the
	/// count e.g. from 3 to 4 and back to 3.
	/// </summary>
	public void ToggleFindingSelection(Guid findingId)
	{
		if (selectedFindings.Contains(findingId))
		{
			selectedFindings.Remove(findingId);
		}
		else
		{
			selectedFindings.Add(findingId);
		}

		selectedFindingsCountSubject.OnNext(selectedFindings.Count);
	}

	public async Task DeleteAuditSectionQuestionAsync(Guid questionId)
	{
		await auditSectionQuestionRestService.DeleteAsync(questionId);
		// Reload audit to get fresh data
		await LoadCurrentAuditAsync(AuditId);
	}

	public async Task RemoveInvestigationIdFromFindingAsync(Guid auditSectionQuestionFindingId)
	{
		await auditSectionQuestionFindingRestService.RemoveFindingFromInvestigation(auditSectionQuestionFindingId);

		// Refresh audit to get updated finding data
		await RefreshAuditAsync();
	}

	/// <summary>
	/// The caller's question object is flipped in place before it is sent, so the UI shows the new
	/// value before the reload completes.
	/// </summary>
	public async Task ToggleQuestionCompletedAsync(AuditSectionQuestionModel question)
	{
		question.Completed = !question.Completed;
		await auditSectionQuestionRestService.PutAsync(question.AuditSectionQuestionId, question);

		// Reload audit to get fresh data
		await LoadCurrentAuditAsync(AuditId);
	}

	public async Task<AuditModel> ToggleAuditDeleted(Guid auditId)
	{
		var updatedAudit = await auditRestService.ToggleAuditDeleted(auditId);
		currentAuditSubject.OnNext(updatedAudit);
		return updatedAudit;
	}

	public bool IsFindingSelected(Guid findingId)
	{
		return selectedFindings.Contains(findingId);
	}

	public async Task LoadInvestigationsByAuditIdAsync(Guid id)
	{
		List<InvestigationModel> investigations;
		// An empty id emits an empty list without calling the server.
		if (id == Guid.Empty)
		{
			investigations = [];
		}
		else
		{
			investigations = await investigationRestService.GetByAuditId(id);
		}
		currentAuditInvestigationsSubject.OnNext(investigations);
	}

	/// <summary>
	/// Expects an audit to have been loaded first, since its id is read from the cached field. The
	/// selection is cleared and a success toast shown only when the server returns an
	/// investigation; the audit is reloaded in both cases.
	/// </summary>
	public async Task CreateHoldingInvestigationAsync()
	{
		var selectedFindingsList = selectedFindings.ToList();

		var investigation = await investigationRestService.FromFindingPostAsync(audit!.AuditId, selectedFindingsList);

		if (investigation is not null)
		{
			selectedFindings.Clear();
			selectedFindingsCountSubject.OnNext(0);
			toastUiService.ShowToast("Ready to be sent", "Selected findings are ready to be sent for analysis", ToastEnum.ToastStyle.Success);
		}

		await RefreshAuditAsync();
	}

	private void LoadReferenceFiles()
	{
		// A missing audit or a missing file list publishes an empty list.
		var files = audit?.AuditTemplateAuditReferenceFiles ?? new List<AuditReferenceFileModel>();
		auditReferenceFilesSubject.OnNext(files);
	}

	private async Task LoadScoresAsync(Guid auditTemplateScoringSetId)
	{
		scoresSubject.OnNext(await scoreRestService.GetAllByScoringSetIdAsync(auditTemplateScoringSetId));
	}

	private void SetIsLoading(bool loaded)
	{
		isLoadingSubject.OnNext(loaded);
	}
}
