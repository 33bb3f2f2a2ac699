/*
 * Keeps the working state of one investigation for the investigation screens and publishes it
 * through single-value replay subjects, so any subscriber, even a late one, at once gets the
 * latest investigation, selected tile, findings, evidence count, evidence-mode flag and loading
 * flag. InitAsync or RefreshInvestigationAsync loads the model first. Most other members
 * dereference the private investigation field and expect that load to have run. Tile selection and
 * the working evidence set are tracked side by side with a baseline of saved ids, so unsaved
 * evidence can be detected, applied or discarded. The class also edits the in-memory event and
 * data tiles and republishes the whole model, builds the pre-approval snagging checklist, and
 * generates reports that are downloaded through JavaScript interop.
 */
using System.Text.RegularExpressions;
using Comet.Application.CometLite.Services.Interfaces;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common;
using Comet.Common.Constants;
using Comet.Common.Helpers;
using Comet.Common.Settings;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.Investigation;
using Comet.Model.InvestigationBarrier;
using Comet.Model.InvestigationChange;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationEventData;
using Comet.Model.InvestigationTask;
using Comet.Model.Models.CometLiteNote;
using Comet.Model.Models.Setting;
using Comet.Model.NotepadRootMap;
using Comet.Resources.Common;
using Comet.Resources.InvestigateModule.Investigation.DiscoverAndAnalyse;
using Comet.Resources.InvestigateModule.Investigation.Summary;
using Comet.Resources.InvestigateModule.Investigation.SidGrid;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Data;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Comet.Model.InvestigationRootCause;
using CommonResources = Comet.Resources.Common.Common;
using SummaryResource = Comet.Resources.InvestigateModule.Investigation.Summary.Summary;
namespace Comet.Application.Investigation.Services
{
    using SidGrid = Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid;
    public class InvestigationStateUiService : IInvestigationStateUiService, IUiService
    {
        /// <summary>
        /// Upper bound checked by IsEvidenceAtMaximum with &gt;=, so once seven ids are held the
        /// next selection is refused, provided callers ask before calling AddEvidence.
        /// </summary>
        private const int MaxEvidenceCount = 7;

        private readonly ICometModalUiService cometModalUiService;
        private readonly IPdfSettingsUiService pdfSettingsUiService;
        private readonly IInvestigationUiService investigationUiService;
        private readonly IAuditStateUiService auditStateUiService;
        private readonly IToastUiService toastUiService;
        private readonly IJSRuntime jSRuntime;
        private readonly ISystemClock clock;
        private readonly ICometLiteNotepadUiService cometLiteNotepadUiService;

        /// <summary>
        /// A buffer of one means each new subscriber immediately receives only the most recent
        /// value, and nothing at all until the first OnNext.
        /// </summary>
        private readonly ReplaySubject<InvestigationModel> currentInvestigationSubject = new(1);
        private readonly ReplaySubject<InvestigationEventModel> selectedEventSubject = new(1);
        private readonly ReplaySubject<InvestigationEventDataModel> selectedEventDataSubject = new(1);
        private readonly ReplaySubject<List<AuditSectionQuestionFindingModel>> currentAuditFindingsSubject = new(1);
        private readonly ReplaySubject<AuditSectionQuestionFindingModel> currentFindingSubject = new(1);
        /// <summary>
        /// Every change to Evidence pushes its new count here, so badges stay in step without
        /// reading the collection.
        /// </summary>
        private readonly ReplaySubject<int> evidenceCountSubject = new(1);
        private readonly ReplaySubject<bool> isEvidenceModeSubject = new(1);
        private readonly ReplaySubject<bool> isLoadingSubject = new(1);

        /// <summary>
        /// Set together with the public Investigation property on a successful refresh. Nearly
        /// every member here reads this field, while GenerateReport reads the property.
        /// </summary>
        private InvestigationModel investigation;
        private InvestigationEventModel selectedEvent;
        private InvestigationEventDataModel selectedEventData;
        /// <summary>
        /// Saved evidence ids of the tile captured when it was selected. IsAnyGuidNotInList
        /// compares against it, and leaving evidence mode restores a copy of it.
        /// </summary>
        private HashSet<Guid> previouslySelectedEvidence;
        /// <summary>
        /// Resource labels inserted into the executive-summary checklist message: the lite label
        /// for non-COM formats, the other for COM.
        /// </summary>
        private readonly string cometLiteSummaryString;
        private readonly string cometSummaryString;
        /// <summary>
        /// Read once at construction from CurrentValue, so a later settings change does not switch
        /// this instance between PDF and Word output.
        /// </summary>
        private readonly bool isReportPdf;
        /// <summary>
        /// Replaced on every refresh. Used only to find the title of a notepad category whose note
        /// lacks evidence.
        /// </summary>
        private List<List<NotepadRootMapModel>> notepadRootMaps = new();
        /// <summary>
        /// Index 0 is the MIME content type and index 1 the file extension. DownloadReport and
        /// GetReportFileName depend on that order.
        /// </summary>
        private readonly List<string> wordDoc = new() { "application/msword", "docx" };
        private readonly List<string> pdf = new() { "application/pdf", "pdf" };

        public InvestigationStateUiService(
            IInvestigationUiService investigationUiService,
            ICometModalUiService cometModalUiService,
            IPdfSettingsUiService pdfSettingsUiService,
            IAuditStateUiService auditStateUiService,
            IOptionsMonitor<CometSettings> cometSettings,
            ICometLiteNotepadUiService cometLiteNotepadUiService,
            IToastUiService toastUiService,
            IJSRuntime jSRuntime,
            ISystemClock clock)
        {
            this.investigationUiService = investigationUiService;
            this.cometModalUiService = cometModalUiService;
            this.pdfSettingsUiService = pdfSettingsUiService;
            this.toastUiService = toastUiService;
            this.auditStateUiService = auditStateUiService;
            this.jSRuntime = jSRuntime;
            this.clock = clock;
            this.cometLiteNotepadUiService = cometLiteNotepadUiService;
            // Baseline and working set start empty, so AddEvidence, RemoveEvidence and
            // IsAnyGuidNotInList work before any tile is selected.
            this.previouslySelectedEvidence = new();

            Evidence = new HashSet<Guid>();
            cometLiteSummaryString = SidGrid.IncidentFindings;
            cometSummaryString = SidGrid.ExecutiveSummary;
            // Chooses the report format for the life of the service.
            isReportPdf = cometSettings.CurrentValue.ReportPdf;
        }

