/*
 * Shows the users on one investigation in a modal dialog. On initialization it hooks the view
 * model's PropertyChanged to a re-render, then asks the view model to load users and roles for
 * InvestigationId. Until the view model reports ModalIsLoaded the render tree stays empty. After
 * that it renders a draggable modal SfDialog holding a paged, sortable grid of name, role and
 * group columns, plus a Close button. Closing goes through the ModalDialogReference supplied by
 * the caller, and disposing the component disposes the view model.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Comet.DialogSystem;
using Comet.Model.InvestigationUser;
using Comet.Shared;
using System.Threading.Tasks;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Popups;
using CommonResources = Comet.Resources.Common.Common;
using InvestigationResources = Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation;


namespace Comet.Application.Investigation.InvestigationTeam
{
    [Layout(typeof(MainLayout))]
    public class InvestigationTeamModal : ComponentBase, IDisposable
    {
        /// <summary>
        /// Supplied by whoever opened the dialog; the Close button calls its Close method, so it
        /// must be set before that button can be clicked.
        /// </summary>
        [Parameter]
        public ModalDialogReference ModalDialogReference { get; set; }

        /// <summary>
        /// Passed to the view model's InitAsync once during initialization; a later change to this
        /// parameter does not trigger a reload here.
        /// </summary>
        [Parameter]
        public Guid InvestigationId { get; set; }

        [Inject]
        private InvestigationTeamModalViewModel ViewModel { get; set; }

        /// <summary>
        /// The tree is built by hand, so each sequence number is a fixed literal that Blazor's diff
        /// uses to match frames between renders; numbers keep increasing through the nested
        /// fragments and must stay unique within one builder.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Renders nothing until the first non-null user list has arrived, so the dialog never
            // appears over an empty grid while loading.
            if (ViewModel.ModalIsLoaded)
            {
                builder.OpenComponent<SfDialog>(0);
                builder.AddAttribute(1, "Width", "1000");
                builder.AddAttribute(2, "IsModal", true);
                builder.AddAttribute(3, "Visible", true);
                builder.AddAttribute(4, "AllowPrerender", false);
                builder.AddAttribute(5, "AllowDragging", true);
                builder.AddAttribute(6, "ChildContent", new RenderFragment(dialogBuilder =>
                {
                    dialogBuilder.OpenComponent<DialogTemplates>(7);
                    dialogBuilder.AddAttribute(8, "Header", new RenderFragment(headerBuilder =>
                    {
                        headerBuilder.AddContent(9, InvestigationResources.InvestigationTeam);
                    }));
                    dialogBuilder.AddAttribute(10, "Content", new RenderFragment(contentBuilder =>
                    {
                        contentBuilder.OpenElement(11, "div");
                        contentBuilder.AddAttribute(12, "class", "row");
                        contentBuilder.OpenElement(13, "div");
                        contentBuilder.AddAttribute(14, "class", "col-md-12");

                        contentBuilder.OpenComponent<SfGrid<InvestigationUserModel>>(15);
                        // Bound to the last sequence the view model received; a new list replaces
                        // the grid data on the next render triggered by PropertyChanged.
                        contentBuilder.AddAttribute(16, "DataSource", ViewModel.InvestigationUsers);
                        contentBuilder.AddAttribute(17, "AllowPaging", true);
                        contentBuilder.AddAttribute(18, "AllowSorting", true);
                        contentBuilder.AddAttribute(19, "ChildContent", new RenderFragment(gridBuilder =>
                        {
                            gridBuilder.OpenComponent<GridPageSettings>(20);
                            // With 10 rows per page, 23 team members show as three pages of 10, 10
                            // and 3.
                            gridBuilder.AddAttribute(21, "PageSize", 10);
                            gridBuilder.CloseComponent();

                            gridBuilder.OpenComponent<GridColumns>(22);
                            gridBuilder.AddAttribute(23, "ChildContent", new RenderFragment(columnsBuilder =>
                            {
                                columnsBuilder.OpenComponent<GridColumn>(24);
                                // Field names must match properties on InvestigationUserModel,
                                // because the grid reads each cell value by property name.
                                columnsBuilder.AddAttribute(25, "Field", "Name");
                                columnsBuilder.AddAttribute(26, "HeaderText", InvestigationResources.UserName);
                                columnsBuilder.AddAttribute(27, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
                                columnsBuilder.CloseComponent();

                                columnsBuilder.OpenComponent<GridColumn>(28);
                                columnsBuilder.AddAttribute(29, "Field", "RoleString");
                                columnsBuilder.AddAttribute(30, "HeaderText", InvestigationResources.Role);
                                columnsBuilder.AddAttribute(31, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
                                columnsBuilder.CloseComponent();

                                columnsBuilder.OpenComponent<GridColumn>(32);
                                columnsBuilder.AddAttribute(33, "Field", "GroupName");
                                columnsBuilder.AddAttribute(34, "HeaderText", InvestigationResources.Group);
                                columnsBuilder.AddAttribute(35, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
                                columnsBuilder.CloseComponent();
                            }));
                            gridBuilder.CloseComponent();
                        }));
                        contentBuilder.CloseComponent();

                        contentBuilder.CloseElement();
                        contentBuilder.CloseElement();
                    }));
                    dialogBuilder.CloseComponent();

                    dialogBuilder.OpenComponent<DialogButtons>(36);
                    // The buttons are built in a separate method with its own builder, so its
                    // sequence numbers start again at 0 without clashing with the numbers used
                    // here.
                    dialogBuilder.AddAttribute(37, "ChildContent", new RenderFragment(BuildDialogButtons));
                    dialogBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            // Any view model property change, including ModalIsLoaded becoming true, re-renders
            // the component; InvokeAsync runs StateHasChanged on the renderer's dispatcher because
            // the change is raised from the subscription callback rather than from a component
            // event.
            ViewModel.PropertyChanged += async (sender, e) =>
            {
                await InvokeAsync(StateHasChanged);
            };

            // The handler is attached before loading starts, so the changes made during loading
            // are not missed.
            await this.ViewModel.InitAsync(this.InvestigationId);
        }

        public void Dispose()
        {
            // Disposing the view model ends its user subscription, so later pushes no longer reach
            // this component.
            this.ViewModel?.Dispose();
        }

        private void BuildDialogButtons(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DialogButton>(0);
            builder.AddAttribute(1, "Content", CommonResources.Close);
            // Clicking Close invokes ModalDialogReference.Close through an EventCallback bound to
            // this component.
            builder.AddAttribute(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ModalDialogReference.Close));
            builder.CloseComponent();
        }
    }
}
