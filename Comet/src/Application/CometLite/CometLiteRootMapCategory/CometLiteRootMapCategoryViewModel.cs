namespace Comet.Application.CometLite.CometLiteRootMapCategory
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Threading.Tasks;

    using Comet.Application.CometLite.Services.Interfaces;
    using Comet.Application.Investigation.Services.Interfaces;
    using Comet.Model;
    using Comet.Model.Investigation;
    using Comet.Model.InvestigationRootCause;
    using Comet.Model.RootMap;
    using Comet.Shared.Abstractions;
    using Comet.UiServices.Interface;

    /// <summary>
    /// Holds the state for one category of root maps: the comet factor in use, the ticked notepad
    /// subcategories and the investigation root causes.
    /// </summary>
    public class CometLiteRootMapCategoryViewModel : ViewModelBase, IDisposable
    {
        private readonly ICometLiteNotepadUiService cometLiteNotepadUiService;
        private readonly IInvestigationStateUiService investigationStateUiService;
        private readonly IRootCauseUiService rootCauseUiService;

        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();

        private bool categoryLoaded;
        private Dictionary<string, bool> checkedSubCategories;
        private Guid cometFactorId;
        private string description;
        private bool disabled;
        private List<InvestigationRootCauseModel> investigationRootCauses;
        private List<RootMapModel> rootMaps;

        public CometLiteRootMapCategoryViewModel(
            IRootCauseUiService rootCauseUiService,
            IInvestigationStateUiService investigationStateUiService,
            ICometLiteNotepadUiService cometLiteNotepadUiService)
        {
            this.rootCauseUiService = rootCauseUiService;
            this.investigationStateUiService = investigationStateUiService;
            this.cometLiteNotepadUiService = cometLiteNotepadUiService;
        }

        /// <summary>
        /// Gets or sets a value indicating whether categories are loaded.
        /// </summary>
        public bool CategoryLoaded
        {
            get => this.categoryLoaded;
            set => this.SetValue(ref this.categoryLoaded, value);
        }

        /// <summary>
        /// Gets or sets CheckedSubCategories.
        /// </summary>
        public Dictionary<string, bool> CheckedSubCategories
        {
            get => this.checkedSubCategories;
            set => this.SetValue(ref this.checkedSubCategories, value, true);
        }

        /// <summary>
        /// Gets or sets CometFactorId.
        /// </summary>
        public Guid CometFactorId
        {
            get => this.cometFactorId;
            set => this.SetValue(ref this.cometFactorId, value);
        }

        /// <summary>
        /// Gets or sets Description.
        /// </summary>
        public string Description
        {
            get => this.description;
            set => this.SetValue(ref this.description, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether CometLiteRootMapCategory is disabled.
        /// </summary>
        public bool Disabled
        {
            get => this.disabled;
            set => this.SetValue(ref this.disabled, value);
        }

        /// <summary>
        /// Gets or sets InvestigationRootCauses.
        /// </summary>
        public List<InvestigationRootCauseModel> InvestigationRootCauses
        {
            get => this.investigationRootCauses;
            set => this.SetValue(ref this.investigationRootCauses, value, true);
        }

        /// <summary>
        /// Gets or sets RootMaps.
        /// </summary>
        public List<RootMapModel> RootMaps
        {
            get => this.rootMaps;
            set => this.SetValue(ref this.rootMaps, value, true);
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            this.subscriptionSink.Dispose();
        }

        /// <summary>
        /// Initialise the view model.
        /// </summary>
        /// <param name="rootMaps">The list of RootMaps model.</param>
        public void Init(List<RootMapModel> rootMaps)
        {
            // All three subscriptions are made before the root maps load, so CometFactorId and
            // CheckedSubCategories can already be set when CategoryLoaded is worked out.
            this.subscriptionSink.Add(this.investigationStateUiService.CurrentInvestigation.Subscribe(this.OnNextCurrentInvestigation));
            this.subscriptionSink.Add(this.rootCauseUiService.InvestigationRootCauses.Subscribe(this.OnNextInvestigationRootCauses));
            this.subscriptionSink.Add(this.cometLiteNotepadUiService.CheckedNotepadSubCategories.Subscribe(this.OnNextCheckedNotepadSubCategories));
            this.LoadRootMaps(rootMaps);
        }

        /// <summary>
        ///  Loads the root maps.
        /// </summary>
        /// <param name="rootMaps">The root maps.</param>
        public void LoadRootMaps(List<RootMapModel> rootMaps)
        {
            // CategoryLoaded is set to false first, so rows are torn down while the list is
            // swapped out.
            this.CategoryLoaded = false;
            this.RootMaps = rootMaps;
            // Rows render only when there is at least one root map and a comet factor id, because
            // rows need the id to create and look up root causes. An empty or null list hides the
            // category.
            this.CategoryLoaded = this.RootMaps?.Any() == true && this.CometFactorId != Guid.Empty;
        }

        /// <summary>
        ///  Is notepad subcategory checked.
        /// </summary>
        /// <param name="rootMap">The root map.</param>
        /// <returns>Whether the root map's subcategory is checked.</returns>
        public bool NotepadSubCategoryChecked(RootMapModel rootMap)
        {
            // A subcategory missing from the dictionary yields default(KeyValuePair).Value, which
            // is false, so its rows are disabled; so are all of them until the notepad beside the
            // list has made the dictionary.
            return this.CheckedSubCategories?.FirstOrDefault(x => x.Key == rootMap.SubCategory).Value == true;
        }

        /// <summary>
        /// Updates the RootCause description.
        /// </summary>
        /// <param name="rootMap">The current RootMapModel.</param>
        /// <returns>Task.</returns>
        public async Task UpdateRootCauseDescription(RootMapModel rootMap)
        {
            // This update model carries the id of the root cause recorded for rootMap under this
            // factor, the factor id, the RootMapId from rootMap and the details.
            var updateModel = new InvestigationRootCauseModel
            {
                InvestigationRootCauseId = this.InvestigationRootCauses?.FirstOrDefault(x => x.InvestigationCometFactorId == this.CometFactorId
                    && x.RootMapId == rootMap.RootMapId)?.InvestigationRootCauseId ?? Guid.Empty,
                InvestigationCometFactorId = this.CometFactorId,
                RootMapId = rootMap.RootMapId,
                Details = this.Description,
            };

            await this.rootCauseUiService.UpdateRootCauseAsync(updateModel);
        }

        /// <summary>
        /// Occurs when checked notepad subcategories change.
        /// </summary>
        /// <param name="incomingCheckedSubCategories">The incoming checked subcategories.</param>
        private void OnNextCheckedNotepadSubCategories(Dictionary<string, bool> incomingCheckedSubCategories)
        {
            this.CheckedSubCategories = incomingCheckedSubCategories;
        }

        /// <summary>
        /// Occurs when the current investigation changes.
        /// </summary>
        /// <param name="incomingCurrentInvestigation">The incoming CurrentInvestigation.</param>
        private void OnNextCurrentInvestigation(InvestigationModel incomingCurrentInvestigation)
        {
            if (incomingCurrentInvestigation.InvestigationCometFactors?.Any() == true)
            {
                // Only the first comet factor is used; an investigation with none keeps the
                // previous id.
                this.CometFactorId = incomingCurrentInvestigation.InvestigationCometFactors[0].InvestigationCometFactorId;
            }
        }

        /// <summary>
        /// Occurs when investigation root causes change.
        /// </summary>
        /// <param name="incomingRootCauses">The incoming root causes.</param>
        private void OnNextInvestigationRootCauses(List<InvestigationRootCauseModel> incomingRootCauses)
        {
            this.InvestigationRootCauses = incomingRootCauses;
        }
    }
}
