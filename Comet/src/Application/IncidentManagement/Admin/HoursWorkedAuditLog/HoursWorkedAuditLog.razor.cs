/*
 * Shows a modal dialog that lists hours-worked audit log entries in a paged, sortable and
 * resizable grid. The component builds its render tree by hand: the dialog body holds a header,
 * the grid and a Close button. The grid's data manager uses a custom adaptor bound to the view
 * model. The view model forwards each paged request to the hours-worked REST service, so rows
 * arrive a page at a time.
 */
using System;
using System.Threading.Tasks;
using Comet.Common.Constants;
using Comet.DialogSystem;
using Comet.Model.AuditLog;
using Comet.Model.Models.Paging;
using Comet.RestServices.Interfaces;
using Comet.Shared.Abstractions;
using Comet.Shared.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Popups;

namespace Comet.Application.IncidentManagement.Admin.HoursWorkedAuditLog
{
    public class HoursWorkedAuditLogViewModel(IHoursWorkedRestService hoursWorkedRestService) : ViewModelBase
    {
        /// <summary>
        /// Passes the grid's request unchanged to the REST service and returns its page of entries.
        /// </summary>
        public async Task<PagedModel<AuditLogModel>> GetPagedHoursWorkedAuditLog(PagedRequestModel request)
        {
            return await hoursWorkedRestService.GetAllWorkedHoursAuditLogs(request);
        }
    }

    [Layout(typeof(Comet.Shared.MainLayout))]
    public class HoursWorkedAuditLogDialog : ComponentBase
    {
        [Parameter] public ModalDialogReference ModalDialogReference { get; set; }
        /// <summary>
        /// The view model is supplied by dependency injection, so it has to be registered with the
        /// service container.
        /// </summary>
        [Inject] private HoursWorkedAuditLogViewModel ViewModel { get; set; }

        /// <summary>
        /// Sequence numbers are fixed literals because Blazor's diffing matches frames by them.
        /// When editing, keep them constant for each call site rather than computing them.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfDialog>(0);
            builder.AddComponentParameter(1, "Width", "800");
            builder.AddComponentParameter(2, "IsModal", true);
            builder.AddComponentParameter(3, "Visible", true);
            builder.AddComponentParameter(4, "AllowDragging", true);
            // The body is passed as a RenderFragment, so the dialog renders it inside its own
            // content area.
            builder.AddAttribute(5, "ChildContent", (RenderFragment)RenderDialogBody);
            builder.CloseComponent();
        }

        private void RenderDialogBody(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DialogTemplates>(6);
            builder.AddAttribute(7, "Header", (RenderFragment)(header => header.AddContent(8, "Hours Worked Log")));
            builder.AddAttribute(9, "Content", (RenderFragment)RenderGrid);
            builder.CloseComponent();

            // The buttons follow the templates inside the same dialog body.
            builder.OpenComponent<DialogButtons>(49);
            builder.AddAttribute(50, "ChildContent", (RenderFragment)RenderDialogButtons);
            builder.CloseComponent();
        }

        private void RenderGrid(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<AuditLogModel>>(10);
            builder.AddComponentParameter(11, "AllowPaging", true);
            builder.AddComponentParameter(12, "AllowSorting", true);
            builder.AddComponentParameter(13, "AllowResizing", true);
            builder.AddComponentParameter(14, "ID", "CaseAuditLogTableGrid");
            builder.AddAttribute(15, "ChildContent", (RenderFragment)RenderGridContent);
            builder.CloseComponent();
        }

        private void RenderGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfDataManager>(16);
            // CustomAdaptor makes the data manager take its rows from the child adaptor component
            // instead of from a URL.
            builder.AddComponentParameter(17, "Adaptor", Syncfusion.Blazor.Adaptors.CustomAdaptor);
            builder.AddAttribute(18, "ChildContent", (RenderFragment)(adaptor =>
            {
                adaptor.OpenComponent<CometApiAdaptor<AuditLogModel>>(19);
                // The bound method is the grid's only data source, so every page request goes
                // through GetPagedHoursWorkedAuditLog.
                adaptor.AddComponentParameter(20, "GetPagedModelMethod",
                    new Func<PagedRequestModel, Task<PagedModel<AuditLogModel>>>(ViewModel.GetPagedHoursWorkedAuditLog));
                adaptor.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<GridPageSettings>(22);
            // Ten rows per page.
            builder.AddComponentParameter(23, "PageSize", 10);
            builder.CloseComponent();

            builder.OpenComponent<GridColumns>(25);
            builder.AddAttribute(26, "ChildContent", (RenderFragment)RenderColumns);
            builder.CloseComponent();
        }

        private void RenderColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridColumn>(27);
            // Field strings must match AuditLogModel property names, because the grid binds
            // columns by name.
            builder.AddComponentParameter(28, "Field", "ChangeTypeDescription");
            builder.AddComponentParameter(29, "HeaderText", "Change Type");
            builder.AddComponentParameter(30, "TextAlign", TextAlign.Right);
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(32);
            builder.AddComponentParameter(33, "Field", "Description");
            builder.AddComponentParameter(34, "HeaderText", "Description");
            builder.AddComponentParameter(35, "TextAlign", TextAlign.Right);
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(37);
            builder.AddComponentParameter(38, "Field", "CreatedBy");
            builder.AddComponentParameter(39, "HeaderText", "Created By");
            builder.AddComponentParameter(40, "TextAlign", TextAlign.Right);
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(42);
            builder.AddComponentParameter(43, "Field", "Created");
            builder.AddComponentParameter(44, "HeaderText", "Created");
            builder.AddComponentParameter(45, "TextAlign", TextAlign.Right);
            // The template replaces the default cell rendering. It casts the row object back to
            // AuditLogModel and converts Created with ToLocalTime before formatting it with
            // ExactDateTimeFormat.
            builder.AddAttribute(46, "Template", (RenderFragment<object>)(context => cell =>
            {
                var created = (context as AuditLogModel).Created.ToLocalTime();
                cell.AddContent(47, created.ToString(FormatConstants.ExactDateTimeFormat));
            }));
            builder.CloseComponent();
        }

        private void RenderDialogButtons(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DialogButton>(51);
            builder.AddComponentParameter(52, "Content", "Close");
            // Calling Close on the dialog reference dismisses the modal; the mouse event arguments
            // are not used.
            builder.AddComponentParameter(53, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, new Action(ModalDialogReference.Close)));
            builder.CloseComponent();
        }
    }
}
