/*
 * View model behind the preventative-action modal. InitAsync stores the root cause id and
 * subscribes six observable streams from the investigation-state and investigation-action UI
 * services, keeping each subscription in one CompositeDisposable. It then asks the action service
 * to load the comet factor, the root cause and that root cause's actions. The stream handlers copy
 * what those loads publish into bindable properties through SetValue. The root-cause handler also
 * starts the suggested-action load, which uses the investigation id taken from the investigation
 * stream. AddAction sends the selected action text back to the service, and Dispose ends every
 * subscription.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common.Settings;
using Comet.Model.Models.SuggestedAction;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Model.Investigation;
using Comet.Model.InvestigationAction;
using Microsoft.Extensions.Options;
using System.Reactive.Disposables;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.InvestigationRootCause;
using Comet.Resources.InvestigateModule.Investigation.ReviewAndActionLite;
using Comet.Resources.Common;

namespace Comet.Application.Investigation.PreventativeActions
{
    using Action = Comet.Model.InvestigationAction.InvestigationActionModel;
    public class PreventativeActionModalViewModel : ViewModelBase, IDisposable
    {
        private readonly IInvestigationActionUiService investigationActionUiService;
        private readonly IInvestigationStateUiService investigationStateUiService;
        private readonly IOptionsMonitor<CometSettings> cometSettings;
        private readonly IToastUiService toastUiService;
        private InvestigationCometFactorNavModel currentCometFactor;
        private InvestigationRootCauseModel currentRootCause;
        private bool hasSuggestedActions;
        private List<string> investigationActionsStrings;
        /// <summary>
        /// OnNextInvestigation writes this field directly instead of using the InvestigationId
        /// setter, so the write does not go through SetValue. AddAction and the suggested-action
        /// load read this field.
        /// </summary>
        private Guid investigationId;
        private bool isClosed;
        private bool isArchived;
        private bool isDeleted;
        private string rootCauseDescription;
        private string selectedAction;
        private List<Action> selectedRootCauseActions;
        private bool selectedRootCauseHasActions;
        private bool showHumanFactorAnalysisSection;
        private List<SuggestedActionModel> suggestedActions;
        private string code;
        /// <summary>
        /// Set by InitAsync from the modal's parameter and read by AddAction. No public property
        /// exposes it.
        /// </summary>
        private Guid rootCauseId;

        public PreventativeActionModalViewModel(IInvestigationActionUiService investigationActionUiService, 
                                                IInvestigationStateUiService investigationStateUiService,
                                                IOptionsMonitor<CometSettings> cometSettings,
                                                IToastUiService toastUiService)
        {
            this.investigationStateUiService = investigationStateUiService;
            this.cometSettings = cometSettings;
            this.investigationActionUiService = investigationActionUiService;
            this.toastUiService = toastUiService;
        }

        /// <summary>
        /// Holds every subscription made in InitAsync, so a single Dispose call tears all of them
        /// down.
        /// </summary>
        readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

        public InvestigationCometFactorNavModel CurrentCometFactor
        {
            get => currentCometFactor;
            set => SetValue(ref currentCometFactor, value);
        }

        public InvestigationRootCauseModel CurrentRootCause
        {
            get => currentRootCause;
            set => SetValue(ref currentRootCause, value);
        }

        public bool HasSuggestedActions
        {
            get => hasSuggestedActions;
            set => SetValue(ref hasSuggestedActions, value);
        }

        public List<string> InvestigationActionsStrings
        {
            get => investigationActionsStrings;
            set => SetValue(ref investigationActionsStrings, value);
        }

        public bool IsClosed
        {
            get => isClosed;
            set => SetValue(ref isClosed, value);
        }

        public bool IsArchived
        {
            get => isArchived;
            set => SetValue(ref isArchived, value);
        }

        public bool IsDeleted
        {
            get => isDeleted;
            set => SetValue(ref isDeleted, value);
        }

        /// <summary>
        /// Computed on each read and never passed to SetValue. For example, a closed but otherwise
        /// active investigation gives false. It only changes in the view when some other property
        /// change triggers a re-render.
        /// </summary>
        public bool IsEdit => !IsArchived && !IsDeleted && !IsClosed;

        public string RootCauseDescription
        {
            get => rootCauseDescription;
            set => SetValue(ref rootCauseDescription, value);
        }

        public string SelectedAction
        {
            get => selectedAction;
            set => SetValue(ref selectedAction, value);
        }

        public List<Action> SelectedRootCauseActions
        {
            get => selectedRootCauseActions;
            set => SetValue(ref selectedRootCauseActions, value);
        }

        public bool SelectedRootCauseHasActions
        {
            get => selectedRootCauseHasActions;
            set => SetValue(ref selectedRootCauseHasActions, value);
        }

        public bool ShowHumanFactorAnalysisSection
        {
            get => showHumanFactorAnalysisSection;
            set => SetValue(ref showHumanFactorAnalysisSection, value);
        }

        public List<SuggestedActionModel> SuggestedActions
        {
            get => suggestedActions;
            set => SetValue(ref suggestedActions, value);
        }

        public Guid InvestigationId
        {
            get => investigationId;
            set => SetValue(ref investigationId, value);
        }

        public string Code
        {
            get => code;
            set => SetValue(ref code, value);
        }

        /// <summary>
        /// A null, empty or whitespace-only selection such as "  " shows a warning toast and calls
        /// no service. This method updates no property itself.
        /// </summary>
        public async Task AddAction()
        {
            if (!string.IsNullOrWhiteSpace(SelectedAction))
            {
                await investigationActionUiService.AddAction(investigationId, SelectedAction, rootCauseId);
            }
            else
            {
                toastUiService.ShowError(Comet.Resources.Common.Common.Warning, ReviewAndActionLite.PreventiveActionEmpty);
            }
            
        }

        /// <summary>
        /// The subscriptions are made before the Load calls so that the values those loads publish
        /// reach the handlers below.
        /// </summary>
        public async Task InitAsync(Guid cometFactorId ,Guid rootCauseId)
        {
            this.rootCauseId = rootCauseId;

            subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
            subscriptionSink.Add(investigationActionUiService.CurrentCometFactor.Subscribe(OnNextCometFactor));
            subscriptionSink.Add(investigationActionUiService.CurrentRootCause.Subscribe(OnNextRootCause));
            subscriptionSink.Add(investigationActionUiService.SelectedRootCauseActions.Subscribe(OnNextSelectedRootCauseActions));
            subscriptionSink.Add(investigationActionUiService.InvestigationActions.Subscribe(OnNextInvestigationActions));
            subscriptionSink.Add(investigationActionUiService.SuggestedActionsByRootCause.Subscribe(OnNextSuggestedActions));

            await investigationActionUiService.LoadCurrentCometFactor(cometFactorId);

            await investigationActionUiService.LoadCurrentRootCause(rootCauseId);

            await investigationActionUiService.LoadSelectedRootCauseActions(rootCauseId);
        }

        /// <summary>
        /// The flag is cleared before the list is swapped, so anything bound to it sees false while
        /// the list changes. A null or empty list leaves it false because ?.Any() == true treats
        /// null as false.
        /// </summary>
        public void OnNextSelectedRootCauseActions(List<Action> rootCauseActions)
        {
            SelectedRootCauseHasActions = false;
            
            SelectedRootCauseActions = rootCauseActions;

            SelectedRootCauseHasActions = rootCauseActions?.Any() == true;
        }

        public void OnNextSuggestedActions(List<SuggestedActionModel> suggestedActions)
        {
            SuggestedActions = suggestedActions;

            // Both null and an empty list give false.
            HasSuggestedActions = suggestedActions?.Any() == true;
        }

        private void OnNextCometFactor(InvestigationCometFactorNavModel cometFactor)
        {
            CurrentCometFactor = cometFactor;

            // The section shows only when both conditions hold. For example, a human-factor comet
            // factor with the HumanFactors setting off gives false. CurrentValue is read on each
            // emission, so a settings change takes effect at the next comet factor.
            ShowHumanFactorAnalysisSection = cometFactor?.IsHumanFactor == true && cometSettings.CurrentValue.HumanFactors;
        }

        private void OnNextInvestigationActions(List<Action> investigationActions)
        {
            // Grouping by name and keeping the keys yields the distinct action names in first-seen
            // order. For example, actions named Train, Audit, Train give ["Train", "Audit"].
            InvestigationActionsStrings = investigationActions
                .GroupBy(x => x.ActionEntity.Name)
                .Select(y => y.Key)
                .ToList();
        }

        private void OnNextInvestigation(InvestigationModel investigation)
        {
            // Assigned to the field rather than the property, so no SetValue call is made for the
            // id. The three flags below do go through their setters.
            investigationId = investigation.InvestigationId;

            IsClosed = investigation.IsClosed;

            IsArchived = investigation.Archived;

            IsDeleted = investigation.IsDeleted;
        }

        /// <summary>
        /// An async void handler lets the subscription callback start the follow-up load without
        /// awaiting it. Code, the root cause text, is both shown and used as the suggested-action
        /// key.
        /// </summary>
        private async void OnNextRootCause(InvestigationRootCauseModel rootCause)
        {
            CurrentRootCause = rootCause;
            Code = rootCause.RootCause;
            RootCauseDescription = rootCause.Description;

            // Suggested actions are requested by investigation id and root cause code. This relies
            // on investigationId having been set by an earlier investigation emission. The result
            // comes back through the SuggestedActionsByRootCause subscription into
            // OnNextSuggestedActions.
            await investigationActionUiService.LoadSuggestedActionsByRootCauseAsync(investigationId, rootCause.RootCause);
        }

        /// <summary>
        /// Ends all six stream subscriptions. The modal component calls this from its own Dispose.
        /// </summary>
        public void Dispose() => subscriptionSink.Dispose();
    }
}
