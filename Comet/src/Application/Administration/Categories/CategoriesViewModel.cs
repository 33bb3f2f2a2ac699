/*
 * Backs the categories admin list by copying the category stream from ICategoriesUiService into
 * Categories and passing add, edit, delete and export actions on to services. Categories stays
 * unset until InitAsync subscribes to the stream and asks the service to load, and each list the
 * stream pushes then replaces Categories. Delete asks for a yes/no confirmation and reports
 * failures as a toast rather than throwing. Dispose ends the subscription held in
 * subscriptionSink.
 */
using Comet.Common.Enums;
using Comet.DialogSystem;
using Comet.Model.Category;
using Comet.Resources.InvestigateModule.Investigation.HumanFactorsAnalysis;
using Comet.Services;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Common.Constants;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using System.Collections.Generic;
using System.Reactive.Disposables;

namespace Comet.Application.Administration.Categories;

public class CategoriesViewModel : ViewModelBase, IDisposable
{
    private readonly ICategoriesUiService categoriesUiService;
    private readonly ICometModalUiService cometModalUiService;
    private readonly IToastUiService toastUiService;

    private List<CategoryModel> categories;
    /// <summary>
    /// Collects the stream subscriptions so that Dispose can end them all at once.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new();

    public CategoriesViewModel(ICategoriesUiService categoriesUiService,
        ICometModalUiService cometModalUiService, IToastUiService toastUiService)
    {
        this.categoriesUiService = categoriesUiService;
        this.cometModalUiService = cometModalUiService;
        this.toastUiService = toastUiService;
    }

    public List<CategoryModel> Categories
    {
        get => categories;
        set => SetValue(ref categories, value, true, nameof(Categories));
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public async Task InitAsync()
    {
        // Subscribing before LoadCategories means a list that the load pushes to the stream is
        // received here rather than missed.
        subscriptionSink.Add(this.categoriesUiService.Categories.Subscribe(OnNextCategories));
        await this.categoriesUiService.LoadCategories();
    }

    public async Task DeleteCategory(CategoryModel category)
    {
        // Nothing is deleted unless the user answers yes. Categories is not edited locally and
        // changes only when the stream pushes a new list.
        if(await this.cometModalUiService.ConfirmYesNoAsync($"{Resources.Common.Common.Delete} {category.Name}", HumanFactorsAnalysis.DeleteCategory))
        {
            try
            {
                await this.categoriesUiService.DeleteCategoryAsync(category.CategoryId);
            }
            catch(Exception ex)
            {
                // A failed delete is caught and shown as an error toast carrying the exception
                // message, so awaiting DeleteCategory does not throw from the service call.
                toastUiService.ShowToast(HumanFactorsAnalysis.UnableDeleteCategory, ex.Message, 
                    ToastEnum.ToastStyle.Error, true, 0);
            }
        }
    }

    public async Task ShowCategoriesModal(CategoryModel category = null)
    {
        await this.cometModalUiService.ShowCategoriesModal(category);
    }
    public async Task ExportToExcelAsync(SfGridExcelExportService<CategoryModel>? exportService)
    {
        ExcelExportProperties exportProperties = new()
        {
            FileName = $"COMETRootApp_Resources_Export_{DateTime.Now:ddMMyy}.xlsx",
        };

        await exportService.ExportToExcelAsync(exportProperties);
    }

    /// <summary>
    /// Message that tells us that the categories have been updated... Update the list
    /// </summary>
    void OnNextCategories(List<CategoryModel> incomingCategories)
    {
        this.Categories = incomingCategories;
    }
}
