/*
 * Holds the state for the Discover and Analyse page and turns investigation updates into the flags
 * and values the page renders. InitAsync subscribes to the state service's current-investigation
 * and current-finding streams, then initialises that service. Each investigation pushed afterwards
 * sets edit rights, the first event, the findings list and the barrier label, and tells the
 * service which event and finding are selected. Tab selection is kept as a plain index that the
 * page compares against fixed positions, and SaveField builds the save callbacks used by
 * auto-saving text fields.
 */
using System.Reactive.Disposables;
using System.Text.Json;
using Comet.Application.Assured.AssuredLite.DiscoverAndAnalyse.AuditFindingDetails;
using Comet.Application.Assured.AssuredLite.DiscoverAndAnalyse.ReferenceFilesTable;
using Comet.Application.CometLite.CometLiteBarriersContainer;
using Comet.Application.CometLite.CometLiteChangesContainer;
using Comet.Application.CometLite.CometLiteImageGallery;
using Comet.Application.CometLite.CometLiteRootMaps;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common;
using Comet.Model.Investigation;
using Comet.Model.InvestigationEvent;
using Comet.Shared.Abstractions;
using Comet.Services.Interface;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Syncfusion.Blazor.Navigations;
using Comet.Utility;

namespace Comet.Application.Assured.AssuredLite.DiscoverAndAnalyse
{
    public class DiscoverAndAnalyseViewModel : ViewModelBase, IDisposable
    {
        #region Propertie

        /// <summary>
        /// Owns both stream subscriptions, so disposing it detaches OnNextInvestigation and
        /// OnNextCurrentFinding at once.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new();
        private readonly ICometModalUiService cometModalUiService;
        private readonly IInvestigationUiService investigationUiService;
        private readonly IInvestigationStateUiService investigationStateUiService;

        private Guid investigationId;
        private Guid eventId;
        private string barrierButtonLabel;
        private bool isEdit;
        private bool eventIdLoaded;
        private bool dataLoaded;
        private bool hasLoaded;
        private InvestigationModel investigation;
        private int selectedTabIndex;
        private int auditFindingDetailsIndex;
        /// <summary>
        /// Tab positions are fixed: Audit Finding Details is tab 0 and Root Maps is tab 1, matching
        /// the order the page adds them. Because selectedTabIndex starts at 0, the finding details
        /// header starts out marked as selected.
        /// </summary>
        private int rootMapsTabIndex = 1;
        private string backgroundInfo;

        private readonly Dictionary<string, object> investigationAttachmentsTitle = new()
        {
            { "title", "Investigation Attachments" }
        };
        #endregion

        #region Public Methods

        public DiscoverAndAnalyseViewModel(IInvestigationStateUiService investigationStateUiService,
        ICometModalUiService cometModalUiService, IInvestigationUiService investigationUiService)
        {
            this.investigationStateUiService = investigationStateUiService;
            this.cometModalUiService = cometModalUiService;
            this.investigationUiService = investigationUiService;
        }

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        /// <summary>
        /// Each call adds another pair of subscriptions to the sink, so one call per view-model
        /// instance is expected.
        /// </summary>
        public async Task InitAsync(Guid investigationId)
        {
            this.investigationId = investigationId;

            subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
            subscriptionSink.Add(investigationStateUiService.CurrentFinding.Subscribe(OnNextCurrentFinding));

            // State service initialisation is awaited before hasLoaded is set, so the page keeps
            // its spinner until it completes.
            await investigationStateUiService.InitAsync(investigationId);
            // This assigns the field directly, so the page sees it on the render Blazor performs
            // after OnInitializedAsync returns, not through a property change.
            hasLoaded = true;
        }

        private List<Model.AuditSectionQuestionFinding.AuditSectionQuestionFindingModel> findings;
        private Model.AuditSectionQuestionFinding.AuditSectionQuestionFindingModel currentFinding;
        private bool findingsLoaded;

        public List<Model.AuditSectionQuestionFinding.AuditSectionQuestionFindingModel> Findings
        {
            get => findings;
            set
            {
                SetValue(ref findings, value);
            }
        }

        public Model.AuditSectionQuestionFinding.AuditSectionQuestionFindingModel CurrentFinding
        {
            get => currentFinding;
            set
            {
                SetValue(ref currentFinding, value);
            }
        }

        public Guid EventId
        {
            get => eventId;
            set => SetValue(ref eventId, value);
        }

        public bool DataLoaded
        {
            get => dataLoaded;
            set => SetValue(ref dataLoaded, value);
        }

