/*
 * Drives one sub-category of root maps by exposing its root maps, name and question. The list is
 * shown only when a shared checked-categories dictionary marks the sub-category true, and it
 * becomes read-only for closed, archived or deleted investigations. Init subscribes to the current
 * investigation and the selected comet-factor navigation, calls SetState, and then subscribes to
 * the checked categories. Whether the sub-category already has root causes is read by reflection
 * from a boolean on the navigation model. Yes marks the sub-category checked, while No asks for
 * confirmation when root causes exist, deletes them with their actions, and has the service
 * recheck categories.
 */
using Comet.Common.Constants;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.Investigation;
using Comet.Model.Models.RootMap;
using Comet.Model.RootMap;
using Comet.Resources.InvestigateModule.Investigation.Actions;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Application.Investigation.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Comet.Application.Investigation.RootMapSubCategory
{
    using Actions = Comet.Resources.InvestigateModule.Investigation.Actions.Actions;
    public class RootMapCategoryViewModel : ViewModelBase
    {
        private readonly CompositeDisposable subscriptionSink = new();

        private readonly IRootCauseAnalysisUiService rootCauseAnalysisUiService;
        private readonly ICometModalUiService cometModalUiService;
        private readonly IInvestigationStateUiService investigationStateUiService;

        /// <summary>
        /// Set only by the CurrentCometFactorNav subscription. SubCategoryHasRootCauses
        /// dereferences it, so it must hold a value before SetState or OnNoClicked run with a
        /// non-null SubCategory.
        /// </summary>
        private InvestigationCometFactorNavModel selectedCometFactorNav;

        private RootMapCategoryDisplayModel category;
        private List<RootMapModel> rootMaps;
        private Guid cometFactorId;
        private string subCategory;
        private string gatewayQuestion;
        private bool loading;
        private bool rootMapsVisible;
        private bool readOnly;

        public RootMapCategoryViewModel(IRootCauseAnalysisUiService rootCauseAnalysisUiService,
                                        ICometModalUiService cometModalUiService,
                                        IInvestigationStateUiService investigationStateUiService)
        {
            this.rootCauseAnalysisUiService = rootCauseAnalysisUiService;
            this.cometModalUiService = cometModalUiService;
            this.investigationStateUiService = investigationStateUiService;
        }

        public Guid CometFactorId
        {
            get => cometFactorId;
            set => SetValue(ref cometFactorId, value);
        }

        public RootMapCategoryDisplayModel Category
        {
            get => category;
            set => SetValue(ref category, value, true);
        }

        public List<RootMapModel> RootMaps
        {
            get => rootMaps;
            set => SetValue(ref rootMaps, value, true);
        }

        public string SubCategory
        {
            get => subCategory;
            set => SetValue(ref subCategory, value);
        }

        public string SubQuestion
        {
            get => gatewayQuestion;
            set => SetValue(ref gatewayQuestion, value);
        }

        public bool Loading
        {
            get => loading;
            set => SetValue(ref loading, value);
        }

        public bool RootMapsVisible
        {
            get => rootMapsVisible;
            set => SetValue(ref rootMapsVisible, value);
        }

        public bool ReadOnly
        {
            get => readOnly;
            set => SetValue(ref readOnly, value);
        }

        /// <summary>
        /// Ends all three subscriptions that Init added.
        /// </summary>
        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        public void Init(RootMapCategoryDisplayModel category, Guid cometFactorId)
        {
            subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
            // Subscribed before SetState so that, if the stream delivers its current value on
            // subscription, selectedCometFactorNav is already filled when SetCheckedCategories
            // runs.
            subscriptionSink.Add(rootCauseAnalysisUiService.CurrentCometFactorNav.Subscribe(OnNextSelectedCometFactorNav));

            this.SetState(category, cometFactorId);

            // Subscribed after SetState so SubCategory is already set when the first dictionary
            // arrives and OnNextCheckedCategories matches the right key.
            subscriptionSink.Add(rootCauseAnalysisUiService.CheckedCategories.Subscribe(OnNextCheckedCategories));
        }

        private void OnNextInvestigation(InvestigationModel model)
        {
            ReadOnly = model.IsClosed || model.Archived || model.IsDeleted;
        }

        public void SetState(RootMapCategoryDisplayModel category, Guid cometFactorId)
        {
            Loading = true;

            CometFactorId = cometFactorId;
            Category = category;

            // The list, name and question are copied from the category onto notifying properties.
            RootMaps = Category.RootMaps;
            SubCategory = Category.SubCategory;
            SubQuestion = Category.SubQuestion;

            // Can only mark the sub-category checked, and never unchecks it.
            SetCheckedCategories();

            Loading = false;
        }

        public void OnYesClicked()
        {
            //we want the user to click on "yes" and check the box so that they consider anything may
            //have already linked at the category level. this forces them to check that box before aggrievating
            //the current state further below.
            rootCauseAnalysisUiService.UpdateCheckedCategories(new KeyValuePair<string, bool>(SubCategory, true));
        }

        public async Task OnNoClicked()
        {
            if (this.SubCategoryHasRootCauses())
            {
                // The confirmation is asked only when root causes exist; otherwise control goes
                // straight to CheckCategoriesAndSubCategories.
                bool shouldDeleteRootCauses = await cometModalUiService.ConfirmYesNoAsync(Actions.UnselectRootCauses,
                                                                                          Actions.UnselectRootCausesMes);
                if (shouldDeleteRootCauses)
                {
                    await rootCauseAnalysisUiService.DeleteRootCausesAndActionsBySubCategory(Category.SubCategory, CometFactorId);
                    await rootCauseAnalysisUiService.ReloadSelectedCometFactorNavAsync(CometFactorId);
                }
            }

            // Runs whether the user confirmed, declined or was never asked.
            rootCauseAnalysisUiService.CheckCategoriesAndSubCategories();
        }

        private void SetCheckedCategories()
        {
            if (this.SubCategoryHasRootCauses())
            {
                //show it checked
                rootCauseAnalysisUiService.UpdateCheckedCategories(new KeyValuePair<string, bool>(SubCategory, true));
            }
        }

        private bool SubCategoryHasRootCauses()
        {
            if (SubCategory != null)
            {
                // Maps SubCategory through RootCauseConstant.SubCategories to a property name on
                // the navigation model and reads that property by reflection. The property must
                // exist and hold a bool for the cast to succeed.
                return (bool)selectedCometFactorNav.GetType().GetProperty(RootCauseConstant.SubCategories[SubCategory] ?? "").GetValue(selectedCometFactorNav);
            }
            return false;
        }

        private void OnNextSelectedCometFactorNav(InvestigationCometFactorNavModel incomingNavModel)
        {
            selectedCometFactorNav = incomingNavModel;
            // Re-evaluates the checked state each time a new navigation model arrives, for example
            // after ReloadSelectedCometFactorNavAsync.
            SetCheckedCategories();
        }

        private void OnNextCheckedCategories(Dictionary<string, bool> incomingCheckedCategories)
        {
            // If SubCategory is absent, FirstOrDefault returns a default pair whose Value is
            // false, so the root maps stay hidden.
            RootMapsVisible = incomingCheckedCategories.FirstOrDefault(x => x.Key == SubCategory).Value;
        }
    }
}