        public IObservable<InvestigationModel> CurrentInvestigation => currentInvestigationSubject.AsObservable();
        public IObservable<InvestigationEventModel> SelectedEvent => selectedEventSubject.AsObservable();
        public IObservable<InvestigationEventDataModel> SelectedEventData => selectedEventDataSubject.AsObservable();
        public IObservable<List<AuditSectionQuestionFindingModel>> CurrentAuditFindings => currentAuditFindingsSubject.AsObservable();
        public IObservable<AuditSectionQuestionFindingModel> CurrentFinding => currentFindingSubject.AsObservable();
        public IObservable<int> EvidenceCount => evidenceCountSubject.AsObservable();
        public IObservable<bool> IsEvidenceMode => isEvidenceModeSubject.AsObservable();
        public IObservable<bool> IsLoading => isLoadingSubject.AsObservable();

        /// <summary>
        /// Every assignment in this class stores a HashSet, so duplicate adds do not grow the
        /// count. Selection replaces the instance, which means a reference held by a caller can go
        /// stale.
        /// </summary>
        public ICollection<Guid> Evidence { get; set; }

        public InvestigationModel Investigation { get; set; }
        public Guid InvestigationId { get; set; }

        /// <summary>
        /// Loads only when the id changes or nothing is loaded yet. Calling twice with the same id
        /// after a successful load does nothing, and the default Guid is ignored outright.
        /// </summary>
        public async Task InitAsync(Guid investigationId)
        {
            if (investigationId == default)
            {
                return;
            }

            // Must be computed before InvestigationId is overwritten on the next line, or a change
            // of id would never be detected.
            var shouldRefresh = InvestigationId != investigationId;
            InvestigationId = investigationId;

            if (investigation == null || shouldRefresh)
            {
                await RefreshInvestigationAsync();
            }
        }

        /// <summary>
        /// The order is: flag loading, fetch, load admin PDF settings, publish the model,
        /// initialise any linked audit, load notepad categories, clear loading, then rebind the
        /// selected tile. If the fetch returns null, the field becomes null, while the
        /// Investigation property and the subject keep the previous model.
        /// </summary>
        public async Task RefreshInvestigationAsync()
        {
            if (InvestigationId == default)
            {
                return;
            }

            SetLoading(true);
            investigation = await investigationUiService.GetByIdAsync(InvestigationId);

            if (investigation == null)
            {
                SetLoading(false);
                return;
            }

            // Awaited before the model is published, so that load is complete by the time
            // subscribers receive the new investigation.
            await pdfSettingsUiService.LoadAdminSettings();

            Investigation = investigation;
            currentInvestigationSubject.OnNext(investigation);

            if (investigation.AuditId.HasValue)
            {
                // Only investigations linked to an audit initialise audit state, and they do so
                // with filters ignored.
                await auditStateUiService.InitAsync(investigation.AuditId.Value, ignoreFilters: true);
            }

            var x = await cometLiteNotepadUiService.GetCategorisedNotepadRootMaps(InvestigationId);
            // An empty result is replaced by a new empty list rather than the returned instance.
            notepadRootMaps = x.Any() ? x : new List<List<NotepadRootMapModel>>();

            SetLoading(false);
            // Runs after loading is cleared. The selected tile still points at objects from the
            // old model, so it is looked up again by id in the fresh one.
            UpdateSelectedEvent();
        }

        /// <summary>
        /// Always returns the full list of messages. The modal opens only when at least one message
        /// exists and showModal is true. isApproval defaults to true here, whereas ShowSnaggingList
        /// defaults it to false.
        /// </summary>
        public async Task<List<string>> CheckRequirements(InvestigationModel investigationModel, List<InvestigationCometFactorModel> cometFactors, bool isApproval = true, bool showModal = true)
        {
            var settings = await pdfSettingsUiService.GetValues();
            var errorList = GetChecklist(investigationModel, cometFactors, settings);

            if (errorList.Any())
            {
                if (showModal)
                {
                    await ShowSnaggingList(errorList, investigationModel.Format, isApproval);
                }
            }

            return errorList;
        }

        /// <summary>
        /// COM investigations get a heading text that depends on approval or review. Every other
        /// format uses the modal's default heading.
        /// </summary>
        public async Task ShowSnaggingList(List<string> checklist, string format, bool isApproval = false)
        {
            if (format == InvestigationFormat.COM.ToString())
            {
                await cometModalUiService.ShowChecklistModal(checklist, isApproval ? SidGrid.SnaggingListApprovalText : SidGrid.SnaggingListReviewText);
            }
            else
            {
                await cometModalUiService.ShowChecklistModal(checklist);
            }
        }