        public bool HasLoaded
        {
            get => hasLoaded;
            set => SetValue(ref hasLoaded, value);
        }

        public bool IsEdit
        {
            get => isEdit;
            set => SetValue(ref isEdit, value);
        }

        public Dictionary<string, object> InvestigationAttachmentsTitle => investigationAttachmentsTitle;

        public string BarrierButtonLabel
        {
            get => barrierButtonLabel;
            set => SetValue(ref barrierButtonLabel, value);
        }

        public InvestigationModel Investigation
        {
            get
            {
                return investigation;
            }
            set => SetValue(ref investigation, value);
        }

        /// <summary>
        /// Event functions
        /// </summary>
        /// <param name="model"></param>
        public void OnNextInvestigation(InvestigationModel model)
        {

            // Null investigations are ignored and leave all earlier state in place.
            if (model != null)
            {
                // The model is stored through the field instead of the Investigation setter, so
                // this assignment alone raises no change notification; the property setters below
                // do.
                investigation = model;

                // Editing is allowed only while the investigation is open, not archived and not
                // deleted; for example, a closed investigation gives IsEdit false and makes every
                // child panel read-only.
                IsEdit = !investigation.IsClosed && !investigation.Archived && !investigation.IsDeleted;

                if (investigation.InvestigationEvents?.Any() == true)
                {
                    // Only the first event is used, and with an empty or null list EventId keeps
                    // its earlier value.
                    EventId = investigation.InvestigationEvents[0].InvestigationEventId;
                }

                // Both checks must hold: a first event whose id is Guid.Empty counts as not
                // loaded.
                eventIdLoaded = investigation.InvestigationEvents?.Any() == true && EventId != Guid.Empty;

                if (eventIdLoaded)
                {
                    // Indexing [0] is safe because eventIdLoaded requires the current model to
                    // have at least one event.
                    investigationStateUiService.SetSelectedEvent(investigation.InvestigationEvents[0]);
                }

                Findings = investigation.Findings;

                // A null or empty findings list leaves findingsLoaded false, and the service is
                // then told nothing about findings.
                findingsLoaded = Findings?.Any() == true;

                if (findingsLoaded)
                {
                    // The whole list goes to the service and its first finding is selected;
                    // CurrentFinding here changes only when the service pushes through the
                    // CurrentFinding stream.
                    investigationStateUiService.SetCurrentFindings(Findings);
                    investigationStateUiService.SetCurrentFinding(Findings[0]);
                }

                // The page shows its panels only when both an event and at least one finding
                // exist; for example, two events with no findings give DataLoaded false.
                DataLoaded = eventIdLoaded && findingsLoaded;

                BarrierButtonLabel = investigation.BarrierButtonLabel;

            }
        }



        private void OnNextCurrentFinding(Model.AuditSectionQuestionFinding.AuditSectionQuestionFindingModel incomingCurrentFinding)
        {
            CurrentFinding = incomingCurrentFinding;
        }

        public void SetSelectedTabIndex(int selectedIndex)
        {
            selectedTabIndex = selectedIndex;
        }

        /// <summary>
        /// Compared at render time against the last index stored by SetSelectedTabIndex, and the
        /// extra tab-selected class marks the active header.
        /// </summary>
        public string GetFindingDetailsTabCssClass()
        {
            return selectedTabIndex == auditFindingDetailsIndex
                ? "finding-and-rootmaps-tab tab-selected"
                : "finding-and-rootmaps-tab";
        }

        public string GetRootMapsTabCssClass()
        {
            return selectedTabIndex == rootMapsTabIndex
            ? " finding-and-rootmaps-tab tab-selected"
            : "finding-and-rootmaps-tab";
        }

        /// <summary>
        /// Returns a callback instead of saving at once, so the text field decides when to save.
        /// The investigation id is read when the callback runs, so it uses whichever investigation
        /// is current at that moment.
        /// </summary>
        public Func<string, Task<bool>> SaveField(string fieldName)
        {
            return async fieldValue =>
            {
                // The value is JSON-serialised before sending, so the text abc travels as a JSON
                // string literal with surrounding quotes, and a null value travels as null. The
                // awaited result is the service's boolean return.
                return await investigationUiService.UpdateInvestigationByFieldAsync(investigation.InvestigationId, new Comet.Model.Models.AutoSaveTextField.AutoSaveFieldModel()
                {
                    FieldName = fieldName,
                    FieldValue = JsonSerializer.Serialize(fieldValue)
                });
            };
        }
        #endregion
    }
}
