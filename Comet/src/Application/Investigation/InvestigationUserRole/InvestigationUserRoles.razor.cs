/*
 * Admin page that lists investigation user roles in a paged, sortable, filterable grid inside a
 * card; it is reachable on two routes and carries the ManageInvestigations permission attribute.
 * All behaviour lives in the injected view model. The create button, the Excel export item, and
 * each row's Edit and Delete buttons call its methods, and the grid data comes from its
 * InvestigationUserRoles property. The component re-renders when the view model raises
 * PropertyChanged. It hands the grid instance to the view model through SetPageReferences once a
 * reference has been captured.
 */
using System;
using System.Threading.Tasks;
using Comet.Common;
using Comet.DialogSystem;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using Comet.Model.InvestigationUserRole;
using CommonResources = Comet.Resources.Common.Common;
using UserRolesResources = Comet.Resources.InvestigateModule.Admin.InvestigationUserRoles.InvestigationUserRoles;

namespace Comet.Application.Investigation.InvestigationUserRole
{
    [Route("/admin/investigationuserroles")]
    [Route("/investigate/admin/investigationuserroles")]
    [Layout(typeof(AdminLayout))]
    [HasPermission(Permissions.InvestigatePermissions.ManageInvestigations)]
    public class InvestigationUserRoles : ComponentBase, IDisposable
    {
        /// <summary>
        /// Declared as a parameter but filled by the component reference capture on the grid during
        /// rendering; before the first render it holds only what a parent passed, if anything.
        /// </summary>
        [Parameter]
        public SfGrid<InvestigationUserRoleModel> TableGrid { get; set; }

        [Parameter]
        public ModalDialogReference ModalDialogReference { get; set; }
        
        [Inject]
        private InvestigationUserRoleViewModel ViewModel { get; set; }

