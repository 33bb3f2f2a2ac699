/*
 * Renders the compliance documents admin page at /admin/documents as a card holding a paged,
 * sortable, filterable grid bound to DocumentsViewModel.Documents. The grid's custom toolbar holds
 * an uploader, whose uploads go to the view model, and an Export item. Each row gets Edit and
 * Delete buttons that pass that row's document to the view model. OnInitializedAsync wires
 * PropertyChanged to a re-render before awaiting InitAsync, so data loaded there redraws the grid.
 * The grid instance is captured into tableGrid during rendering and is what the Excel export
 * reads, and Dispose passes disposal on to the view model.
 */
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Buttons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Comet.Common;
using Comet.Model.Models.Document;
using Comet.Shared;
using Comet.Shared.Components.Uploader;
using Comet.Shared.Components.Uploader.CometUploader;
using System.ComponentModel;
using Comet.Services;

namespace Comet.Application.Administration.Documents;

[Route("/admin/documents")]
[Layout(typeof(AdminLayout))]
[HasPermission(Comet.Common.Permissions.InvestigatePermissions.ComplianceDocumentsAdmin)]
public class Documents : ComponentBase, IDisposable
{
    [Inject]
    private DocumentsViewModel ViewModel { get; set; }
    private SfGrid<DocumentModel>? tableGrid { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // The re-render runs through InvokeAsync so that view model changes raised off the
        // renderer's context still update the page.
        ViewModel.PropertyChanged += async (object? sender, PropertyChangedEventArgs e) => await InvokeAsync(StateHasChanged);
        await ViewModel.InitAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SfCard>(0);
        builder.AddAttribute(1, "ChildContent", new RenderFragment(BuildGrid));
        builder.CloseComponent();
    }

    private void BuildGrid(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SfGrid<DocumentModel>>(0);
        // The grid reads Documents on each render, so a new list from the view model appears after
        // the PropertyChanged re-render.
        builder.AddAttribute(1, "DataSource", ViewModel.Documents);
        builder.AddAttribute(2, "AllowPaging", true);
        builder.AddAttribute(3, "AllowSorting", true);
        builder.AddAttribute(4, "AllowFiltering", true);
        builder.AddAttribute(5, "Width", "100%");
        builder.AddAttribute(6, "ID", "DocumentTableGrid");
        builder.AddAttribute(7, "AllowExcelExport", true);
        builder.AddAttribute(8, "ChildContent", new RenderFragment(BuildGridContent));
        // tableGrid stays null until this capture runs on the first render, so the export handler
        // relies on the grid already having been rendered.
        builder.AddComponentReferenceCapture(9, component => tableGrid = component as SfGrid<DocumentModel>);
        builder.CloseComponent();
    }

    private void BuildGridContent(RenderTreeBuilder builder)
    {
        // The template ignores its context argument and returns BuildToolbar, which replaces the
        // grid's built-in toolbar with a custom SfToolbar.
        RenderFragment<object> toolbarTemplate = context => BuildToolbar;

        builder.OpenComponent<GridTemplates>(0);
        builder.AddAttribute(1, "ToolbarTemplate", toolbarTemplate);
        builder.CloseComponent();

        builder.OpenComponent<GridEvents<DocumentModel>>(2);
        // Grid toolbar clicks and the inner SfToolbar's Clicked event both route to
        // OnToolbarClickAsync, which does not inspect the click arguments.
        builder.AddAttribute(3, "OnToolbarClick", EventCallback.Factory.Create<ClickEventArgs>(this, OnToolbarClickAsync));
        builder.CloseComponent();

        builder.OpenComponent<GridPageSettings>(4);
        // Shows ten rows per page, so with 25 documents the pager shows three pages.
        builder.AddAttribute(5, "PageSize", 10);
        builder.CloseComponent();

        builder.OpenComponent<GridColumns>(6);
        builder.AddAttribute(7, "ChildContent", new RenderFragment(BuildColumns));
        builder.CloseComponent();
    }

