/*
 * Holds the state behind the root map page: the current tab, its category question and
 * sub-categories, whether the category is checked, the current comet factor and the list of all
 * comet factors. InitAsync loads per-tab root map lists and then subscribes to four service
 * streams, whose handlers update these properties. Each property setter goes through SetValue,
 * which the page relies on to re-render. Tab changes and Yes/No answers are passed to the root
 * cause analysis service, and changes flow back in through the CheckedCategories and
 * CurrentCometFactorNav streams. Dispose ends all subscriptions together.
 */
using Comet.Common.Constants;
using Comet.Model;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.Investigation;
using Comet.Model.Models.RootMap;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Application.Investigation.Services.Interfaces;

namespace Comet.Application.Investigation.RootMaps
{
    public class RootMapsViewModel : ViewModelBase, IDisposable
    {
        private readonly IRootCauseAnalysisUiService rootCauseAnalysisUiService;
        private readonly ICometModalUiService cometModalUiService;

        private readonly IInvestigationRootMapUiService investigationRootMapUiService;
        private readonly IHumanFactorAnalysisUiService humanFactorAnalysisUiService;
        private readonly INavigationUiService navigationUiService;

        private readonly IInvestigationStateUiService investigationStateUiService;

        /// <summary>
        /// Collects the four subscriptions made in InitAsync so that Dispose can release them in
        /// one call.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new();

        private Guid investigationId;
        private int cometTabIndex;
        private string categoryQuestion;
        private bool categoryChecked;
        private InvestigationCometFactorNavModel currentCometFactorNav;
        private List<RootMapCategoryDisplayModel> selectedCategory;
        /// <summary>
        /// One inner list per tab, indexed by CometTabIndex; selectedCategory is the inner list for
        /// the current tab.
        /// </summary>
        private List<List<RootMapCategoryDisplayModel>> categorizedRootMaps;
        private bool rootMapsLoaded;
        private List<InvestigationCometFactorNavModel> cometFactors;
        /// <summary>
        /// Position of the current comet factor in CometFactors, or -1 when it is not found;
        /// UpdateCurrentCometFactorIndex writes the field directly, so no change notification is
        /// raised for it.
        /// </summary>
        private int cometFactorIndex;
        private bool hasCometFactors;
        private string selectedEventName;
        private bool loading;
        private bool readOnly;

        public RootMapsViewModel(
            IRootCauseAnalysisUiService rootCauseAnalysisUiService,
            ICometModalUiService cometModalUiService,
            IInvestigationRootMapUiService investigationRootMapUiService,
            IHumanFactorAnalysisUiService humanFactorAnalysisUiService,
            INavigationUiService navigationUiService,
            IInvestigationStateUiService investigationStateUiService)
        {
            this.rootCauseAnalysisUiService = rootCauseAnalysisUiService;
            this.cometModalUiService = cometModalUiService;
            this.investigationRootMapUiService = investigationRootMapUiService;
            this.humanFactorAnalysisUiService = humanFactorAnalysisUiService;
            this.navigationUiService = navigationUiService;
            this.investigationStateUiService = investigationStateUiService;
        }

        /// <summary>
        /// Property for keeping track of the selected Comet Tab.
        /// </summary>
        public int CometTabIndex { get => cometTabIndex; set => SetValue(ref cometTabIndex, value, propertyName: nameof(CometTabIndex)); }

        /// <summary>
        /// Property containing a string representation of the current root map category.
        /// </summary>
        public string RootMapCategory => RootCauseConstant.SuperCategories.ElementAt(CometTabIndex).Value.ToUpper() ?? "";

        /// <summary>
        /// Property containing the current root map category question to display on the Root Maps.
        /// </summary>
        public string GatewayQuestion { get => categoryQuestion; set => SetValue(ref categoryQuestion, value, propertyName: nameof(GatewayQuestion)); }

        /// <summary>
        /// Property that signifies whether a root map category is checked or not.
        /// </summary>
        public bool CategoryChecked { get => categoryChecked; set => SetValue(ref categoryChecked, value, propertyName: nameof(CategoryChecked)); }

        /// <summary>
        /// Property that signifies the current selected comet factor.
        /// </summary>
        public InvestigationCometFactorNavModel CurrentCometFactorNav { get => currentCometFactorNav; set => SetValue(ref currentCometFactorNav, value, true, nameof(CurrentCometFactorNav)); }

        /// <summary>
        /// Property that holds a user selected root map category.
        /// </summary>
        public List<RootMapCategoryDisplayModel> SelectedCategory { get => selectedCategory; set => SetValue(ref selectedCategory, value, true, nameof(SelectedCategory)); }

        /// <summary>
        /// Property that signifies if root maps are loaded.
        /// </summary>
        public bool RootMapsLoaded { get => rootMapsLoaded; set => SetValue(ref rootMapsLoaded, value, propertyName: nameof(RootMapsLoaded)); }

