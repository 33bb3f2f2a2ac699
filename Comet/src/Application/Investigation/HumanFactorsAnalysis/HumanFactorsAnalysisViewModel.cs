/*
 * Backs the human factors analysis screen. It copies values from the investigation state, human
 * factor analysis and comet factor services into bindable properties, and writes a chosen failure
 * stage back through the analysis service. InitAsync must run first: it subscribes every handler,
 * then initialises the services and loads the comet factors. Each new human factor list queues a
 * reselection, which resets the tabs and reloads the current factor. Dispose ends all
 * subscriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Common;
using Comet.Common.Constants;
using Comet.Model.InvestigationCometFactor;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.Investigation.HumanFactorsAnalysis
{
    public class HumanFactorsAnalysisViewModel : ViewModelBase, IDisposable
    {
        private readonly ICometModalUiService cometModalUiService;
        private readonly IHumanFactorAnalysisUiService humanFactorAnalysisUiService;
        private readonly IInvestigationStateUiService investigationStateUiService;
        private readonly IInvestigationCometFactorUiService investigationCometFactorUiService;
        private readonly IBackgroundTaskService backgroundTaskService;
        private List<InvestigationCometFactorNavModel> cometFactors;

        /// <summary>
        /// Holds every subscription made in InitAsync so Dispose can end them together; it stays
        /// empty until InitAsync runs.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new();

        private bool hasLoaded;
        private int failureStageTab;
        private HFPostModel hfPostModel;

        private List<InvestigationCometFactorNavModel> humanFactors;

        private bool isClosed;
        private bool isArchived;
        private bool isDeleted;
        private string selectedEventName;

        private InvestigationCometFactorNavModel selectedCometFactor;

        public HumanFactorsAnalysisViewModel(
            IHumanFactorAnalysisUiService humanFactorAnalysisUiService, 
            IInvestigationStateUiService investigationStateUiService, 
            ICometModalUiService cometModalUiService, 
            IInvestigationCometFactorUiService investigationCometFactorUiService,
            IBackgroundTaskService backgroundTaskService
            )
        {
            this.humanFactorAnalysisUiService = humanFactorAnalysisUiService;
            this.investigationStateUiService = investigationStateUiService;
            this.cometModalUiService = cometModalUiService;
            this.investigationCometFactorUiService = investigationCometFactorUiService;
            this.backgroundTaskService = backgroundTaskService;
        }
        
        public List<InvestigationCometFactorNavModel> CometFactors
        {
            get => cometFactors;
            set => SetValue(ref cometFactors, value);
        }

        public bool HasLoaded
        {
            get => hasLoaded;
            set => SetValue(ref hasLoaded, value);
        }

        public int FailureStageTab
        {
            get => failureStageTab;
            set => SetValue(ref failureStageTab, value);
        }

        public HFPostModel HfPostModel
        {
            get => hfPostModel;
            set => SetValue(ref hfPostModel, value);
        }

        /// <summary>
        /// Computed from SelectedHumanFactor on each read; it has no backing field.
        /// </summary>
        public bool HumanFactorIsSelected => SelectedHumanFactor is not null;

        public List<InvestigationCometFactorNavModel> HumanFactors
        {
            get => humanFactors;
            set => SetValue(ref humanFactors, value);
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
        /// Editing is allowed only while the investigation is not closed, not archived and not
        /// deleted; all three flags are set by OnNextInvestigation.
        /// </summary>
        public bool IsEdit => !IsClosed && !IsArchived && !IsDeleted;

        /// <summary>
        /// True both when no factor is selected and when the selected factor has no failure stage
        /// yet.
        /// </summary>
        public bool NoFailureStageIdentified => SelectedHumanFactor?.FailureStageIdentification is null;

        public string SelectedEventName
        {
            get => selectedEventName;
            set => SetValue(ref selectedEventName, value);
        }

        public InvestigationCometFactorNavModel SelectedHumanFactor
        {
            get => selectedCometFactor;
            set => SetValue(ref selectedCometFactor, value);
        }
        
        /// <summary>
        /// These change only the local tab index. The analysis service is not told, and a later
        /// value on its FailureStageTab stream replaces whatever they set.
        /// </summary>
        public void FailureStageTabBack()
        {
            FailureStageTab--;
        }

        public void FailureStageTabForward()
        {
            FailureStageTab++;
        }

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }
        
        public async Task InitAsync(Guid investigationId)
        {
            // The subscriptions are registered before the awaits below, so values the services
            // publish while initialising already reach the handlers.
            subscriptionSink.Add(this.investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
            subscriptionSink.Add(this.humanFactorAnalysisUiService.HumanFactors.Subscribe(OnNextHumanFactors));
            subscriptionSink.Add(this.humanFactorAnalysisUiService.CurrentHumanFactor.Subscribe(OnNextCurrentHumanFactor));
            subscriptionSink.Add(this.humanFactorAnalysisUiService.FailureStageTab.Subscribe(OnNextFailureStageTab));
            subscriptionSink.Add(this.humanFactorAnalysisUiService.HfPostModel.Subscribe(OnNextHfPostModel));
            subscriptionSink.Add(this.investigationCometFactorUiService.CurrentCometFactors.Subscribe(OnNextCometFactors));

            // Investigation state is initialised first, then the human factor data, then the comet
            // factors are loaded. HasLoaded becomes true only after all three finish, and stays
            // false if any of them throws.
            await this.investigationStateUiService.InitAsync(investigationId);
            await this.humanFactorAnalysisUiService.InitAsync(investigationId);
            
            await this.investigationCometFactorUiService.LoadInvestigationCometFactors(investigationId);

            HasLoaded = true;
        }

        public void OnNextCurrentHumanFactor(InvestigationCometFactorNavModel selectedHumanFactor)
        {
            SelectedHumanFactor = selectedHumanFactor;

            // The display name prefers the linked Event's description, then EventData's, then the
            // factor's own; with no selection it becomes null.
            if (SelectedHumanFactor?.Event is not null)
            {
                SelectedEventName = SelectedHumanFactor.Event.Description;
            }
            else if (SelectedHumanFactor?.EventData is not null)
            {
                SelectedEventName = SelectedHumanFactor.EventData.Description;
            }
            else
            {
                SelectedEventName = SelectedHumanFactor?.Description;
            }
        }

        public void OnNextFailureStageTab(int selectedTab)
        {
            FailureStageTab = selectedTab;
        }

        public void OnNextHfPostModel(HFPostModel model)
        {
            HfPostModel = model;
        }

        public void OnNextHumanFactors(List<InvestigationCometFactorNavModel> cometFactors)
        {
            HumanFactors = cometFactors;

            // A null list and an empty list both take this branch and queue a selection of null,
            // which only resets the tabs.
            if (HumanFactors?.Any() != true)
            {
                backgroundTaskService.QueueTask(() => SelectHumanFactor(null));
            }
            else
            {
                // This keeps the current selection by matching its id in the new list, or takes
                // the first entry when nothing was selected. If the selected id is gone, toSelect
                // is null and the queued call only resets the tabs.
                var toSelect = SelectedHumanFactor is null
                    ? cometFactors.FirstOrDefault()
                    : cometFactors.FirstOrDefault(cf =>
                        cf.InvestigationCometFactorId == SelectedHumanFactor.InvestigationCometFactorId);
            
                // The selection is handed to the background task service instead of being awaited
                // inside this stream handler.
                backgroundTaskService.QueueTask(() => SelectHumanFactor(toSelect));   
            }
        }
        
        private void OnNextCometFactors(List<InvestigationCometFactorNavModel> cometFactors)
        {
            // A null list is stored as an empty one, so bindings never receive null.
            this.CometFactors = cometFactors ?? new List<InvestigationCometFactorNavModel>();
        }

        public async Task PutFailureStage(string evidence)
        {
            // The tab index picks the key at that position in ValuesAndDescriptions; for example,
            // tab 2 stores the third key. ElementAt throws if the index is negative or past the
            // end, and SelectedHumanFactor must not be null.
            SelectedHumanFactor!.FailureStageIdentification = FailureStageConstant.ValuesAndDescriptions
                .ElementAt(FailureStageTab).Key;
            SelectedHumanFactor.FailureStageDecisionLogic = evidence;

            // The model held in SelectedHumanFactor is changed in place before this call, so it
            // keeps the new values even if the update fails.
            await this.humanFactorAnalysisUiService.UpdateHumanFactor(SelectedHumanFactor!.InvestigationCometFactorId, SelectedHumanFactor);
        }
        
        public async Task SelectHumanFactor(InvestigationCometFactorNavModel selectedHumanFactor)
        {
            // Both the failure stage tab and the Pif tab are reset to the first tab before any
            // load, including when selectedHumanFactor is null.
            FailureStageTab = 0;
            this.humanFactorAnalysisUiService.LoadPifTab(0);

            if (selectedHumanFactor is not null)
            {
                await this.humanFactorAnalysisUiService.LoadCurrentHumanFactorById(selectedHumanFactor.InvestigationCometFactorId);
            }

            // FailureStageTabChanged runs last, after any new factor has been loaded.
            this.humanFactorAnalysisUiService.FailureStageTabChanged();
        }

        public async Task ShowEvidenceModal()
        {
            var evidence = await cometModalUiService.ShowEvidenceModal(HfPostModel);
            // A null, empty or whitespace result saves nothing.
            if (!string.IsNullOrWhiteSpace(evidence))
            {
                await PutFailureStage(evidence);
            }
        }

        private void OnNextInvestigation(Model.Investigation.InvestigationModel investigation)
        {
            // These three flags decide IsEdit.
            IsClosed = investigation.IsClosed;
            IsArchived = investigation.Archived;
            IsDeleted = investigation.IsDeleted;
        }
    }
}
