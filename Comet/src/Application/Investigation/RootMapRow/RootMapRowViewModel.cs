/*
 * Tracks whether one root map is selected as a root cause for a comet factor, together with that
 * root cause's free-text details. SetState stores the factor id and root map, clears the details
 * and fetches any existing root cause to set IsChecked and Details. Checking or unchecking creates
 * or deletes the root cause through the root-cause service, then has the analysis service reload
 * the factor's navigation. SaveDetails writes trimmed details back to the stored root cause, and
 * Init subscribes to the current investigation so the row is disabled while it is closed, archived
 * or deleted.
 */
using Comet.Model.Investigation;
using Comet.Model.InvestigationRootCause;
using Comet.Model.RootMap;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.UiServices.Interface;
using Comet.Application.Investigation.RootMapSubCategory;
using Comet.Application.Investigation.Services.Interfaces;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Comet.Application.Investigation.RootMapRow
{
    public class RootMapRowViewModel : ViewModelBase
    {
        private readonly CompositeDisposable subscriptionSink = new();

        private readonly IRootCauseAnalysisUiService rootCauseAnalysisUiService;
        private readonly IRootCauseUiService rootCauseService;
        private readonly IInvestigationStateUiService investigationStateUiService;

        private Guid cometFactorId;
        private RootMapModel rootMap;
        /// <summary>
        /// Holds the root cause that was loaded or created. OnRootMapChecked(false) and SaveDetails
        /// dereference it, so they need a prior load or check to have produced a non-null record.
        /// </summary>
        private InvestigationRootCauseModel rootCause;
        private string details;
        private bool isChecked;
        private bool disabled;

        public RootMapRowViewModel(IRootCauseAnalysisUiService rootCauseAnalysisUiService,
                                   IRootCauseUiService rootCauseService,
                                   IInvestigationStateUiService investigationStateUiService)
        {
            this.rootCauseAnalysisUiService = rootCauseAnalysisUiService;
            this.rootCauseService = rootCauseService;
            this.investigationStateUiService = investigationStateUiService;
        }

        public string Details
        {
            get => details;
            set => SetValue(ref details, value);
        }

        public bool IsChecked
        {
            get => isChecked;
            set => SetValue(ref isChecked, value);
        }

        public bool Disabled
        {
            get => disabled;
            set => SetValue(ref disabled, value);
        }

        public async Task SetState(Guid cometFactorId, RootMapModel rootMapModel)
        {
            this.cometFactorId = cometFactorId;
            rootMap = rootMapModel;

            // Cleared first because LoadRootCause only writes Details when a root cause is found,
            // so otherwise a row given a new root map with no root cause would keep the previous
            // text.
            ClearDetails();

            await this.LoadRootCause();
        }

        public void Init()
        {

            subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));

        }

        private void OnNextInvestigation(InvestigationModel model)
        {
            // Any one of the three flags disables the row.
            Disabled = model.IsClosed || model.Archived || model.IsDeleted;
        }

        /// <summary>
        /// creates root cause after a check or deletes one if you uncheck it
        /// </summary>
        public async Task OnRootMapChecked(bool isChecked)
        {
            // Held true for the whole create or delete call so the checkbox cannot be toggled
            // again mid-request.
            Disabled = true;

            if (isChecked)
            {
                var model = new InvestigationRootCauseCreateModel
                {
                    InvestigationCometFactorId = cometFactorId,
                    RootMapId = rootMap.RootMapId
                };

                rootCause = await rootCauseService.CreateRootCauseAsync(model);

                // A null result leaves IsChecked unchanged and leaves rootCause null.
                if (rootCause != null)
                {
                    IsChecked = true;
                }
            }
            else
            {
                // RootMapId is nullable on the root cause, and .Value requires it to be set.
                await rootCauseService.DeleteByRootCauseAsync(rootCause.InvestigationCometFactorId, rootCause.RootMapId.Value);
                IsChecked = false;
                Details = "";
            }

            // Runs after either branch, so the factor's navigation is reloaded for creations and
            // deletions alike.
            await rootCauseAnalysisUiService.ReloadSelectedCometFactorNavAsync(cometFactorId);

            Disabled = false;
        }

        public async Task SaveDetails()
        {
            // Only non-blank text is trimmed. For example, "  a  " becomes "a", while
            // whitespace-only or null text is saved unchanged.
            if (!string.IsNullOrWhiteSpace(Details))
            {
                Details = Details.Trim();
            }

            rootCause.Details = Details;
            var updatedRootCause = await rootCauseService.UpdateRootCauseAsync(rootCause);

            // If the update returns null, Details keeps the locally trimmed value.
            if (updatedRootCause != null)
            {
                this.Details = updatedRootCause.Details;
            }
        }

        public void ClearDetails() => this.Details = "";

        /// <summary>
        /// Asks the service for the root cause linking this factor and root map, and a null result
        /// means the map is unselected.
        /// </summary>
        private async Task LoadRootCause()
        {
            this.rootCause = await rootCauseService.GetRootCauseAsync(cometFactorId, rootMap.RootMapId);
            if (this.rootCause != null)
            {
                IsChecked = true;
                Details = this.rootCause.Details;
            }
            else
            {
                IsChecked = false;
            }
        }
    }
}