        /// <summary>
        /// Property containing the all comet factors.
        /// </summary>
        public List<InvestigationCometFactorNavModel> CometFactors { get => cometFactors; set => SetValue(ref cometFactors, value, true, nameof(CometFactors)); }

        /// <summary>
        /// Property that signifies if an investigation has comet factors.
        /// </summary>
        public bool HasCometFactors { get => hasCometFactors; set => SetValue(ref hasCometFactors, value, propertyName: nameof(HasCometFactors)); }

        /// <summary>
        /// Property that contains the name of the user selected comet factor.
        /// </summary>
        public string SelectedEventName { get => selectedEventName; set => SetValue(ref selectedEventName, value, propertyName: nameof(SelectedEventName)); }

        /// <summary>
        /// Property that holds the current selected comet factors index.
        /// </summary>
        public int CometFactorIndex { get => cometFactorIndex; set => SetValue(ref cometFactorIndex, value, propertyName: nameof(CometFactorIndex)); }

        /// <summary>
        /// Property that signifies if the loaded investigation state has loaded.
        /// </summary>
        public bool StateLoaded { get => loading; set => SetValue(ref loading, value, propertyName: nameof(StateLoaded)); }

        public bool ReadOnly { get => readOnly; set => SetValue(ref readOnly, value, propertyName: nameof(ReadOnly)); }

        public void Dispose()
        {
            // After this, the stream handlers no longer receive values.
            subscriptionSink.Dispose();
        }

        /// <summary>
        /// Initialize method.
        /// </summary>
        /// <param name="investigationId">The current investigation id.</param>
        public async Task InitAsync(Guid investigationId)
        {
            // Kept for GotToRootCauseReview, which navigates using this id.
            this.investigationId = investigationId;
            // Loaded before the subscriptions below because OnNextSelectedCometFactorNav can call
            // SelectCometTab, whose SetRootMapCategory indexes these lists.
            categorizedRootMaps = await investigationRootMapUiService.GetCategorisedRootMaps(investigationId);

            rootCauseAnalysisUiService.InstantiateCheckedCategories();

            subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
            subscriptionSink.Add(rootCauseAnalysisUiService.CometFactors.Subscribe(OnNextCometFactors));
            subscriptionSink.Add(rootCauseAnalysisUiService.CurrentCometFactorNav.Subscribe(OnNextSelectedCometFactorNav));
            subscriptionSink.Add(rootCauseAnalysisUiService.CheckedCategories.Subscribe(OnNextCheckedCategories));

            // Set last, so the page shows its spinner until the data is loaded and all
            // subscriptions are in place.
            StateLoaded = true;
        }

        private void OnNextInvestigation(InvestigationModel investigation)
        {
            // Any one of the three flags makes the page read-only.
            ReadOnly = investigation.IsClosed || investigation.Archived || investigation.IsDeleted;
        }

        /// <summary>
        /// The tab index is set first because SetRootMapCategory and the category lookups all read
        /// CometTabIndex.
        /// </summary>
        public void SelectCometTab(int selectedTab)
        {
            CometTabIndex = selectedTab;
            rootCauseAnalysisUiService.CheckCategoriesAndSubCategories();
            SetRootMapCategory();
        }

        /// <summary>
        /// Marks the current tab's category key as checked in the service; CategoryChecked itself
        /// changes only when CheckedCategories emits and OnNextCheckedCategories runs.
        /// </summary>
        public void OnYesClick() => rootCauseAnalysisUiService.UpdateCheckedCategories(new(RootCauseConstant.Categories.ElementAt(CometTabIndex).Key ?? "", true));


        /// <summary>
        /// Root causes are deleted only if some exist for this category and the user confirms;
        /// declining deletes nothing.
        /// </summary>
        public async Task OnNoClick()
        {
            if (CategoryHasRootCauses())
            {
                var confirmResult = await cometModalUiService.ConfirmYesNoAsync(
                    Comet.Resources.InvestigateModule.Investigation.RootCauseAnalysis.RootCauseAnalysis.DeleteRootCauses,
                    Comet.Resources.InvestigateModule.Investigation.RootCauseAnalysis.RootCauseAnalysis.DeleteRootCausesMes);

                if(confirmResult)
                {
                    // The category is passed as RootMapCategory, the upper-cased super-category
                    // name, not the key used in the checked-categories map.
                    await rootCauseAnalysisUiService.DeleteRootCausesAndActionsByCategory(RootMapCategory, CurrentCometFactorNav.InvestigationCometFactorId);
                    // The reload brings back the same factor id, so OnNextSelectedCometFactorNav
                    // keeps the current tab rather than resetting to tab 0.
                    await rootCauseAnalysisUiService.ReloadSelectedCometFactorNavAsync(CurrentCometFactorNav.InvestigationCometFactorId);
                }
            }

            // This runs whether or not the confirmation was shown or accepted.
            rootCauseAnalysisUiService.CheckCategoriesAndSubCategories();
        }

