/*
 * Shows a case's audit log as a paged, sortable grid inside a modal dialog with a single Close
 * button. The component gives the case id to the injected view model at initialization. The grid
 * then gets each page of rows by calling the view model's GetPagedCaseLog through a custom data
 * adaptor. The view model fetches those rows for the stored case id. Whenever the view model
 * raises PropertyChanged, the component re-renders.
 */
using Comet.Application.IncidentManagement.CaseAuditLog;
using Comet.Common.Constants;
using Comet.DialogSystem;
using Comet.Model;
using Comet.Model.AuditLog;
using Comet.Model.Models.Paging;
using Comet.Shared.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Notifications;
using Syncfusion.Blazor.Popups;
using System;
using System.Threading.Tasks;

namespace Comet.Application.IncidentManagement.CaseAuditLog
{
    /// <summary>
    /// Builds its markup by hand in BuildRenderTree instead of from a Razor template, so the whole
    /// dialog layout lives in C# code.
    /// </summary>
    [Layout(typeof(Comet.Shared.MainLayout))]
    public class CaseAuditLogDialog : ComponentBase
    {
        [Parameter] public ModalDialogReference ModalDialogReference { get; set; }
        [Parameter] public Guid CaseId { get; set; }
        [Inject] private CaseAuditLogModalViewModel ViewModel { get; set; }

        protected override void OnInitialized()
        {
            // PropertyChanged can fire off the renderer's synchronization context, so
            // StateHasChanged is marshalled through InvokeAsync rather than called directly.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            // OnInitialized runs before the first render, so the case id is stored before the grid
            // can ask the view model for any page.
            ViewModel.Init(CaseId);
        }

        /// <summary>
        /// Every sequence number is a fixed literal tied to its call site, so the renderer's diff
        /// matches frames between renders. Keep each number unique and keep them in ascending order
        /// when adding or moving frames.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfDialog>(0);
            builder.AddComponentParameter(1, "Width", "800");
            builder.AddComponentParameter(2, "IsModal", true);
            builder.AddComponentParameter(3, "Visible", true);
            builder.AddComponentParameter(4, "AllowDragging", true);
            // The dialog body holds two parts: a DialogTemplates frame with the header and the
            // grid, and a DialogButtons frame with the footer.
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(dialogBuilder =>
            {
                dialogBuilder.OpenComponent<DialogTemplates>(6);
                dialogBuilder.AddAttribute(7, "Header", (RenderFragment)(headerBuilder =>
                {
                    headerBuilder.AddContent(8, "Case Log");
                }));
                dialogBuilder.AddAttribute(9, "Content", (RenderFragment)(contentBuilder =>
                {
                    contentBuilder.OpenComponent<SfGrid<AuditLogModel>>(10);
                    contentBuilder.AddComponentParameter(11, "AllowPaging", true);
                    contentBuilder.AddComponentParameter(12, "AllowSorting", true);
                    contentBuilder.AddComponentParameter(13, "AllowResizing", true);
                    contentBuilder.AddComponentParameter(14, "ID", "CaseAuditLogTableGrid");
                    contentBuilder.AddAttribute(15, "ChildContent", (RenderFragment)(gridBuilder =>
                    {
                        gridBuilder.OpenComponent<SfDataManager>(16);
                        // With CustomAdaptor, the data manager does not load data by itself. Its
                        // paging and sorting requests go to the nested CometApiAdaptor, whose data
                        // source is the view model method passed below. Grid rows therefore come
                        // from GetPagedCaseLog, not from the view model's CaseAuditLog property.
                        gridBuilder.AddComponentParameter(17, "Adaptor", Adaptors.CustomAdaptor);
                        gridBuilder.AddAttribute(18, "ChildContent", (RenderFragment)(adaptorBuilder =>
                        {
                            adaptorBuilder.OpenComponent<CometApiAdaptor<AuditLogModel>>(19);
                            // Passes the method group as a delegate, so each page request calls
                            // the view model's current method with the grid's paging request.
                            adaptorBuilder.AddComponentParameter(20, "GetPagedModelMethod",
                                new Func<PagedRequestModel, Task<PagedModel<AuditLogModel>>>(ViewModel.GetPagedCaseLog));
                            adaptorBuilder.CloseComponent();
                        }));
                        gridBuilder.CloseComponent();

                        gridBuilder.OpenComponent<GridPageSettings>(22);
                        // Each request asks for pages of 10 rows. For example, the third page
                        // covers rows 21 to 30 of the case's log.
                        gridBuilder.AddComponentParameter(23, "PageSize", 10);
                        gridBuilder.CloseComponent();

                        gridBuilder.OpenComponent<GridColumns>(25);
                        gridBuilder.AddAttribute(26, "ChildContent", (RenderFragment)(columnsBuilder =>
                        {
                            columnsBuilder.OpenComponent<GridColumn>(27);
                            columnsBuilder.AddComponentParameter(28, "Field", "ChangeTypeDescription");
                            columnsBuilder.AddComponentParameter(29, "HeaderText", "Change Type");
                            columnsBuilder.AddComponentParameter(30, "TextAlign", TextAlign.Right);
                            columnsBuilder.CloseComponent();

                            columnsBuilder.OpenComponent<GridColumn>(32);
                            columnsBuilder.AddComponentParameter(33, "Field", "Description");
                            columnsBuilder.AddComponentParameter(34, "HeaderText", "Description");
                            columnsBuilder.AddComponentParameter(35, "TextAlign", TextAlign.Right);
                            columnsBuilder.CloseComponent();

                            columnsBuilder.OpenComponent<GridColumn>(37);
                            columnsBuilder.AddComponentParameter(38, "Field", "CreatedBy");
                            columnsBuilder.AddComponentParameter(39, "HeaderText", "Created By");
                            columnsBuilder.AddComponentParameter(40, "TextAlign", TextAlign.Right);
                            columnsBuilder.CloseComponent();

                            columnsBuilder.OpenComponent<GridColumn>(42);
                            columnsBuilder.AddComponentParameter(43, "Field", "Created");
                            columnsBuilder.AddComponentParameter(44, "HeaderText", "Created");
                            columnsBuilder.AddComponentParameter(45, "TextAlign", TextAlign.Right);
                            // The template replaces the grid's default rendering of the Created
                            // value, so the cell shows the formatted text built below.
                            columnsBuilder.AddAttribute(46, "Template", (RenderFragment<object>)(context => templateBuilder =>
                            {
                                // The grid's row context is typed as object, so it is cast back to
                                // AuditLogModel before reading Created. ToLocalTime converts the
                                // value to the time zone of the process running the component.
                                var created = (context as AuditLogModel).Created.ToLocalTime();
                                templateBuilder.AddContent(47, created.ToString(FormatConstants.ExactDateTimeFormat));
                            }));
                            columnsBuilder.CloseComponent();
                        }));
                        gridBuilder.CloseComponent();
                    }));
                    contentBuilder.CloseComponent();
                }));
                dialogBuilder.CloseComponent();

                dialogBuilder.OpenComponent<DialogButtons>(49);
                // The footer is built by a separate method, passed as a RenderFragment delegate.
                dialogBuilder.AddAttribute(50, "ChildContent", (RenderFragment)RenderDialogButtons);
                dialogBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderDialogButtons(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DialogButton>(51);
            builder.AddComponentParameter(52, "Content", "Close");
            // Creating the callback with this as the receiver makes the component re-render after
            // Close runs. Closing goes through the reference supplied by whoever opened the
            // dialog.
            builder.AddComponentParameter(53, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ModalDialogReference.Close));
            builder.CloseComponent();
        }
    }
}
