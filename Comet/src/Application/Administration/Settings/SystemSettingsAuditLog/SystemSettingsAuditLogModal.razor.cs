/*
 * Renders a fixed, draggable modal dialog that shows the system settings audit log in a paged,
 * sortable grid and has a single Close button. The component builds its markup in code with
 * RenderTreeBuilder rather than Razor markup. The grid's data manager uses a custom adaptor whose
 * page fetches are delegated to the injected view model's GetPagedSystemSettingsLogs. Closing goes
 * through the ModalDialogReference supplied by the code that opened the dialog.
 */
using Comet.Common.Constants;
using Comet.DialogSystem;
using Comet.Shared;
using Comet.Shared.Components;
using Comet.Model.AuditLog;
using Comet.Model.Models.Paging;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Popups;

namespace Comet.Application.Administration.Settings.SystemSettingsAuditLog;

[Layout(typeof(MainLayout))]
public class SystemSettingsAuditLogDialog : ComponentBase
{
    [Parameter]
    public ModalDialogReference ModalDialogReference { get; set; }

    [Inject]
    private SystemSettingsAuditLogModalViewModel ViewModel { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are constants so that Blazor's diffing can match frames between
        // renders. Each nested RenderFragment has its own builder, which is why the numbering
        // continues across helper methods without clashing.
        builder.OpenComponent<SfDialog>(0);
        builder.AddAttribute(1, "Width", "800");
        builder.AddAttribute(2, "IsModal", true);
        // The dialog is always visible while this component exists, so it is opened and closed by
        // mounting and removing the component.
        builder.AddAttribute(3, "Visible", true);
        builder.AddAttribute(4, "AllowDragging", true);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(dialogBuilder =>
        {
            dialogBuilder.OpenComponent<DialogTemplates>(6);
            dialogBuilder.AddAttribute(7, "Header", (RenderFragment)(headerBuilder => headerBuilder.AddContent(8, "System Settings Log")));
            // Passing RenderLogGrid as the fragment defers building the grid until the template
            // renders its Content slot.
            dialogBuilder.AddAttribute(9, "Content", (RenderFragment)RenderLogGrid);
            dialogBuilder.CloseComponent();

            dialogBuilder.OpenComponent<DialogButtons>(48);
            dialogBuilder.AddAttribute(49, "ChildContent", (RenderFragment)RenderDialogButtons);
            dialogBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderLogGrid(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SfGrid<AuditLogModel>>(10);
        builder.AddAttribute(11, "AllowPaging", true);
        builder.AddAttribute(12, "AllowSorting", true);
        builder.AddAttribute(13, "AllowResizing", true);
        builder.AddAttribute(14, "ChildContent", (RenderFragment)(gridBuilder =>
        {
            gridBuilder.OpenComponent<SfDataManager>(15);
            // CustomAdaptor sends every grid data request, such as paging or sorting, to the
            // adaptor component nested inside.
            gridBuilder.AddAttribute(16, "Adaptor", Adaptors.CustomAdaptor);
            gridBuilder.AddAttribute(17, "ChildContent", (RenderFragment)(adaptorBuilder =>
            {
                adaptorBuilder.OpenComponent<CometApiAdaptor<AuditLogModel>>(18);
                // The view model method is handed over as the delegate that the adaptor calls with
                // a paged request to get one page of audit entries.
                adaptorBuilder.AddAttribute(19, "GetPagedModelMethod", new Func<PagedRequestModel, Task<PagedModel<AuditLogModel>>>(ViewModel.GetPagedSystemSettingsLogs));
                adaptorBuilder.CloseComponent();
            }));
            gridBuilder.CloseComponent();

            gridBuilder.OpenComponent<GridPageSettings>(21);
            // Each grid page holds ten log entries.
            gridBuilder.AddAttribute(22, "PageSize", 10);
            gridBuilder.CloseComponent();

            gridBuilder.OpenComponent<GridColumns>(24);
            gridBuilder.AddAttribute(25, "ChildContent", (RenderFragment)RenderColumns);
            gridBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderColumns(RenderTreeBuilder builder)
    {
        builder.OpenComponent<GridColumn>(26);
        // Field values are property names on AuditLogModel given as strings, so renaming a
        // property silently breaks the binding.
        builder.AddAttribute(27, "Field", "ChangeTypeDescription");
        builder.AddAttribute(28, "HeaderText", "Change Type");
        builder.AddAttribute(29, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
        builder.CloseComponent();

        builder.OpenComponent<GridColumn>(31);
        builder.AddAttribute(32, "Field", "Description");
        builder.AddAttribute(33, "HeaderText", "Description");
        builder.AddAttribute(34, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
        builder.CloseComponent();

        builder.OpenComponent<GridColumn>(36);
        builder.AddAttribute(37, "Field", "CreatedBy");
        builder.AddAttribute(38, "HeaderText", "Created By");
        builder.AddAttribute(39, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
        builder.CloseComponent();

        builder.OpenComponent<GridColumn>(41);
        builder.AddAttribute(42, "Field", "Created");
        builder.AddAttribute(43, "HeaderText", "Created");
        builder.AddAttribute(44, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
        // Shows the stored Created value converted to the browser-side local time and formatted
        // with the shared exact date-time format.
        builder.AddAttribute(45, "Template", (RenderFragment<object>)(context => templateBuilder =>
            templateBuilder.AddContent(46, (context as AuditLogModel).Created.ToLocalTime().ToString(FormatConstants.ExactDateTimeFormat))));
        builder.CloseComponent();
    }

    private void RenderDialogButtons(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DialogButton>(50);
        builder.AddAttribute(51, "Content", "Close");
        // The Close button calls the dialog reference's Close method.
        builder.AddAttribute(52, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ModalDialogReference.Close));
        builder.CloseComponent();
    }
}