    private void BuildToolbar(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "comet-table-toolbar");
        builder.OpenComponent<SfToolbar>(2);
        builder.AddAttribute(3, "ChildContent", new RenderFragment(BuildToolbarContent));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildToolbarContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ToolbarEvents>(0);
        builder.AddAttribute(1, "Clicked", EventCallback.Factory.Create<ClickEventArgs>(this, OnToolbarClickAsync));
        builder.CloseComponent();

        builder.OpenComponent<ToolbarItems>(2);
        builder.AddAttribute(3, "ChildContent", new RenderFragment(BuildToolbarItems));
        builder.CloseComponent();
    }

    private void BuildToolbarItems(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "document-upload");
        builder.OpenComponent<CometUploader>(2);
        // Uploads are handled by the view model's OnFileUploadAsync; this component only wires up
        // the callback.
        builder.AddAttribute(3, "OnUpload", EventCallback.Factory.Create<UploadFormEventArgs>(this, ViewModel.OnFileUploadAsync));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenComponent<ToolbarItem>(4);
        builder.AddAttribute(5, "SuffixIcon", "e-icons e-open-link");
        builder.AddAttribute(6, "Text", "Export");
        builder.AddAttribute(7, "CssClass", "ml-md-auto btn-primary");
        builder.AddAttribute(8, "Id", "ExcelExport");
        builder.CloseComponent();
    }

    private void BuildColumns(RenderTreeBuilder builder)
    {
        // The grid passes each row item as the context. It is cast with as, which gives null if
        // the item is not a DocumentModel, and BuildActions receives that row's document for its
        // buttons.
        RenderFragment<object> actionsTemplate = context => actions => BuildActions(actions, context as DocumentModel);

        builder.OpenComponent<GridColumn>(0);
        builder.AddAttribute(1, "Field", "Name");
        builder.AddAttribute(2, "HeaderText", "Name");
        builder.AddAttribute(3, "TextAlign", TextAlign.Right);
        builder.AddAttribute(4, "Width", "40%");
        builder.CloseComponent();

        builder.OpenComponent<GridColumn>(5);
        builder.AddAttribute(6, "Field", "AssuredDocumentString");
        builder.AddAttribute(7, "HeaderText", "Assured Document");
        builder.AddAttribute(8, "TextAlign", TextAlign.Right);
        builder.AddAttribute(9, "Width", "40%");
        builder.CloseComponent();

        builder.OpenComponent<GridColumn>(10);
        builder.AddAttribute(11, "HeaderText", "Actions");
        builder.AddAttribute(12, "TextAlign", TextAlign.Right);
        builder.AddAttribute(13, "Width", "180");
        builder.AddAttribute(14, "Template", actionsTemplate);
        builder.CloseComponent();
    }

    private void BuildActions(RenderTreeBuilder builder, DocumentModel? document)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex align-items-center justify-content-start document-table-actions");

        builder.OpenComponent<SfButton>(2);
        // The lambda captures this row's document, so each Edit or Delete button acts on its own
        // row.
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ShowEditDialogAsync(document)));
        builder.AddAttribute(4, "CssClass", "e-link task-action-btn");
        builder.AddAttribute(5, "IconCss", "far fa-pencil");
        builder.AddAttribute(6, "ChildContent", new RenderFragment(content => content.AddContent(0, "Edit")));
        builder.CloseComponent();

        builder.OpenComponent<SfButton>(7);
        builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ShowDeleteDialogAsync(document)));
        builder.AddAttribute(9, "CssClass", "e-link task-action-btn ml-1");
        builder.AddAttribute(10, "IconCss", "far fa-trash");
        builder.AddAttribute(11, "ChildContent", new RenderFragment(content => content.AddContent(0, "Delete")));
        builder.CloseComponent();

        builder.CloseElement();
    }

    private Task OnToolbarClickAsync()
    {
        // A new export service wraps the captured grid on each click, and the view model carries
        // out the Excel export.
        return ViewModel.ExportToExcelAsync(new SfGridExcelExportService<DocumentModel>(tableGrid));
    }

    public void Dispose()
    {
        // SuppressFinalize tells the runtime that no finalizer needs to run for this component
        // once it has been disposed.
        GC.SuppressFinalize(this);
        ViewModel.Dispose();
    }
}
