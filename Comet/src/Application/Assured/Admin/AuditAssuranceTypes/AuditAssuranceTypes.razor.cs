/*
 * Renders the admin page for assurance types as a card holding a paged, sortable, filterable grid
 * of AuditTypeModel rows, bound to the injected view model's AssuranceTypes list. A toolbar button
 * and per-row Edit and Delete buttons pass clicks to view model methods, which run the dialogs and
 * service calls. On initialization the component first subscribes to the view model's
 * PropertyChanged and then calls InitAsync, so every list the view model receives causes a
 * re-render. Dispose releases the view model. Rows whose Assigned flag is set get a disabled
 * Delete button with a tooltip instead of an active one.
 */
using System;
using System.Threading.Tasks;
using Comet.Shared;
using Comet.Common;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Comet.Shared.Abstractions;
using Comet.Model.AuditType;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;

namespace Comet.Application.Assured.Admin.AuditAssuranceTypes
{

    /// <summary>
    /// Both routes lead to the same page, and access needs the assured admin permission.
    /// </summary>
    [Route("/assured/admin/audittypes")]
    [Route("/admin/audittypes")]
    [Layout(typeof(AdminLayout))]
    [HasPermission(Permissions.AssuredPermissions.Admin)]
    public class AuditAssuranceTypes : ComponentBase, IDisposable
    {
        /// <summary>
        /// The injected view model holds the grid data and runs every action; the component keeps
        /// no state of its own.
        /// </summary>
        [Inject] private AuditAssuranceTypesViewModel ViewModel { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfCard>(0);
            // Each RenderFragment lambda gets its own builder, so its sequence numbers start again
            // and only need to be unique and constant within that lambda.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<SfGrid<AuditTypeModel>>(2);
                // Read on every render, so the grid shows whichever list reference the view model
                // holds at that moment; a newly assigned list appears after the next
                // StateHasChanged.
                cardBuilder.AddAttribute(3, "DataSource", ViewModel.AssuranceTypes);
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
            // The toolbar template ignores its context argument and always renders the same
            // toolbar from BuildToolbar.
            builder.AddAttribute(1, "ToolbarTemplate", (RenderFragment<object>)(context => BuildToolbar));
            builder.CloseComponent();

            builder.OpenComponent<GridPageSettings>(2);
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
                columnsBuilder.AddAttribute(14, "Width", "170");
                // The grid calls this template once per row and passes that row's item as the
                // context object.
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
                    // The EventCallback is created with this component as receiver, so the
                    // component re-renders once the dialog task finishes.
                    itemsBuilder.AddAttribute(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ShowCreateDialog));
                    itemsBuilder.AddAttribute(9, "IsPrimary", true);
                    itemsBuilder.AddAttribute(10, "ChildContent", (RenderFragment)(buttonBuilder =>
                    {
                        buttonBuilder.AddContent(11, "Create Assurance Type");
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
            // The context is the row item, and this cast gives the model whose id the buttons
            // below act on.
            var assuranceType = context as AuditTypeModel;

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex align-items-center justify-content-between audit-assurance-table-actions");

            builder.OpenComponent<SfButton>(2);
            builder.AddAttribute(3, "Content", "Edit");
            builder.AddAttribute(4, "IsPrimary", true);
            builder.AddAttribute(5, "CssClass", "e-block");
            // The lambda captures this row's model, so each Edit button passes its own
            // AuditTypeId.
            builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ShowEditDialog(assuranceType.AuditTypeId)));
            builder.CloseComponent();

            // Assigned rows get a disabled Delete button whose HtmlAttributes add the view model's
            // title text as a hover tooltip. Other rows get an enabled primary Delete button. The
            // two branches use different sequence numbers so that the diff treats them as separate
            // buttons when a row's Assigned flag changes.
            if (assuranceType.Assigned)
            {
                builder.OpenComponent<SfButton>(7);
                builder.AddAttribute(8, "Content", "Delete");
                builder.AddAttribute(9, "Disabled", true);
                builder.AddAttribute(10, "HtmlAttributes", ViewModel.HtmlAttributes);
                builder.AddAttribute(11, "CssClass", "e-block");
                builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ShowDeleteConfirmationModalAsync(assuranceType.AuditTypeId)));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<SfButton>(13);
                builder.AddAttribute(14, "Content", "Delete");
                builder.AddAttribute(15, "IsPrimary", true);
                builder.AddAttribute(16, "CssClass", "e-block");
                builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ShowDeleteConfirmationModalAsync(assuranceType.AuditTypeId)));
                builder.CloseComponent();
            }

            builder.CloseElement();
        };

        protected override async Task OnInitializedAsync()
        {
            // Registered before InitAsync so that the first list pushed during loading already
            // triggers a render. InvokeAsync runs StateHasChanged on the renderer's dispatcher,
            // because the notification can arrive from outside it.
            ViewModel.PropertyChanged += async (sender, e) =>
            {
                await InvokeAsync(StateHasChanged);
            };

            await ViewModel.InitAsync();
        }
        /// <summary>
        /// Disposing the view model ends its subscription to the service's stream.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            ViewModel.Dispose();
        }
    }

}
