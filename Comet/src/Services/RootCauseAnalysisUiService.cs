/*
 * Assembles the data for the root cause analysis screen and republishes it as observables.
 * Barriers, changes and comet factors are forwarded straight from their own UI services. Root
 * maps, notes, the selected factor and the category checkbox state are held in replay subjects
 * owned here, so a view that subscribes late still receives the last value. InitAsync runs the
 * loads once per instance. Selecting a different factor resets the checkboxes, and
 * CheckCategoriesAndSubCategories then sets them from that factor's flags, which needs a factor to
 * have been published first.
 */
using Comet.Application.CometLite.Services.Interfaces;
using Comet.Common.Constants;
using Comet.Model.InvestigationBarrier;
using Comet.Model.InvestigationChange;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.Models.CometLiteNote;
using Comet.Model.RootMap;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.UiServices.Interface;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Comet.Services
{
    public class RootCauseAnalysisUiService : IRootCauseAnalysisUiService, IUiService
    {
        private readonly IInvestigationBarrierUiService barrierUiService;
        private readonly IInvestigationChangeUiService changeUiService;
        private readonly ICometLiteNoteRestService cometLiteNoteRestService;
        private readonly IRootMapRestService rootMapRestService;
        private readonly IInvestigationCometFactorUiService investigationCometFactorUiService;
        private readonly IRootCauseUiService rootCauseUiService;

        public RootCauseAnalysisUiService(
            IInvestigationCometFactorUiService investigationCometFactorRestService,
            IRootMapRestService rootMapRestService,
            IInvestigationBarrierUiService barrierUiService,
            IInvestigationChangeUiService changeUiService,
            ICometLiteNoteRestService cometLiteNoteRestService,
            IRootCauseUiService rootCauseUiService
        )
        {
            investigationCometFactorUiService = investigationCometFactorRestService;
            this.rootMapRestService = rootMapRestService;
            this.barrierUiService = barrierUiService;
            this.changeUiService = changeUiService;
            this.cometLiteNoteRestService = cometLiteNoteRestService;
            this.rootCauseUiService = rootCauseUiService;
        }

        /// <summary>
        /// Buffer size 1 keeps only the most recent list, and each new subscriber gets it replayed
        /// at once.
        /// </summary>
        private readonly ReplaySubject<List<CometLiteNoteModel>> cometLiteNotesSubject =
            new(1);

        private readonly ReplaySubject<List<List<RootMapModel>>> rootMapsSubject = new(1);
        public IObservable<List<List<RootMapModel>>> CategorisedRootMaps =>
            rootMapsSubject.AsObservable();

        public IObservable<List<InvestigationCometFactorNavModel>> CometFactors =>
            investigationCometFactorUiService.CurrentCometFactors;

        public IObservable<List<CometLiteNoteModel>> CometLiteNotes =>
            cometLiteNotesSubject.AsObservable();

        public IObservable<List<InvestigationBarrierModel>> InvestigationBarriers =>
            barrierUiService.InvestigationBarriers;

        public IObservable<List<InvestigationChangeModel>> InvestigationChanges =>
            changeUiService.InvestigationChanges;

        private readonly ReplaySubject<InvestigationCometFactorNavModel> currentCometFactorNavSubject = new(1);
        public IObservable<InvestigationCometFactorNavModel> CurrentCometFactorNav =>
            currentCometFactorNavSubject.AsObservable();

        /// <summary>
        /// Holds the checkbox state keyed by category code; UpdateCheckedCategories reads the
        /// latest dictionary back from this subject rather than from a field.
        /// </summary>
        private readonly ReplaySubject<Dictionary<string, bool>> checkedCategoriesSubject = new();
        public IObservable<Dictionary<string, bool>> CheckedCategories =>
            checkedCategoriesSubject.AsObservable();


        public async Task LoadCategorisedRootMapsAsync(Guid investigationId)
        {
            var rootMaps = await rootMapRestService.GetAllAsync(investigationId);

            // Splits the maps into five lists by code prefix, in the fixed order C, OE, M, E, T,
            // so consumers index categories by position. A code such as "OE12" lands only in the
            // second list because it does not start with "E", and a code matching no prefix is
            // left out.
            var categorisedRootMaps = new List<List<RootMapModel>>
            {
                rootMaps.Where(x => x.Code.StartsWith("C")).ToList(),
                rootMaps.Where(x => x.Code.StartsWith("OE")).ToList(),
                rootMaps.Where(x => x.Code.StartsWith("M")).ToList(),
                rootMaps.Where(x => x.Code.StartsWith("E")).ToList(),
                rootMaps.Where(x => x.Code.StartsWith("T")).ToList(),
            };

            rootMapsSubject.OnNext(categorisedRootMaps);
        }

        public Task LoadCometFactorsAsync(Guid investigationId)
        {
            return investigationCometFactorUiService.LoadInvestigationCometFactors(investigationId);
        }

        public async Task LoadCometLiteNotesAsync(Guid investigationEventId)
        {
            var cometLiteNotes = await cometLiteNoteRestService.GetByInvestigationEventId(investigationEventId);
            cometLiteNotesSubject.OnNext(cometLiteNotes);
        }

        public Task LoadInvestigationBarriersAsync(Guid investigationId)
        {
            return barrierUiService.LoadInvestigationBarriersAsync(investigationId);
        }

        public Task LoadInvestigationChangesAsync(Guid investigationId)
        {
            return changeUiService.LoadInvestigationChangesAsync(investigationId);
        }

        private Guid previousCometFactorId;
        private bool isInitialised;

        public void LoadSelectedCometFactorNav(InvestigationCometFactorNavModel navModel)
        {
            // Resetting only on a change of factor keeps the user's ticks when the same factor is
            // reselected. Choosing a different factor publishes a fresh all-false dictionary
            // before the nav model itself, so subscribers see the cleared state first.
            if (navModel.InvestigationCometFactorId != previousCometFactorId)
            {
                previousCometFactorId = navModel.InvestigationCometFactorId;
                InstantiateCheckedCategories();
            }

            currentCometFactorNavSubject.OnNext(navModel);
        }

        public async Task InitAsync(Guid investigationId)
        {
            // The flag is set only after all five loads finish, so if one throws, the next call
            // repeats every load.
            if (isInitialised)
                return;

            await LoadCometFactorsAsync(investigationId);
            await LoadCategorisedRootMapsAsync(investigationId);
            await LoadInvestigationBarriersAsync(investigationId);
            await LoadInvestigationChangesAsync(investigationId);
            // The investigation id is passed as the event id that the notes lookup takes.
            await LoadCometLiteNotesAsync(investigationId);
            isInitialised = true;
        }

        public async Task ReloadSelectedCometFactorNavAsync(Guid cometFactorId)
        {
            // Fetches a fresh copy of one factor and republishes it as the current selection
            // without touching the checkbox state.
            var cometFactorNavModel = await investigationCometFactorUiService.GetSingleCometFactor(cometFactorId);
            currentCometFactorNavSubject.OnNext(cometFactorNavModel);
        }

        public void InstantiateCheckedCategories()
        {
            // Each call builds a new dictionary with every box cleared: five top-level codes
            // matching the root map prefixes, and their sub-codes written as prefix, underscore
            // and three letters.
            var categories = new Dictionary<string, bool>
            {
                { "C", false },
                { "C_WRI", false },
                { "C_VER", false },
                { "OE", false },
                { "OE_IND", false },
                { "OE_ORG", false },
                { "M", false },
                { "M_SUP", false },
                { "M_PRE", false },
                { "M_SAF", false },
                { "M_ASS", false },
                { "E", false },
                { "E_INS", false },
                { "E_OPE", false },
                { "T", false },
                { "T_PRO", false },
                { "T_QUA", false }
            };

            checkedCategoriesSubject.OnNext(categories);
        }

        public void UpdateCheckedCategories(KeyValuePair<string, bool> checkedCategory)
        {
            // Latest().First() waits until a dictionary has been published, so
            // InstantiateCheckedCategories, directly or through LoadSelectedCometFactorNav, must
            // have run first. The dictionary is changed in place and the same instance re-emitted;
            // for example ("M_SAF", true) flips that entry and pushes the dictionary again, while
            // a key not in it is ignored but still triggers an emission.
            var categories = checkedCategoriesSubject.Latest().First();
            if (categories.ContainsKey(checkedCategory.Key))
            {
                categories[checkedCategory.Key] = checkedCategory.Value;
            }
            checkedCategoriesSubject.OnNext(categories);
        }

        public async Task DeleteRootCausesAndActionsByCategory(string category, Guid cometFactorId)
        {
            // Delegates to the root cause UI service; no stream held here is refreshed afterwards.
            await rootCauseUiService.DeleteRootCausesAndActionsByCategory(category, cometFactorId);
        }

        public async Task DeleteRootCausesAndActionsBySubCategory(string category, Guid cometFactorId)
        {
            await rootCauseUiService.DeleteRootCausesAndActionsBySubCategory(category, cometFactorId);
        }

        public void CheckCategoriesAndSubCategories()
        {
            // Uses the latest published factor, so a nav model must already have been loaded or
            // this call waits for one.
            InvestigationCometFactorNavModel cometFactor = currentCometFactorNavSubject.Latest().First();

            // Each entry update emits separately, so subscribers see one emission per sub-category
            // and category.
            CheckSubCategories(cometFactor);
            CheckCategories(cometFactor);
        }

        private void CheckSubCategories(InvestigationCometFactorNavModel cometFactor)
        {
            foreach (KeyValuePair<string, string> subCategory in RootCauseConstant.SubCategories)
            {
                // The map value names a bool property on the nav model, read by reflection; the
                // cast requires that property to exist and hold a bool, and its value becomes the
                // checkbox state for the map key.
                var value = (bool)cometFactor.GetType().GetProperty(subCategory.Value)?.GetValue(cometFactor);
                UpdateCheckedCategories(new(subCategory.Key, value));
            }
        }

        private void CheckCategories(InvestigationCometFactorNavModel cometFactor)
        {
            foreach (KeyValuePair<string, string> category in RootCauseConstant.Categories)
            {
                // Same reflection lookup as for sub-categories, applied to the top-level category
                // map.
                var value = (bool)cometFactor.GetType().GetProperty(category.Value)?.GetValue(cometFactor);
                UpdateCheckedCategories(new(category.Key, value));
            }
        }
    }
}