        /// <summary>
        /// Neither method checks bounds; the page offers them only where the result stays within
        /// tabs 0 to 4.
        /// </summary>
        public void RootMapTabForward() => SelectCometTab(CometTabIndex + 1);

        public void RootMapTabBack() => SelectCometTab(CometTabIndex - 1);

        /// <summary>
        /// With three comet factors, index 2 gives true and index 1 gives false. With an empty
        /// list, Count - 1 is -1, which matches the -1 FindIndex returns for a missing factor.
        /// </summary>
        public bool AtFinalCometFactor()
        {
            if (cometFactorIndex == CometFactors.Count - 1)
            {
                return true;
            }
            return false;
        }

        public void SelectCometFactor(InvestigationCometFactorNavModel selectedCometFactor)
        {
            // Both services are given the same factor; the page's current factor changes only when
            // the CurrentCometFactorNav stream emits.
            rootCauseAnalysisUiService.LoadSelectedCometFactorNav(selectedCometFactor);
            humanFactorAnalysisUiService.LoadCurrentHumanFactor(selectedCometFactor);
        }

        private void UpdateCurrentCometFactorIndex(InvestigationCometFactorModel cometFactorModel)
            => cometFactorIndex = CometFactors.FindIndex(x => x.InvestigationCometFactorId == cometFactorModel.InvestigationCometFactorId);

        private void SetRootMapCategory()
        {
            // A null or empty categorizedRootMaps gives an empty list; otherwise, for example, tab
            // 2 selects categorizedRootMaps[2].
            SelectedCategory = categorizedRootMaps?.Any() == true ? categorizedRootMaps[CometTabIndex] : new List<RootMapCategoryDisplayModel>();
            RootMapsLoaded = SelectedCategory?.Any() == true;
            // The gateway question is taken from the first entry of the tab's list and is empty
            // when the list is empty.
            GatewayQuestion = RootMapsLoaded ? SelectedCategory?[0].GatewayQuestion : string.Empty;
            rootCauseAnalysisUiService.CheckCategoriesAndSubCategories();
        }

        private bool CategoryHasRootCauses()
        {
            if (CurrentCometFactorNav != null)
            {
                // Categories is read by position, and its Value names a bool property on the nav
                // model that holds this category's root-cause flag; the lookup goes through
                // reflection. Its Key is the one used in the checked-categories map.
                var category = RootCauseConstant.Categories.ElementAt(CometTabIndex).Value ?? "";
                return (bool)CurrentCometFactorNav.GetType().GetProperty(category).GetValue(CurrentCometFactorNav);
            }

            return false;
        }

        public void GotToRootCauseReview()
        {
            // Go to the root cause review page
            navigationUiService.NavigateToRootCauseReview(
                investigationId, false, false);
        }

        private void OnNextSelectedCometFactorNav(InvestigationCometFactorNavModel incomingNavModel)
        {
            // The tab resets to 0 only when a different factor arrives, or when none was set
            // before. Reloading the same factor keeps the user on the current tab.
            if (CurrentCometFactorNav?.InvestigationCometFactorId != incomingNavModel.InvestigationCometFactorId)
            {
                SelectCometTab(0);
            }

            CurrentCometFactorNav = incomingNavModel;

            SetSelectedEventName();
            // Recomputed on each nav emission against the CometFactors list held at that moment.
            UpdateCurrentCometFactorIndex(incomingNavModel);
        }

        private void SetSelectedEventName()
        {
            // Event is preferred, then EventData, then AuditFinding; if all three are null the
            // previous name stays.
            if (CurrentCometFactorNav?.Event != null)
            {
                SelectedEventName = CurrentCometFactorNav.Event.Description;
            }
            else if (CurrentCometFactorNav?.EventData != null)
            {
                SelectedEventName = CurrentCometFactorNav.EventData.Description;
            }
            else if (CurrentCometFactorNav?.AuditFinding != null)
            {
                SelectedEventName = CurrentCometFactorNav.AuditFinding.Name;
            }
        }

        private void OnNextCometFactors(List<InvestigationCometFactorNavModel> cometFactors)
        {
            CometFactors = cometFactors;

            // HasCometFactors is false for an empty list.
            HasCometFactors = cometFactors.Any();
        }

        private void OnNextCheckedCategories(Dictionary<string, bool> incomingCheckedCategories)
        {
            // Only the current tab's key is read; a missing key gives the default pair, so
            // CategoryChecked becomes false.
            CategoryChecked = incomingCheckedCategories.FirstOrDefault(x => x.Key == RootCauseConstant.Categories.ElementAt(CometTabIndex).Key).Value;
        }
    }
}
