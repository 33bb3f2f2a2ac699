/*
 * Renders the admin page for audit criteria as a card with a paged, sortable, filterable grid of
 * AuditCriteriaModel rows, bound to the injected view model's AuditCriterias list. A toolbar
 * button opens the create dialog. Each row has Edit and Delete link buttons that pass the row's
 * AuditCriteriaId to view model methods. The component subscribes to PropertyChanged before
 * calling InitAsync, so lists received while loading cause a re-render, and Dispose releases the
 * view model. The Delete button is enabled on every row, whatever the row's state.
 */
namespace Comet.Application.Assured.Admin.AuditCriteria;
using Comet.Common;
using Comet.Model;
using Comet.Model.AuditCriteria;
using Comet.Services.Interface;
using Comet.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Popups;
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;

[Route("/assured/admin/auditcriteria")]
[Route("/admin/auditcriteria")]
[Layout(typeof(AdminLayout))]
[HasPermission(Permissions.AssuredPermissions.Admin)]
public class AuditCriteria : ComponentBase, IDisposable
{
    /// <summary>
    /// All grid data and actions live in the injected view model.
    /// </summary>
    [Inject] private AuditCriteriasViewModel ViewModel {  get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SfCard>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(cardBuilder =>
        {
            cardBuilder.OpenComponent<SfGrid<AuditCriteriaModel>>(2);
            // Read on each render, so the grid shows whatever list the view model holds when
            // StateHasChanged runs.
            cardBuilder.AddAttribute(3, "DataSource", ViewModel.AuditCriterias);
            cardBuilder.AddAttribute(4, "AllowPaging", true);
            cardBuilder.AddAttribute(5, "AllowSorting", true);
            cardBuilder.AddAttribute(6, "AllowFiltering", true);
            cardBuilder.AddAttribute(7, "Width", "100%");
            cardBuilder.AddAttribute(8, "ChildContent", (RenderFragment)BuildGridContent);
            cardBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildGridContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<GridTemplates>(0);
        // The context argument is ignored, and every toolbar render uses BuildToolbar.
        builder.AddAttribute(1, "ToolbarTemplate", (RenderFragment<object>)(context => BuildToolbar));
        builder.CloseComponent();

        builder.OpenComponent<GridPageSettings>(2);
        // Ten rows per page. Paging, sorting and filtering run in the grid over the bound list.
        builder.AddAttribute(3, "PageSize", 10);
        builder.CloseComponent();

        builder.OpenComponent<GridColumns>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(columnsBuilder =>
        {
            columnsBuilder.OpenComponent<GridColumn>(6);
            columnsBuilder.AddAttribute(7, "Field", "Name");
            columnsBuilder.AddAttribute(8, "HeaderText", "Name");
            columnsBuilder.AddAttribute(9, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
            columnsBuilder.AddAttribute(10, "Width", "80%");
            columnsBuilder.CloseComponent();

            columnsBuilder.OpenComponent<GridColumn>(11);
            columnsBuilder.AddAttribute(12, "HeaderText", "Actions");
            columnsBuilder.AddAttribute(13, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
            columnsBuilder.AddAttribute(14, "Width", "160");
            // Called once per row with that row's AuditCriteriaModel as the context.
            columnsBuilder.AddAttribute(15, "Template", (RenderFragment<object>)BuildActions);
            columnsBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildToolbar(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "comet-table-toolbar");
        builder.OpenComponent<SfToolbar>(2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(toolbarBuilder =>
        {
            toolbarBuilder.OpenComponent<ToolbarItems>(4);
            toolbarBuilder.AddAttribute(5, "ChildContent", (RenderFragment)(itemsBuilder =>
            {
                itemsBuilder.OpenComponent<SfButton>(6);
                itemsBuilder.AddAttribute(7, "CssClass", "pull-left mr-auto ml-2");
                // With this component as receiver, the page re-renders after the dialog task
                // completes.
                itemsBuilder.AddAttribute(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.OpenCreateAuditCriteriaDialog));
                itemsBuilder.AddAttribute(9, "IsPrimary", true);
                itemsBuilder.AddAttribute(10, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.AddContent(11, "Create Criteria");
                }));
                itemsBuilder.CloseComponent();
            }));
            toolbarBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private RenderFragment BuildActions(object context) => builder =>
    {
        // This cast of the row item is captured by both button lambdas below, so each click acts
        // on this row's id.
        var auditCriteria = context as AuditCriteriaModel;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex align-items-center justify-content-start audit-criteria-table-actions");

        builder.OpenComponent<SfButton>(2);
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.EditAuditCriteria(auditCriteria.AuditCriteriaId)));
        builder.AddAttribute(4, "CssClass", "e-link task-action-btn");
        // Rendered as a link-style button with a pencil icon beside the text.
        builder.AddAttribute(5, "IconCss", "far fa-pencil");
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(buttonBuilder =>
        {
            buttonBuilder.AddContent(7, "Edit");
        }));
        builder.CloseComponent();

        // A literal space separates the two buttons in the markup.
        builder.AddMarkupContent(8, " ");

        builder.OpenComponent<SfButton>(9);
        // Delete is rendered enabled on every row, with no check on the row's state.
        builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ShowDeleteAuditCriteriaDialog(auditCriteria.AuditCriteriaId)));
        builder.AddAttribute(11, "CssClass", "e-link task-action-btn ml-1");
        builder.AddAttribute(12, "IconCss", "far fa-trash");
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(buttonBuilder =>
        {
            buttonBuilder.AddContent(14, "Delete");
        }));
        builder.CloseComponent();

        builder.CloseElement();
    };

    protected override async Task OnInitializedAsync()
    {
        // Subscribed before InitAsync so that data arriving during loading causes a re-render.
        // InvokeAsync moves StateHasChanged onto the renderer's dispatcher.
        ViewModel.PropertyChanged += async (sender, e) =>
        {
            await InvokeAsync(StateHasChanged);
        };
        await ViewModel.InitAsync();
    }
    /// <summary>
    /// Releases the view model together with the component.
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
        ViewModel.Dispose();
    }
}
