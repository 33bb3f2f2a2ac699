/*
 * Manages risk matrix categories for the UI through one replayed stream that holds the current
 * categories. Create, update and delete each await their REST call and then refetch the current
 * list, so subscribers see the server's state. Reorder instead publishes the list that the reorder
 * call returns, with no second fetch. GetAll and GetCurrentRiskMatrixCategories return lists to
 * the caller without touching the stream.
 */
using Comet.Model.RiskMatrixCategory;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System.Reactive.Subjects;
using System.Reactive.Linq;
namespace Comet.Services;

public class RiskMatrixCategoryUiService : IRiskMatrixCategoryUiService, IUiService
{
    #region Private Fields
    private readonly IRiskMatrixCategoryRestService riskMatrixCategoryRestService;
    private readonly ReplaySubject<List<RiskMatrixCategoryModel>> riskMatrixCategories = new(1);
    #endregion

    public RiskMatrixCategoryUiService(IRiskMatrixCategoryRestService riskMatrixCategoryRestService)
    {
        this.riskMatrixCategoryRestService = riskMatrixCategoryRestService;
    }

    #region Observables
    public IObservable<List<RiskMatrixCategoryModel>> RiskMatrixCategories => riskMatrixCategories.AsObservable();
    #endregion

    public async Task CreateRiskMatrixCategory(RiskMatrixCategoryUpdateModel updateModel)
    {
        await riskMatrixCategoryRestService.CreateRiskMatrixCategoryAsync(updateModel);
        await LoadRiskMatrixCategoriesAsync();
    }

    /// <summary>
    /// updates the order of the given category
    /// </summary>
    /// <param name="id">guid of the category</param>
    /// <param name="order">order to be given</param>
    public async Task Reorder(Guid id, int order)
    {
        var response = await riskMatrixCategoryRestService.Reorder(id, order);
        // The returned list replaces the stream's value as it is, until the next reload.
        riskMatrixCategories.OnNext(response);
    }


    public async Task UpdateRiskMatrixCategory(Guid id, RiskMatrixCategoryUpdateModel updateModel)
    {
        await riskMatrixCategoryRestService.UpdateRiskMatrixCategoryAsync(id, updateModel);
        await LoadRiskMatrixCategoriesAsync();
    }

    public async Task DeleteRiskMatrixCategoryAsync(Guid riskMatrixCategoryId)
    {
        await riskMatrixCategoryRestService.DeleteAsync(riskMatrixCategoryId);
        // A failed delete throws before the reload, which leaves subscribers with the old list.
        await LoadRiskMatrixCategoriesAsync();
    }
    public async Task<List<RiskMatrixCategoryModel>> GetAll()
    {
        return await riskMatrixCategoryRestService.GetAll();
    }
    public async Task<List<RiskMatrixCategoryModel>> GetCurrentRiskMatrixCategories()
    {
        return await riskMatrixCategoryRestService.GetAllCurrent();
    }

    public async Task LoadRiskMatrixCategoriesAsync()
    {
        // This local has the same name as the subject field, so the this. qualifier on the next
        // line is what sends OnNext to the subject.
        var riskMatrixCategories = await this.GetCurrentRiskMatrixCategories();
        this.riskMatrixCategories.OnNext(riskMatrixCategories);
    }
}