        /// <summary>
        /// Sequence numbers are fixed literals that run upward through all nested fragments so the
        /// diff can match each frame across renders; keep them unique when adding elements.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfCard>(0);
            builder.AddAttribute(1, "ChildContent", new RenderFragment(cardBuilder =>
            {
                cardBuilder.OpenComponent<SfGrid<InvestigationUserRoleModel>>(2);
                cardBuilder.AddAttribute(3, "DataSource", ViewModel.InvestigationUserRoles);
                cardBuilder.AddAttribute(4, "AllowPaging", true);
                cardBuilder.AddAttribute(5, "AllowSorting", true);
                cardBuilder.AddAttribute(6, "AllowFiltering", true);
                cardBuilder.AddAttribute(7, "AllowExcelExport", true);
                cardBuilder.AddAttribute(8, "Width", "100%");
                cardBuilder.AddAttribute(9, "ID", "InvestigationUserRolesGrid");
                cardBuilder.AddAttribute(10, "ChildContent", new RenderFragment(gridBuilder =>
                {
                    gridBuilder.OpenComponent<GridTemplates>(11);
                    // The grid's toolbar area is filled by this template, which supplies the
                    // create button and the export item defined below.
                    gridBuilder.AddAttribute(12, "ToolbarTemplate", new RenderFragment<object>(toolbarContext => toolbarBuilder =>
                    {
                        toolbarBuilder.OpenElement(13, "div");
                        toolbarBuilder.AddAttribute(14, "class", "comet-table-toolbar");
                        toolbarBuilder.OpenComponent<SfToolbar>(15);
                        toolbarBuilder.AddAttribute(16, "ChildContent", new RenderFragment(toolbarContentBuilder =>
                        {
                            toolbarContentBuilder.OpenComponent<ToolbarEvents>(17);
                            // Clicks on items inside this SfToolbar are routed to the view model's
                            // ToolbarClickHandler.
                            toolbarContentBuilder.AddAttribute(18, "Clicked",
                                EventCallback.Factory.Create<Syncfusion.Blazor.Navigations.ClickEventArgs>(this, ViewModel.ToolbarClickHandler));
                            toolbarContentBuilder.CloseComponent();

                            toolbarContentBuilder.OpenComponent<ToolbarItems>(19);
                            toolbarContentBuilder.AddAttribute(20, "ChildContent", new RenderFragment(itemsBuilder =>
                            {
                                itemsBuilder.OpenComponent<SfButton>(21);
                                itemsBuilder.AddAttribute(22, "CssClass", "pull-left mr-auto ml-2 create-btn");
                                // Opening the create dialog is left to the view model; the page
                                // only wires up the click.
                                itemsBuilder.AddAttribute(23, "OnClick",
                                    EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ShowAddInvestigationUserRoleModal));
                                itemsBuilder.AddAttribute(24, "IsPrimary", true);
                                itemsBuilder.AddAttribute(25, "ChildContent", new RenderFragment(buttonBuilder =>
                                {
                                    buttonBuilder.AddContent(26, UserRolesResources.CreateInvestigationRole);
                                }));
                                itemsBuilder.CloseComponent();

                                itemsBuilder.OpenComponent<ToolbarItem>(27);
                                itemsBuilder.AddAttribute(28, "SuffixIcon", "e-icons e-open-link");
                                itemsBuilder.AddAttribute(29, "Text", CommonResources.Export);
                                itemsBuilder.AddAttribute(30, "CssClass", "btn-primary");
                                // This Id identifies the export item in the ClickEventArgs passed
                                // to ToolbarClickHandler.
                                itemsBuilder.AddAttribute(31, "Id", "ExcelExport");
                                itemsBuilder.CloseComponent();
                            }));
                            toolbarContentBuilder.CloseComponent();
                        }));
                        toolbarBuilder.CloseComponent();
                        toolbarBuilder.CloseElement();
                    }));
                    gridBuilder.CloseComponent();

                    gridBuilder.OpenComponent<GridEvents<InvestigationUserRoleModel>>(32);
                    // The grid's own toolbar click event is wired to the same handler as the
                    // SfToolbar's Clicked event above, so both routes end in ToolbarClickHandler.
                    gridBuilder.AddAttribute(33, "OnToolbarClick",
                        EventCallback.Factory.Create<Syncfusion.Blazor.Navigations.ClickEventArgs>(this, ViewModel.ToolbarClickHandler));
                    gridBuilder.CloseComponent();

                    gridBuilder.OpenComponent<GridPageSettings>(34);
                    // Ten rows per page: 25 roles give pages of 10, 10 and 5.
                    gridBuilder.AddAttribute(35, "PageSize", 10);
                    gridBuilder.CloseComponent();

                    gridBuilder.OpenComponent<GridColumns>(36);
                    gridBuilder.AddAttribute(37, "ChildContent", new RenderFragment(columnsBuilder =>
                    {
                        columnsBuilder.OpenComponent<GridColumn>(38);
                        // RoleName is read by property name from each row, and sorting and
                        // filtering on this column use the same field.
                        columnsBuilder.AddAttribute(39, "Field", "RoleName");
                        columnsBuilder.AddAttribute(40, "HeaderText", UserRolesResources.RoleName);
                        columnsBuilder.AddAttribute(41, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
                        columnsBuilder.AddAttribute(42, "Width", "40%");
                        columnsBuilder.CloseComponent();

                        columnsBuilder.OpenComponent<GridColumn>(43);
                        columnsBuilder.AddAttribute(44, "Field", "IsLeader");
                        columnsBuilder.AddAttribute(45, "HeaderText", UserRolesResources.Lead);
                        columnsBuilder.AddAttribute(46, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
                        columnsBuilder.AddAttribute(47, "Width", "40%");
                        // The template replaces the cell's default text: it casts the row context
                        // to InvestigationUserRoleModel and prints the localized Yes or No from
                        // IsLead.
                        columnsBuilder.AddAttribute(48, "Template", new RenderFragment<object>(leadContext => leadBuilder =>
                        {
                            var role = leadContext as InvestigationUserRoleModel;
                            leadBuilder.OpenElement(49, "span");
                            leadBuilder.AddContent(50, role.IsLead ? CommonResources.Yes : CommonResources.No);
                            leadBuilder.CloseElement();
                        }));
                        columnsBuilder.CloseComponent();

                        columnsBuilder.OpenComponent<GridColumn>(51);
                        columnsBuilder.AddAttribute(52, "HeaderText", UserRolesResources.Actions);
                        columnsBuilder.AddAttribute(53, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
                        // A fixed pixel width leaves room for both action buttons, while the other
                        // two columns share percentages.
                        columnsBuilder.AddAttribute(54, "Width", "180");
                        columnsBuilder.AddAttribute(55, "Template", new RenderFragment<object>(actionsContext => actionsBuilder =>
                        {
                            // The template runs once per row, so the lambdas below capture that
                            // row's role and pass its own InvestigationUserRoleId.
                            var investigationUserRole = actionsContext as InvestigationUserRoleModel;
                            actionsBuilder.OpenElement(56, "div");
                            actionsBuilder.AddAttribute(57, "class", "d-flex align-items-center justify-content-start investigation-roles-table-actions");

                            actionsBuilder.OpenComponent<SfButton>(58);
                            actionsBuilder.AddAttribute(59, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                                () => ViewModel.ShowEditInvestigationUserRoleModal(investigationUserRole.InvestigationUserRoleId)));
                            actionsBuilder.AddAttribute(60, "CssClass", "e-link task-action-btn");
                            actionsBuilder.AddAttribute(61, "IconCss", "far fa-pencil");
                            actionsBuilder.AddAttribute(62, "ChildContent", new RenderFragment(editBuilder =>
                            {
                                editBuilder.AddContent(63, CommonResources.Edit);
                            }));
                            actionsBuilder.CloseComponent();

                            actionsBuilder.OpenComponent<SfButton>(64);
                            // The Delete button passes the same row id to the view model's delete
                            // dialog method.
                            actionsBuilder.AddAttribute(65, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                                () => ViewModel.ShowDeleteInvestigationUserRoleModal(investigationUserRole.InvestigationUserRoleId)));
                            actionsBuilder.AddAttribute(66, "CssClass", "e-link task-action-btn ml-1");
                            actionsBuilder.AddAttribute(67, "IconCss", "far fa-trash");
                            actionsBuilder.AddAttribute(68, "ChildContent", new RenderFragment(deleteBuilder =>
                            {
                                deleteBuilder.AddContent(69, CommonResources.Delete);
                            }));
                            actionsBuilder.CloseComponent();

                            actionsBuilder.CloseElement();
                        }));
                        columnsBuilder.CloseComponent();
                    }));
                    gridBuilder.CloseComponent();
                }));
                // Stores the SfGrid instance in TableGrid after rendering; the capture sits inside
                // the grid's component frame, so it refers to the grid and not to the card.
                cardBuilder.AddComponentReferenceCapture(70, grid => TableGrid = (SfGrid<InvestigationUserRoleModel>)grid);
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            // Re-renders on any view model property change; InvokeAsync runs StateHasChanged on
            // the renderer's dispatcher when the change is raised outside a component event.
            ViewModel.PropertyChanged += async (sender, e) =>
            {
                await InvokeAsync(StateHasChanged);
            };

            // The roles are loaded in the view model, and the grid shows whatever
            // InvestigationUserRoles holds at each render.
            await ViewModel.InitAsync();
        }

        protected override void OnParametersSet()
        {
            // This runs before the first render, when the reference capture has not yet run, so on
            // first load it passes the parameter value rather than the rendered grid;
            // OnAfterRender repeats the call.
            ViewModel.SetPageReferences(TableGrid);
        }

        protected override void OnAfterRender(bool firstRender)
        {
            // Component references are only assigned after a render completes, so the first render
            // is the earliest point where TableGrid holds the grid built above; later renders do
            // not resend it.
            if (firstRender)
            {
                ViewModel.SetPageReferences(TableGrid);
            }
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            ViewModel.Dispose();
        }
    }
}
