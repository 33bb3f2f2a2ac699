/*
 * Holds the category list for the category-definition admin page and passes user actions on to UI
 * services. InitAsync subscribes to the service's category stream before asking it to load, so
 * each list the stream emits is assigned to RiskMatrixCategories and raises the property change
 * that the page re-renders on. Delete, create, edit and reorder go to the services, and this class
 * sets the list only in OnNextCurrentRiskMatrixCategories, so the shown list changes when the
 * stream emits again. Dispose ends the stream subscription.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Comet.DialogSystem;
using Comet.Model;
using Comet.Services.Interface;
using Comet.Model.RiskMatrixCategory;
using Comet.Shared.Abstractions;

namespace Comet.Application.IncidentManagement.Admin.RiskMatrixCategory;

public class RiskMatrixCategoryViewModel : ViewModelBase, IDisposable
{
    private readonly IRiskMatrixCategoryUiService riskMatrixCategoryUiService;
    private readonly ICometModalUiService cometModalUiService;
    private readonly IIncidentManagementModalUiService incidentManagementModalUiService;
    private List<RiskMatrixCategoryModel> riskMatrixCategories;

    /// <summary>
    /// Every subscription added here is released at once in Dispose.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();

    public RiskMatrixCategoryViewModel(
        IRiskMatrixCategoryUiService riskMatrixCategoryUiService,
        ICometModalUiService cometModalUiService,
        IIncidentManagementModalUiService incidentManagementModalUiService)
    {
        this.incidentManagementModalUiService = incidentManagementModalUiService;
        this.cometModalUiService = cometModalUiService;
        this.riskMatrixCategoryUiService = riskMatrixCategoryUiService;
    }

    public List<RiskMatrixCategoryModel> RiskMatrixCategories
    {
        get => riskMatrixCategories;
        set => SetValue(ref riskMatrixCategories, value, raisePropertyChanged: true);
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public async Task InitAsync()
    {
        // Subscribing before the load means a list the service pushes while loading already
        // reaches this handler.
        subscriptionSink.Add(riskMatrixCategoryUiService
            .RiskMatrixCategories
            .Subscribe(OnNextCurrentRiskMatrixCategories));
        
        await riskMatrixCategoryUiService.LoadRiskMatrixCategoriesAsync();
    }
    
    public void OnNextCurrentRiskMatrixCategories(List<RiskMatrixCategoryModel> incomingCurrentCategories)
    {
        RiskMatrixCategories = incomingCurrentCategories;
    }

    public async Task ShowDeleteDialog(RiskMatrixCategoryModel model)
    {
        // Only a confirmed dialog deletes; cancelling leaves the category as it is.
        if (await cometModalUiService.ConfirmOkCancel($"Delete Category",
                $"Are you sure you want to delete this category?"))
        {
            await riskMatrixCategoryUiService.DeleteRiskMatrixCategoryAsync(model.RiskMatrixCategoryId);
        }
    }

    public async Task ShowCreateDialog()
    {
        // Same modal as ShowEditDialog, called with null instead of an existing category.
        await incidentManagementModalUiService.ShowCategoryDefinitionModal(null);
    }
    
    public async Task ShowEditDialog(RiskMatrixCategoryModel model)
    {
        await incidentManagementModalUiService.ShowCategoryDefinitionModal(model);
    }
    
    /// <summary>
    /// A null id is ignored; dropIndex is passed to the service unchanged.
    /// </summary>
    public async void RowDropHandler(Guid? riskMatrixCategoryId, int dropIndex)
    {
        if (riskMatrixCategoryId.HasValue)
        {
            await riskMatrixCategoryUiService.Reorder(riskMatrixCategoryId.Value, dropIndex);
        }
    }
}