        /// <summary>
        /// Each check returns a message or null, and only messages are kept, so an empty list means
        /// the investigation passes. cfs drops opted-out factors. HasACometFactor and
        /// CometFactorsHaveEvidence still receive the full list. Example: a COM investigation with
        /// no incident, no team and no completion date yields at least those three messages, in the
        /// order the checks run.
        /// </summary>
        public List<string> GetChecklist(InvestigationModel investigation, List<InvestigationCometFactorModel> cometFactors, SettingCollection settings)
        {
            var cfs = cometFactors.Where(cf => !cf.IsOptedOut).ToList();
            var checklist = new List<string>();

            if (investigation.Format == InvestigationFormat.COM.ToString())
            {
                AddIfNotNull(checklist, HasIncident(investigation));
                // CRT-type SIDs skip the event-tile check. All other COM checks still apply.
                if (investigation.SIDType != InvestigationSIDType.CRT.ToString())
                {
                    AddIfNotNull(checklist, HasEventTiles(investigation));
                }
                AddIfNotNull(checklist, AllEventAndEventDataTilesHaveBeenAssessed(investigation));
                AddIfNotNull(checklist, HasACometFactor(cometFactors));
                AddIfNotNull(checklist, CometFactorsHaveEvidence(investigation.Format, cometFactors, settings));
                AddIfNotNull(checklist, AllBarriersAssigned(investigation, settings));
                AddIfNotNull(checklist, AllTasksComplete(investigation));
                AddIfNotNull(checklist, AllCometFactorsHaveRootCauses(cfs));
            }

            if (investigation.Format == InvestigationFormat.C60.ToString())
            {
                AddIfNotNull(checklist, AllCometLiteNotesCategoriesHaveEvidence(investigation));
                AddIfNotNull(checklist, AllCometLiteRootCausesHaveEvidence(cfs));
                AddIfNotNull(checklist, AllBarriersAssigned(investigation, settings));
            }

            // These final checks run for every format, including formats that are neither COM nor
            // C60.
            AddIfNotNull(checklist, EachRootCauseHasAction(cfs));
            AddIfNotNull(checklist, InvestigationTeamNotEmpty(investigation));
            AddIfNotNull(checklist, BackgroundInfoPopulated(investigation));
            AddIfNotNull(checklist, ExecSummaryPopulated(investigation));
            AddIfNotNull(checklist, CompletionDatePopulated(investigation));

            return checklist;
        }
        /// <summary>
        /// A null return from a check means it passed, so nothing is added.
        /// </summary>
        private void AddIfNotNull(List<string> checklist, string value)
        {
            if (value != null)
                checklist.Add(value);
        }
        /// <summary>
        /// Passes when any event is flagged as the incident or the investigation is Comet 60. A
        /// null event list without that flag fails.
        /// </summary>
        private string HasIncident(InvestigationModel investigation)
        {
            if (investigation.InvestigationEvents?.Any(x => x.IsIncident) == true || investigation.IsComet60)
            {
                return null;
            }

            return SidGrid.NoIncidentIdentified;
        }
        /// <summary>
        /// A null event list passes, because `?.Any() == false` is false for null. An empty list,
        /// or one holding only the incident tile, fails.
        /// </summary>
        private string HasEventTiles(InvestigationModel investigation)
        {
            if (investigation.InvestigationEvents?.Any(x => !x.IsIncident) == false)
            {
                return SidGrid.NoEventTiles;
            }

            return null;
        }
        /// <summary>
        /// Skipped for C60. The incident tile itself needn't be assessed, but its data tiles must
        /// be. Returns on the first unassessed tile found, scanning events in list order.
        /// </summary>
        private string AllEventAndEventDataTilesHaveBeenAssessed(InvestigationModel investigation)
        {
            if (investigation.Format != InvestigationFormat.C60.ToString() && investigation.InvestigationEvents != null)
            {
                foreach (var investigationEvent in investigation.InvestigationEvents)
                {
                    if (!investigationEvent.IsIncident && investigationEvent.IsCometFactor == null)
                    {
                        return TileNotAssessed();
                    }

                    foreach (var investigationEventData in investigationEvent.InvestigationEventDatas)
                    {
                        if (investigationEventData.IsCometFactor == null)
                        {
                            return TileNotAssessed();
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Applies only when the MandatoryBarrierEvaluation setting is true. It fails when there
        /// are no barriers, or when any barrier lacks assignments or is still pending. The message
        /// is formatted with the investigation's own barrier term.
        /// </summary>
        private string AllBarriersAssigned(InvestigationModel investigation, SettingCollection settings)
        {
            string barriersTerm = investigation.BarrierControlType;

            if (settings.MandatoryBarrierEvaluation == true)
            {
                if (!investigation.InvestigationBarriers.Any() ||
                   investigation.InvestigationBarriers.Any(b => !b.HasAssignments || b.Status == BarrierStatus.PEN.ToString()))
                {
                    return string.Format(SidGrid.BarriersAssignedText, barriersTerm);
                }
            }

            return null;
        }

        /// <summary>
        /// Counts the full list passed in, opted-out factors included.
        /// </summary>
        private string HasACometFactor(List<InvestigationCometFactorModel> cometFactors)
        {
            if (cometFactors.Count > 0)
            {
                return null;
            }

            return SidGrid.NoCometFactorIdentified;
        }

        /// <summary>
        /// A factor whose root-cause list is null passes, because `?.Any() == false` is false for
        /// null. Only an empty list fails, and only the first failing factor is named.
        /// </summary>
        private string AllCometFactorsHaveRootCauses(List<InvestigationCometFactorModel> cometFactors)
        {
            foreach (var cometFactor in cometFactors)
            {
                if (cometFactor.InvestigationRootCauses?.Any() == false)
                {
                    return $"{cometFactor.Description} {SidGrid.DoesNotHaveRootCause}";
                }
            }

            return null;
        }

        /// <summary>
        /// Unlike the other checks, this one does not stop at the first failure. It appends the
        /// code of every root cause without actions, across all factors, to one message prefixed by
        /// EveryRootCause. The message is returned only when at least one code was collected.
        /// </summary>
        private string EachRootCauseHasAction(List<InvestigationCometFactorModel> cometFactors)
        {
            var invalidRootCauses = new List<string>();
            var errorString = SidGrid.EveryRootCause;

            foreach (var cometFactor in cometFactors)
            {
                var rootCausesWithoutAnActions = cometFactor.InvestigationRootCauses.Where(x => !x.HasActions);

                var count = rootCausesWithoutAnActions?.Count();

                foreach (var rootCause in rootCausesWithoutAnActions)
                {
                    invalidRootCauses.Add(rootCause.RootMap.Code);

                    if (rootCausesWithoutAnActions.IndexOf(rootCause) != count - 1)
                    {
                        // most of scenarios
                        errorString += $"{rootCause.RootMap.Code}, ";
                    }
                    else
                    {
                        errorString += $"{rootCause.RootMap.Code}.";
                    }
                }
            }

            return invalidRootCauses.Any() ? errorString : null;
        }

        /// <summary>
        /// Runs only for COM when MandatoryCometFactorEvidenceReview is true, and names the first
        /// factor without evidence.
        /// </summary>
        private string CometFactorsHaveEvidence(string? format, List<InvestigationCometFactorModel> cometFactors, SettingCollection settings)
        {
            if (((format == InvestigationFormat.COM.ToString()) && settings.MandatoryCometFactorEvidenceReview == true))
            {
                foreach (var cometFactor in cometFactors)
                {
                    if (!cometFactor.HasEvidence)
                    {
                        return $"{cometFactor.Description} {SidGrid.DoesNotHaveAnyEvidence}";
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// A null user list passes. Only an empty team fails.
        /// </summary>
        private string InvestigationTeamNotEmpty(InvestigationModel investigation)
        {
            if (investigation.InvestigationUsers?.Any() == false)
            {
                return SidGrid.InvestigationTeamNotEmptyText;
            }
            return null;
        }

        /// <summary>
        /// The loop returns on its first pass, so only the first incomplete task in list order is
        /// named.
        /// </summary>
        private string AllTasksComplete(InvestigationModel investigation)
        {
            if (investigation.InvestigationTasks?.Any() == true)
            {
                foreach (var investigationTask in investigation.InvestigationTasks.Where(task => !task.Completed))
                {
                    return $"{SidGrid.Task} : '{investigationTask.Task}' {SidGrid.AllTasksCompleteText}";
                }
            }

            return null;
        }
        /// <summary>
        /// C60 notes are read from the first event only. If there are no notes, a warning is
        /// returned. The `?? ""` means a missing resource still yields a non-null entry, so the
        /// check still fails.
        /// </summary>
        private string AllCometLiteNotesCategoriesHaveEvidence(InvestigationModel investigation)
        {
            var notepad = investigation.InvestigationEvents.FirstOrDefault()?.CometLiteNotes;
            if (notepad?.Any() != true)
            {
                return DiscoverAndAnalyse.NotePadCategoryWarning ?? "";
            }
            foreach (CometLiteNoteModel note in notepad)
            {
                if (note.Evidence == String.Empty || note.Evidence == null)
                {
                    // Searches the categorised maps loaded at the last refresh to find the title
                    // of the category whose note lacks evidence.
                    var rootMap = notepadRootMaps.SelectMany(x => x).FirstOrDefault(x => x.NotepadRootMapId == note.NotepadRootMapId);
                    return DiscoverAndAnalyse.NotePadEvidence + ": " + rootMap.Title;
                }
            }
            return null;
        }
        /// <summary>
        /// Looks only at the root causes of the first non-opted-out factor. No root causes at all
        /// fails, and `?? ""` keeps the failure even if the resource is missing.
        /// </summary>
        private string AllCometLiteRootCausesHaveEvidence(List<InvestigationCometFactorModel> cometFactors)
        {
            var rootCauses = cometFactors.FirstOrDefault()?.InvestigationRootCauses;
            if (rootCauses?.Any() != true)
            {
                return DiscoverAndAnalyse.DiscoverRootCause ?? "";
            }
            foreach (InvestigationRootCauseModel rootCause in rootCauses)
            {
                if (rootCause.Details == String.Empty || rootCause.Details == null)
                {
                    return DiscoverAndAnalyse.RootCauseEvidence + ": " + rootCause.RootCause;
                }
            }
            return null;
        }
        /// <summary>
        /// Null or empty text fails at once. Otherwise the markup-stripped text is tested below.
        /// </summary>
        private string BackgroundInfoPopulated(InvestigationModel investigation)
        {
            if (String.IsNullOrEmpty(investigation.BackgroundInfo))
            {
                return SidGrid.BackgroundInfoPopulatedText;
            }
            else
            {
                // Tags and HTML entities are stripped before the blank test, so "<p>&nbsp;</p>"
                // counts as empty.
                if (string.IsNullOrWhiteSpace(Regex.Replace(investigation.BackgroundInfo, "<.*?>|&.*?;", string.Empty)))
                {
                    return SidGrid.BackgroundInfoPopulatedText;
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the same tag-and-entity stripping as the background check, so markup-only summaries
        /// fail. The label inside the message depends on the format.
        /// </summary>
        private string ExecSummaryPopulated(InvestigationModel investigation)
        {
            if (string.IsNullOrWhiteSpace(investigation.Summary))
            {
                return $"{SidGrid.ExecSummaryPopulatedText} {(investigation.Format == InvestigationFormat.COM.ToString() ? cometSummaryString : cometLiteSummaryString)} {SidGrid.ExecSummaryPopulatedText2}";
            }
            else
            {
                // Example: a Summary of "<p> </p>" is not whitespace, but it becomes " " after
                // stripping and so fails.
                if (string.IsNullOrWhiteSpace(Regex.Replace(investigation.Summary, "<.*?>|&.*?;", string.Empty)))
                {
                    return $"{SidGrid.ExecSummaryPopulatedText} {(investigation.Format == InvestigationFormat.COM.ToString() ? cometSummaryString : cometLiteSummaryString)} {SidGrid.ExecSummaryPopulatedText2}";
                }
            }

            return null;
        }

        /// <summary>
        /// Any completion date value passes. Its value is not checked.
        /// </summary>
        private string CompletionDatePopulated(InvestigationModel investigation)
        {
            if (!investigation.CompletionDate.HasValue)
            {
                return SidGrid.CompletionDatePopulatedText;
            }

            return null;
        }

        /// <summary>
        /// The count is republished even when the id was already present and the count did not
        /// change.
        /// </summary>
        public void AddEvidence(Guid evidenceId)
        {
            Evidence.Add(evidenceId);
            evidenceCountSubject.OnNext(Evidence.Count);
        }

        /// <summary>
        /// False when nothing is loaded or there are no events. An event passes when it is the
        /// incident or has been assessed, and all of its data tiles are assessed. Example: two
        /// events, one with a data tile whose IsCometFactor is null, gives false. Unlike the
        /// checklist, an empty event list fails here.
        /// </summary>
        public bool AllEventsAssessed()
        {
            var allAssessed = true;

            if (investigation != null)
            {
                if (investigation.InvestigationEvents?.Any() == true)
                {
                    foreach (var investigationEvent in investigation.InvestigationEvents)
                    {
                        if ((investigationEvent.IsIncident || investigationEvent.IsCometFactor != null) &&
                            investigationEvent.InvestigationEventDatas.Any(x => x.IsCometFactor == null) == false)
                        {
                            continue;
                        }
                        allAssessed = false;
                    }
                }
                else
                {
                    allAssessed = false;
                }
            }
            else
            {
                allAssessed = false;
            }

            return allAssessed;
        }

        private string TileNotAssessed()
        {
            return SidGrid.TileNotAssessedText;
        }

        /// <summary>
        /// Writes a copy of the working set onto whichever tile is selected and republishes that
        /// tile. The Set methods null one side whenever they set the other, so at most one branch
        /// applies.
        /// </summary>
        public void ApplyEvidence()
        {
            if (selectedEvent == null && selectedEventData == null)
            {
                return;
            }

            if (selectedEvent != null)
            {
                selectedEvent.EvidenceIds = Evidence.ToList();
                selectedEventSubject.OnNext(selectedEvent);
            }
            else
            {
                selectedEventData.EvidenceIds = Evidence.ToList();
                selectedEventDataSubject.OnNext(selectedEventData);
            }
        }

        /// <summary>
        /// Null when the event list is null or empty.
        /// </summary>
        public InvestigationEventModel GetPrimaryInvestigationEvent()
        {
            var investigationEvents = investigation.InvestigationEvents;
            return investigationEvents?.FirstOrDefault();
        }

        /// <summary>
        /// `== true` turns a null barrier list into false.
        /// </summary>
        public bool IsBarrierAssignedToInvestigation(Guid? barrierId)
        {
            var barriers = investigation.InvestigationBarriers;
            return barriers?.Any(b => b.InvestigationBarrierId == barrierId) == true;
        }

        public bool IsChangeAssignedToInvestigation(Guid changeId)
        {
            var changes = investigation.InvestigationChanges;
            return changes?.Any(c => c.InvestigationChangeId == changeId) == true;
        }

        /// <summary>
        /// Removing an absent id changes nothing, but the count is still republished.
        /// </summary>
        public void RemoveEvidence(Guid evidenceId)
        {
            Evidence.Remove(evidenceId);
            evidenceCountSubject.OnNext(Evidence.Count);
        }

        /// <summary>
        /// Turning the mode on rebuilds Evidence from the selected tile's saved ids. Turning it off
        /// restores the baseline. In both cases the mode flag is published last.
        /// </summary>
        public void SetEvidenceMode(bool isEvidenceMode)
        {
            if (isEvidenceMode)
            {
                Evidence.Clear();
                // Only the selected tile's evidence ids seed the set. Every event and data tile
                // is then flagged, and the set is rebuilt from the tiles that match.
                var evidenceIdSet = new HashSet<Guid>(selectedEvent?.EvidenceIds ?? selectedEventData?.EvidenceIds ?? new List<Guid>());
                // Seed ids that match no current tile are dropped, so the rebuilt set and count
                // can be smaller than the saved list.
                foreach (var ie in investigation.InvestigationEvents)
                {
                    ie.IsSelectedEvidence = evidenceIdSet.Contains(ie.InvestigationEventId);
                    if (ie.IsSelectedEvidence)
                    {
                        Evidence.Add(ie.InvestigationEventId);
                    }

                    foreach (var ied in ie.InvestigationEventDatas)
                    {
                        ied.IsSelectedEvidence = evidenceIdSet.Contains(ied.InvestigationEventDataId);
                        if (ied.IsSelectedEvidence)
                        {
                            Evidence.Add(ied.InvestigationEventDataId);
                        }
                    }
                }

                // Only a selected event gets the rebuilt list written back. A selected data tile
                // keeps its list until ApplyEvidence or GetEventOrEventDataIfEvidenceNotSaved.
                if (selectedEvent != null)
                {
                    selectedEvent.EvidenceIds = Evidence.ToList();
                }
                evidenceCountSubject.OnNext(Evidence.Count);
            }
            else if (selectedEvent != null || selectedEventData != null)
            {
                // Leaving evidence mode puts back the baseline captured at selection. This assigns
                // a copy of that set, so the baseline stays separate, and republishes its count.
                Evidence = new HashSet<Guid>(previouslySelectedEvidence);
                evidenceCountSubject.OnNext(Evidence.Count);
            }

            isEvidenceModeSubject.OnNext(isEvidenceMode);
        }

        public void SetLoading(bool isLoading)
        {
            isLoadingSubject.OnNext(isLoading);
        }

        /// <summary>
        /// Baseline and working set are separate copies of the tile's ids, so edits to Evidence
        /// don't alter the baseline. Any unsaved working evidence is discarded. Null data is
        /// published before the new event, so subscribers never see both selected. A null argument
        /// clears the selection with empty sets.
        /// </summary>
        public void SetSelectedEvent(InvestigationEventModel investigationEventModel)
        {
            selectedEvent = investigationEventModel;
            previouslySelectedEvidence = new HashSet<Guid>(investigationEventModel?.EvidenceIds ?? Enumerable.Empty<Guid>());
            selectedEventData = null;
            Evidence = new HashSet<Guid>(investigationEventModel?.EvidenceIds ?? Enumerable.Empty<Guid>());
            selectedEventDataSubject.OnNext(null);
            selectedEventSubject.OnNext(selectedEvent);
        }

        /// <summary>
        /// Mirror of SetSelectedEvent for data tiles: it clears the event, publishes null for it
        /// first, then publishes the data tile.
        /// </summary>
        public void SetSelectedEventData(InvestigationEventDataModel investigationEventDataModel)
        {
            selectedEventData = investigationEventDataModel;
            previouslySelectedEvidence = new HashSet<Guid>(investigationEventDataModel?.EvidenceIds ?? Enumerable.Empty<Guid>());
            selectedEvent = null;
            Evidence = new HashSet<Guid>(investigationEventDataModel?.EvidenceIds ?? Enumerable.Empty<Guid>());
            selectedEventSubject.OnNext(null);
            selectedEventDataSubject.OnNext(selectedEventData);
        }

        /// <summary>
        /// Rebinds the selection to the objects in the freshly loaded model by id. If the parent
        /// event is gone, both selections are cleared. If only the data tile is gone, the old data
        /// object stays selected.
        /// </summary>
        private void UpdateSelectedEvent()
        {
            if (selectedEvent == null && selectedEventData == null)
            {
                return;
            }

            // A data tile carries its parent's event id, which is used to locate the parent when
            // no event is selected.
            var selectedEventId = selectedEvent?.InvestigationEventId ?? selectedEventData.InvestigationEventId;
            // Captured before rebinding, so the scroll below targets the previous id even when the
            // selection was cleared.
            var tileToScrollTo = selectedEvent?.InvestigationEventId ?? selectedEventData.InvestigationEventDataId;
            var investigationEvent = investigation.InvestigationEvents.FirstOrDefault(e => e.InvestigationEventId == selectedEventId);
            if (investigationEvent == null)
            {
                SetSelectedEvent(null);
                // Clears both sides. Each call publishes null for one subject and the selection it
                // sets.
                SetSelectedEventData(null);
            }
            else
            {
                if (selectedEvent != null)
                {
                    SetSelectedEvent(investigationEvent);
                }
                else
                {
                    var investigationEventData = investigationEvent.InvestigationEventDatas.FirstOrDefault(e => e.InvestigationEventDataId == selectedEventData.InvestigationEventDataId);
                    if (investigationEventData != null)
                    {
                        SetSelectedEventData(investigationEventData);
                    }
                }
            }

            jSRuntime.InvokeVoidAsync("scrollToSidGridTile", tileToScrollTo);
        }

        /// <summary>
        /// A null list is ignored, so subscribers keep the last findings.
        /// </summary>
        public void SetCurrentFindings(List<AuditSectionQuestionFindingModel> currentAuditFindings)
        {
            if (currentAuditFindings != null)
            {
                currentAuditFindingsSubject.OnNext(currentAuditFindings);
            }
        }

        /// <summary>
        /// A null finding is ignored, leaving the last published finding in place.
        /// </summary>
        public void SetCurrentFinding(AuditSectionQuestionFindingModel selectedFinding)
        {
            if (selectedFinding != null)
            {
                currentFindingSubject.OnNext(selectedFinding);
            }
        }

        /// <summary>
        /// Selects the tile to the left, clamped at the first tile. Example: target at index 3
        /// selects index 2, and target at index 0 computes -1, which is clamped to 0 so the same
        /// tile stays selected. An unknown id does nothing.
        /// </summary>
        public void SetSelectedEventToPreviousTile(Guid investigationEventId)
        {
            var selectedEventTile = investigation.InvestigationEvents
                .Where(x => x.InvestigationEventId == investigationEventId).FirstOrDefault();
            if (selectedEventTile != null)
            {
                var index = investigation.InvestigationEvents.IndexOf(selectedEventTile) - 1;
                var newIndex = index < 0 ? 0 : index;
                SetSelectedEvent(investigation.InvestigationEvents[newIndex]);
            }
        }

        /// <summary>
        /// If no event owns the data id, SetSelectedEvent(null) clears the selection.
        /// </summary>
        public void SetSelectedEventToCurrentColumn(Guid investigationEventDataId)
        {
            var investigationEventToSelect = investigation.InvestigationEvents.Where(x => x.InvestigationEventDatas.Any(a => a.InvestigationEventDataId == investigationEventDataId)).FirstOrDefault();
            SetSelectedEvent(investigationEventToSelect);
        }

        /// <summary>
        /// Returns the selected tile only when the working set differs from the baseline, and
        /// copies the working set onto it first, so the caller receives a tile ready to save.
        /// Otherwise it returns null. The result is either an event or a data model.
        /// </summary>
        public object GetEventOrEventDataIfEvidenceNotSaved()
        {
            if (selectedEvent != null)
            {
                var isEvidenceNotSaved = IsAnyGuidNotInList();
                if (isEvidenceNotSaved is true)
                {
                    selectedEvent.EvidenceIds = Evidence.ToList();
                    return selectedEvent;
                }
                return null;
            }

            if (selectedEventData != null)
            {
                var isEvidenceNotSaved = IsAnyGuidNotInList();
                if (isEvidenceNotSaved is true)
                {
                    selectedEventData.EvidenceIds = Evidence.ToList();
                    return selectedEventData;
                }
                return null;
            }

            return null;
        }

        /// <summary>
        /// Shows a warning toast as a side effect whenever it returns true.
        /// </summary>
        public bool IsEvidenceAtMaximum()
        {
            if (Evidence.Count >= MaxEvidenceCount)
            {
                toastUiService.ShowWarning(CommonResources.Warning, SidGrid.SelectMaximumEvents);
                return true;
            }

            return false;
        }

        /// <summary>
        /// All on an empty list returns true.
        /// </summary>
        public bool DoAllCometFactorsHaveEvidence(List<InvestigationCometFactorNavModel> cometFactors)
        {
            return cometFactors.All(cf => cf.HasEvidence);
        }

        /// <summary>
        /// Null or empty barrier lists give false. Otherwise every barrier must have assignments
        /// and must not be pending.
        /// </summary>
        public bool AreAllBarriersAssigned()
        {
            var areAllBarriersAssigned = false;
            if (investigation != null)
            {
                if (investigation.InvestigationBarriers?.Any() == true)
                {
                    areAllBarriersAssigned = investigation.InvestigationBarriers.All(b => b.HasAssignments && b.Status != BarrierStatus.PEN.ToString());
                }
            }

            return areAllBarriersAssigned;
        }

        /// <summary>
        /// Nothing is published when the id is not found.
        /// </summary>
        public void RemoveEvent(Guid investigationEventId)
        {
            var eventIndex = investigation.InvestigationEvents.FindIndex(e => e.InvestigationEventId == investigationEventId);
            if (eventIndex >= 0)
            {
                investigation.InvestigationEvents.RemoveAt(eventIndex);
                currentInvestigationSubject.OnNext(investigation);
            }
        }

        public void UpdateEvent(InvestigationEventModel updatedEvent)
        {
            UpdateEvents(new[] { updatedEvent });
        }

        /// <summary>
        /// Marking an event as the incident clears the flag on every other event, so at most one
        /// incident remains. Merged events replace the originals, the list is re-sorted by Order
        /// into a new list, and the model is published once, even if no id matched.
        /// </summary>
        public void UpdateEvents(IEnumerable<InvestigationEventModel> updatedEvents)
        {
            foreach (var updatedEvent in updatedEvents)
            {
                var eventIndex = investigation.InvestigationEvents.FindIndex(e => e.InvestigationEventId == updatedEvent.InvestigationEventId);
                if (eventIndex >= 0)
                {
                    var originalEvent = investigation.InvestigationEvents[eventIndex];
                    if (updatedEvent.IsIncident)
                    {
                        // If marked as incident, unmark any other investigation events
                        foreach (var investigationEvent in investigation.InvestigationEvents.Where(e => e.IsIncident && e != originalEvent))
                        {
                            investigationEvent.IsIncident = false;
                        }
                    }

                    investigation.InvestigationEvents[eventIndex] = originalEvent.ApplyChanges(updatedEvent);
                }
            }

            // Assigns a new list, so a reference to the old InvestigationEvents list no longer
            // reflects later edits.
            investigation.InvestigationEvents = investigation.InvestigationEvents.OrderBy(e => e.Order).ToList();

            currentInvestigationSubject.OnNext(investigation);
        }

        public void AddEvent(InvestigationEventModel newEvent)
        {
            investigation.InvestigationEvents.Add(newEvent);
            currentInvestigationSubject.OnNext(investigation);
        }

        /// <summary>
        /// Left inserts at the target's index. Right inserts after the target unless it is the last
        /// tile. A last or unknown target appends. Example: with three events and target index 2,
        /// inserting right appends, which has the same effect as inserting at index 3.
        /// </summary>
        public void InsertEvent(InvestigationEventModel newEvent, Guid targetInvestigationEventId, bool insertLeft)
        {
            var eventIndex = investigation.InvestigationEvents.FindIndex(e => e.InvestigationEventId == targetInvestigationEventId);
            if (insertLeft && eventIndex >= 0)
            {
                investigation.InvestigationEvents.Insert(eventIndex, newEvent);
            }
            else if (!insertLeft && eventIndex >= 0 && eventIndex < investigation.InvestigationEvents.Count - 1)
            {
                investigation.InvestigationEvents.Insert(eventIndex + 1, newEvent);
            }
            else
            {
                investigation.InvestigationEvents.Add(newEvent);
            }

            currentInvestigationSubject.OnNext(investigation);
        }

        /// <summary>
        /// The model is published even when neither the parent nor the data tile was found.
        /// </summary>
        public void UpdateEventData(InvestigationEventDataModel updatedData)
        {
            var parentEvent = investigation.InvestigationEvents.FirstOrDefault(e => e.InvestigationEventId == updatedData.InvestigationEventId);
            if (parentEvent != null)
            {
                var dataIndex = parentEvent.InvestigationEventDatas.FindIndex(d => d.InvestigationEventDataId == updatedData.InvestigationEventDataId);
                if (dataIndex >= 0)
                {
                    var originalData = parentEvent.InvestigationEventDatas[dataIndex];
                    parentEvent.InvestigationEventDatas[dataIndex] = originalData.ApplyChanges(updatedData);
                }
            }

            currentInvestigationSubject.OnNext(investigation);
        }

        /// <summary>
        /// Copies Order from the matching entries onto existing tiles and removes each match from
        /// updatedDatas, which changes the caller's list. Entries left over were moved here from
        /// other events. An existing tile with no matching entry stays in place but suppresses the
        /// publish.
        /// </summary>
        public void UpdateEventDataOrder(Guid investigationEventId, List<InvestigationEventDataModel> updatedDatas)
        {
            var parentEvent = investigation.InvestigationEvents
                .FirstOrDefault(e => e.InvestigationEventId == investigationEventId);

            if (parentEvent == null)
            {
                // An unknown parent event throws instead of being ignored, unlike the other update
                // methods.
                throw new ArgumentOutOfRangeException(nameof(investigationEventId));
            }

            var removedNode = false;
            foreach (var eventData in parentEvent.InvestigationEventDatas)
            {
                var newData = updatedDatas.Find(x => x.InvestigationEventDataId == eventData.InvestigationEventDataId);
                if (newData == null)
                {
                    removedNode = true;
                    continue;
                }

                // Remove matched data from candidates, anything left is a move candidate
                updatedDatas.Remove(newData);

                eventData.Order = newData.Order;
            }

            foreach (var eventData in updatedDatas)
            {
                // The owning event is searched across all events. If none owns the id, nothing is
                // removed, but the entry is still appended here.
                var parent = FindEventDataParentById(eventData.InvestigationEventDataId, out var index);
                parent?.InvestigationEventDatas.RemoveAt(index);
                parentEvent.InvestigationEventDatas.Add(eventData);
            }

            // Re-sorted into a new list, so moved tiles take their place by Order.
            parentEvent.InvestigationEventDatas = parentEvent.InvestigationEventDatas.OrderBy(d => d.Order).ToList();

            if (!removedNode)
            {
                currentInvestigationSubject.OnNext(investigation);
            }
        }

        /// <summary>
        /// Nothing is added or published when the parent event is not loaded.
        /// </summary>
        public void AddEventData(InvestigationEventDataModel newData)
        {
            var parentEvent = investigation.InvestigationEvents.FirstOrDefault(e => e.InvestigationEventId == newData.InvestigationEventId);
            if (parentEvent != null)
            {
                parentEvent.InvestigationEventDatas.Add(newData);
                currentInvestigationSubject.OnNext(investigation);
            }
        }

        /// <summary>
        /// Publishes even when the id is not found and nothing was removed.
        /// </summary>
        public void RemoveEventData(Guid investigationEventDataId)
        {
            var parentEvent = FindEventDataParentById(investigationEventDataId, out var index);
            parentEvent?.InvestigationEventDatas.RemoveAt(index);

            currentInvestigationSubject.OnNext(investigation);
        }

        /// <summary>
        /// Linear scan over events, then their data tiles, returning the first match. When the id
        /// is not found, it returns null with index -1, and callers guard the removal with `?.`.
        /// </summary>
        private InvestigationEventModel FindEventDataParentById(Guid investigationEventDataId, out int index)
        {
            foreach (var investigationEvent in investigation.InvestigationEvents)
            {
                for (var i = 0; i < investigationEvent.InvestigationEventDatas.Count; i++)
                {
                    if (investigationEvent.InvestigationEventDatas[i].InvestigationEventDataId == investigationEventDataId)
                    {
                        index = i;
                        return investigationEvent;
                    }
                }
            }

            index = -1;
            return null;
        }

        /// <summary>
        /// True when the working set holds an id missing from the baseline, or the sizes differ,
        /// which catches removals. Example: baseline {A,B} and working {A} gives false for the
        /// first test, but 1≠2 gives true.
        /// </summary>
        private bool IsAnyGuidNotInList()
        {
            return Evidence.Any(x => !previouslySelectedEvidence.Contains(x)) || (Evidence.Count != previouslySelectedEvidence.Count);
        }

        public async Task LoadCurrentInvestigation()
        {
            await RefreshInvestigationAsync();
        }
        /// <summary>
        /// The draft state is computed up front, but summary downloads always pass false, so
        /// summary file names never carry the draft suffix.
        /// </summary>
        public async Task GenerateAndDownloadReport(bool isSummary)
        {
            var isDraft = GetIsDraft();
            byte[] report;

            if (isSummary)
            {
                report = await GenerateSummaryReport();
                await DownloadReport(report, true, false);
            }
            else
            {
                report = await GenerateReport(isDraft);
                await DownloadReport(report, false, isDraft);
            }
        }

        private async Task<byte[]> GenerateSummaryReport()
        {
            return await PrintSummaryReport();
        }

        private async Task<byte[]> PrintSummaryReport()
        {
            return await investigationUiService.GenerateSummaryReportAsync(investigation.InvestigationId);
        }

        /// <summary>
        /// The report type follows the public Investigation property's IsComet60 flag, while the id
        /// comes from the private field.
        /// </summary>
        private async Task<byte[]> GenerateReport(bool draft)
        {
            byte[] report;
            if (Investigation.IsComet60)
            {
                report = await investigationUiService.GenerateCometLiteReportAsync(investigation.InvestigationId, draft);
            }
            else
            {
                report = await investigationUiService.GenerateReportAsync(investigation.InvestigationId, draft);
            }
            return report;
        }

        /// <summary>
        /// A null or empty byte array shows an error toast instead of starting a download.
        /// </summary>
        private async Task DownloadReport(byte[] report, bool isSummary, bool isDraft)
        {
            if (report?.Length > 0)
            {
                var format = isReportPdf ? pdf : wordDoc;
                var fileName = GetReportFileName(format, isSummary, isDraft);
                await jSRuntime.InvokeVoidAsync("downloadFromByteArray", new { ByteArray = report, FileName = fileName, ContentType = format[0] });
            }
            else
            {
                toastUiService.ShowError(CommonResources.ReportErrorTitle, CommonResources.ReportErrorMes);
            }
        }

        /// <summary>
        /// Characters other than ASCII letters, digits and underscore are removed from the name.
        /// Example: a PDF draft summary of "Pump #4 leak" becomes
        /// COMET_{Investigation}_{SummaryName}Pump4leak_{time}_{Draft}.pdf, with the braces
        /// standing for the resource and clock values.
        /// </summary>
        private string GetReportFileName(List<string> format, bool isSummary, bool isDraft)
        {
            var timeNow = clock.Now.ToString(FormatConstants.FileDateFormat);
            var investigationName = Regex.Replace(investigation.Name, @"[^a-zA-Z0-9_]+", string.Empty);
            var summary = isSummary ? SummaryResource.SummaryName : string.Empty;
            var draft = isDraft ? "_" + SummaryResource.Draft : string.Empty;
            return $"COMET_{SummaryResource.Investigation}_{summary}{investigationName}_{timeNow}{draft}.{format[1]}";
        }

        /// <summary>
        /// A deleted investigation is always a draft. Otherwise the report is a draft unless Status
        /// is exactly "CLS".
        /// </summary>
        private bool GetIsDraft()
        {
            return investigation.IsDeleted || investigation.Status != "CLS";
        }
    }
}
