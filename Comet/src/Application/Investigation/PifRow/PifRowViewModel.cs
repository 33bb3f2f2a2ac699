/*
 * Holds the state of one performance-factor row and turns a chosen level into create, update or
 * delete calls on the comet-factor/performance-factor REST service. The component sets
 * CometFactorId and PerformanceFactor and then calls InitAsync, which subscribes to the current
 * investigation and calls GetPif. GetPif maps the stored link to a level: no record means NA,
 * IsMajor false means LOW, and IsMajor true means HIGH. OnPifSelected writes the new level,
 * re-reads the record, and asks the human-factor analysis service to reload the comet factor. The
 * subscription is kept in a CompositeDisposable, which Dispose releases.
 */
using System;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.CometFactorPerformanceFactor;
using Comet.Model.Investigation;
using Comet.Model.PerformanceFactor;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.Investigation.PifRow
{
    public class PifRowViewModel : ViewModelBase, IDisposable
    {
        #region Members

        private ICometFactorPerformanceFactorRestService cometFactorPerformanceFactorRestService;
        private IHumanFactorAnalysisUiService humanFactorAnalysisUiService;
        private IInvestigationStateUiService investigationStateUiService;
        private PerformanceFactorModel performanceFactor;
        /// <summary>
        /// This is the stored link for this comet factor and performance factor, or null when none
        /// exists. Whether it exists and its IsMajor flag together define the current level.
        /// </summary>
        private CometFactorPerformanceFactorModel cfPif;
        private InvestigationModel investigation;
        private Guid investigationId;
        private PifLevel selectedPifLevel;
        private CompositeDisposable subscriptionSink = new CompositeDisposable();
        /// <summary>
        /// This is a plain field read by the buttons' Disabled parameter. Unlike the properties
        /// below, it is not set through SetValue.
        /// </summary>
        public bool IsDisabled;

        #endregion

        #region Contructors

        public PifRowViewModel(
            ICometFactorPerformanceFactorRestService cometFactorPerformanceFactorRestService,
            IHumanFactorAnalysisUiService humanFactorAnalysisUiService,
            IInvestigationStateUiService investigationStateUiService)
        {
            this.cometFactorPerformanceFactorRestService = cometFactorPerformanceFactorRestService;
            this.humanFactorAnalysisUiService = humanFactorAnalysisUiService;
            this.investigationStateUiService = investigationStateUiService;
        }

        /// <summary>
        /// Call this only after CometFactorId and PerformanceFactor are set, because GetPif reads
        /// both. Each call adds one more subscription to the sink.
        /// </summary>
        public async Task InitAsync()
        {
            subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
            await GetPif();
        }

        #endregion

        #region Properties

        public InvestigationModel Investigation
        {
            get => investigation;
            set => SetValue(ref investigation, value);
        }

        public Guid InvestigationId
        {
            get => investigationId;
            set => SetValue(ref investigationId, value);
        }
        public CometFactorPerformanceFactorModel CfPif
        {
            get => cfPif;
            set => SetValue(ref cfPif, value);
        }

        /// <summary>
        /// This is a plain auto-property, not set through SetValue. GetPif and OnPifSelected read
        /// it to address the link.
        /// </summary>
        public Guid CometFactorId { get; set; }
        public PerformanceFactorModel PerformanceFactor
        {
            get => performanceFactor;
            set => SetValue(ref performanceFactor, value);
        }

        public PifLevel SelectedPifLevel
        {
            get => selectedPifLevel;
            set => SetValue(ref selectedPifLevel, value);
        }

        /// <summary>
        /// Zero is the enum default, so a fresh model reports NA until GetPif has run.
        /// </summary>
        public enum PifLevel
        {
            NA = 0,
            LOW = 1,
            HIGH = 2
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs for each investigation the observable emits. The row becomes read-only once the
        /// investigation is closed or deleted.
        /// </summary>
        public void OnNextInvestigation(InvestigationModel investigation)
        {
            this.Investigation = investigation;
            InvestigationId = investigation.InvestigationId;
            IsDisabled = investigation.IsClosed || investigation.IsDeleted;
        }

        public int Order 
        { 
            get 
            {
                return PerformanceFactor?.Order ?? default; 
            } 
        }

        public string ToolTip
        {
            get { return PerformanceFactor?.ToolTip; }
        }

        /// <summary>
        /// PerformanceFactor must be set first, because its id is read without a null check.
        /// </summary>
        public async Task GetPif()
        {
            CfPif = await cometFactorPerformanceFactorRestService.GetByCfAndPifIds(CometFactorId, PerformanceFactor.PerformanceFactorId);

            if (CfPif != null)
            {
                if (CfPif.IsMajor)
                {
                    SelectedPifLevel = PifLevel.HIGH;
                }
                else
                {
                    SelectedPifLevel = PifLevel.LOW;
                }
            }
            else
            {
                SelectedPifLevel = PifLevel.NA;
            }
        }

        /// <summary>
        /// The buttons are disabled while the save runs. Clicking the level that is already current
        /// returns early with no server call. For example, clicking LOW on a row already at LOW
        /// only re-enables the buttons.
        /// </summary>
        public async Task OnPifSelected(PifLevel selectedPifLevel)
        {
            IsDisabled = true;

            if (SelectedPifLevel == selectedPifLevel)
            {
                IsDisabled = false;
                return;
            }

            // For LOW the update model is sent with IsMajor left unset. The create model carries
            // both ids, so the server can create a new link.
            var updateModel = new CometFactorPerformanceFactorUpdateModel();
            var createModel = new CometFactorPerformanceFactorCreateModel()
            {
                InvestigationCometFactorId = CometFactorId,
                PerformanceFactorId = PerformanceFactor.PerformanceFactorId
            };

            // Moving to NA deletes the link if one exists and otherwise does nothing. Moving to
            // LOW or HIGH posts a new link when none exists and updates the existing one
            // otherwise. IsMajor is set true only for HIGH.
            switch (selectedPifLevel)
            {
                case PifLevel.NA:
                    if (CfPif != null)
                    {
                        await cometFactorPerformanceFactorRestService.DeleteAsync(CfPif.CometFactorPerformanceFactorId);
                    }
                    break;
                case PifLevel.LOW:
                    if (CfPif == null)
                    {
                        await cometFactorPerformanceFactorRestService.PostAsync(createModel);
                    }
                    else
                    {
                        await cometFactorPerformanceFactorRestService.PutAsync(CfPif.CometFactorPerformanceFactorId, updateModel);
                    }
                    break;
                case PifLevel.HIGH:
                    createModel.IsMajor = true;

                    if (CfPif == null)
                    {
                        await cometFactorPerformanceFactorRestService.PostAsync(createModel);
                    }
                    else
                    {
                        updateModel.IsMajor = true;
                        await cometFactorPerformanceFactorRestService.PutAsync(CfPif.CometFactorPerformanceFactorId, updateModel);
                    }
                    break;
            }
            // SelectedPifLevel is set locally rather than read back from the server. The re-read
            // that follows refreshes CfPif so the next click knows whether a link now exists. For
            // example, NA→LOW posts a record and CfPif changes from null to that record, so a
            // later HIGH click sends a PUT instead of a second POST.
            IsDisabled = false;
            SelectedPifLevel = selectedPifLevel;

            var pif = await cometFactorPerformanceFactorRestService.GetByCfAndPifIds(CometFactorId, PerformanceFactor.PerformanceFactorId);
            CfPif = pif;
            // This runs last, after the write and the re-read, so the reload sees the stored
            // change.
            await humanFactorAnalysisUiService.LoadCurrentHumanFactorById(CometFactorId);
        }

        #endregion

        /// <summary>
        /// Ends the investigation subscription registered in InitAsync.
        /// </summary>
        public void Dispose()
        {
            subscriptionSink.Dispose();
        }
    }
}
