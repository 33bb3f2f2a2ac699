/*
 * Declares the state of the root cause analysis screen for one investigation: comet factors,
 * categorised root maps, notes, barriers, changes, the selected comet factor and which categories
 * are checked. Each Load method returns no data, and each list is exposed as an observable
 * instead. InitAsync takes the investigation id that most loads take, but notes load by
 * investigation event id.
 */
using Comet.Application.CometLite.Services.Interfaces;
using Comet.Common.Constants;
using Comet.Model.InvestigationBarrier;
using Comet.Model.InvestigationChange;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.Models.CometLiteNote;
using Comet.Model.RootMap;
using Comet.UiServices.Interface;

namespace Comet.Services.Interface
{
    public interface IRootCauseAnalysisUiService
    {
        Task LoadCategorisedRootMapsAsync(Guid investigationId);
        Task LoadCometFactorsAsync(Guid investigationId);
        Task LoadCometLiteNotesAsync(Guid investigationEventId);
        Task LoadInvestigationBarriersAsync(Guid investigationId);
        Task LoadInvestigationChangesAsync(Guid investigationId);
        void LoadSelectedCometFactorNav(InvestigationCometFactorNavModel navModel);
        Task InitAsync(Guid investigationId);
        Task ReloadSelectedCometFactorNavAsync(Guid cometFactorId);
        void InstantiateCheckedCategories();
        /// <summary>
        /// Takes one category name and its checked flag, the same key and value shape that
        /// CheckedCategories holds.
        /// </summary>
        void UpdateCheckedCategories(KeyValuePair<string, bool> checkedCategory);
        Task DeleteRootCausesAndActionsByCategory(string category, Guid cometFactorId);
        Task DeleteRootCausesAndActionsBySubCategory(string category, Guid cometFactorId);
        void CheckCategoriesAndSubCategories();
        /// <summary>
        /// Root maps grouped as a list of lists, one inner list per group.
        /// </summary>
        IObservable<List<List<RootMapModel>>> CategorisedRootMaps { get; }
        IObservable<List<InvestigationCometFactorNavModel>> CometFactors { get; }
        IObservable<List<CometLiteNoteModel>> CometLiteNotes { get; }
        IObservable<List<InvestigationBarrierModel>> InvestigationBarriers { get; }
        IObservable<List<InvestigationChangeModel>> InvestigationChanges { get; }
        IObservable<InvestigationCometFactorNavModel> CurrentCometFactorNav { get; }
        IObservable<Dictionary<string, bool>> CheckedCategories { get; }
    }
}
