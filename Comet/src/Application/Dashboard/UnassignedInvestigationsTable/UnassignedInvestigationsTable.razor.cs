/*
 * Renders the unassigned-investigations dashboard grid by building its Syncfusion component tree
 * by hand in BuildRenderTree. Rows are never held here: a custom-adaptor data manager hands the
 * injected view model's paging and field-lookup methods to CometApiAdaptor, which serves paging,
 * sorting, filtering and search. Toolbar items, the search box and per-row action buttons all call
 * back into this component. Those callbacks use the grid reference captured during rendering to
 * search, export, open the column chooser or refresh, and the view model does the actual work. The
 * view model's PropertyChanged events trigger a re-render, which re-reads its IsReadOnly and
 * IsSystemAdmin flags.
 */
using Comet.Application.Dashboard.UnassignedInvestigationsTable;
using Comet.Common.Constants;
using Comet.Model.Category;
using Comet.Model.Investigation;
using Comet.Model.Models.Paging;
using Comet.Resources.Common;
using Comet.Resources.InvestigateModule.Dashboard;
using Comet.Services;
using Comet.Shared;
using Comet.Shared.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Popups;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Comet.Application.Dashboard.UnassignedInvestigationsTable
{
    using Common = Comet.Resources.Common.Common;
    using Dashboard = Comet.Resources.InvestigateModule.Dashboard.Dashboard;
    /// <summary>
    /// The layout is applied only when the router renders this component as a page; rendered inside
    /// another component it has no effect.
    /// </summary>
    [Layout(typeof(MainLayout))]
    public class UnassignedInvestigationsTable : ComponentBase
    {
        /// <summary>
        /// Grid instance, assigned by the reference capture at the end of BuildRenderTree, so it is
        /// null until the first render completes; search, export, column chooser and row actions
        /// all depend on it.
        /// </summary>
        public SfGrid<InvestigationTableRowModel> table { get; set; }

        /// <summary>
        /// Supplies the grid data delegates, permission flags, case links and the assign, delete
        /// and export operations, and raises PropertyChanged to request re-renders.
        /// </summary>
        [Inject]
        private IUnassignedInvestigationsTableViewModel ViewModel { get; set; }

        /// <summary>
        /// Sequence numbers are fixed literals so the diffing stays stable across renders. Each
        /// Open call needs its matching Close call, and attributes must come right after their
        /// Open, before any child frames.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<InvestigationTableRowModel>>(0);
            builder.AddComponentParameter(1, "AllowPaging", true);
            builder.AddComponentParameter(2, "AllowSorting", true);
            builder.AddComponentParameter(3, "AllowFiltering", true);
            builder.AddComponentParameter(4, "AllowExcelExport", true);
            builder.AddComponentParameter(5, "AllowTextWrap", true);
            builder.AddComponentParameter(6, "ShowColumnChooser", true);
            builder.AddComponentParameter(7, "ClipMode", Syncfusion.Blazor.Grids.ClipMode.Ellipsis);
            builder.AddComponentParameter(8, "Width", "100%");
            builder.AddComponentParameter(9, "ID", "UnassignedInvestigationTableGrid");
            // The grid locale is fixed here rather than taken from the current culture.
            builder.AddComponentParameter(10, "Locale", "ru-RU");
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<GridTemplates>(12);
                // The toolbar context object is not used; the template renders the same toolbar
                // for every grid.
                grid.AddAttribute(13, "ToolbarTemplate", (RenderFragment<object>)(toolbarContext => toolbarBuilder =>
                {
                    toolbarBuilder.OpenElement(14, "div");
                    toolbarBuilder.AddAttribute(15, "class", "comet-table-toolbar");
                    toolbarBuilder.OpenComponent<SfToolbar>(17);
                    toolbarBuilder.AddAttribute(18, "ChildContent", (RenderFragment)(toolbar =>
                    {
                        toolbar.OpenComponent<ToolbarEvents>(19);
                        // Item clicks are wired through each ToolbarItem's OnClick below, so the
                        // toolbar-level Clicked callback is left empty.
                        toolbar.AddComponentParameter(20, "Clicked", EventCallback<ClickEventArgs>.Empty);
                        toolbar.CloseComponent();

                        toolbar.OpenComponent<ToolbarItems>(22);
                        toolbar.AddAttribute(23, "ChildContent", (RenderFragment)(items =>
                        {
                            items.OpenComponent<ToolbarItem>(24);
                            items.AddComponentParameter(25, "SuffixIcon", "e-icons e-open-link");
                            items.AddComponentParameter(26, "Text", Common.Export);
                            items.AddComponentParameter(27, "CssClass", "btn-primary");
                            // Both buttons share OnToolbarClickAsync, which branches on the item
                            // Id, so the Id strings here must match the ones compared there.
                            items.AddComponentParameter(28, "OnClick", EventCallback.Factory.Create<ClickEventArgs>(this, OnToolbarClickAsync));
                            items.AddComponentParameter(29, "Id", "ExcelExport");
                            items.CloseComponent();

                            items.OpenComponent<ToolbarItem>(31);
                            items.AddComponentParameter(32, "SuffixIcon", "e-columnchooser-btn");
                            items.AddComponentParameter(33, "Text", Dashboard.Columns);
                            items.AddComponentParameter(34, "CssClass", "e-cc e-ccdiv e-cc-toolbar btn-primary e-primary mx-2");
                            items.AddComponentParameter(35, "OnClick", EventCallback.Factory.Create<ClickEventArgs>(this, OnToolbarClickAsync));
                            items.AddComponentParameter(36, "Id", "Columns");
                            items.CloseComponent();

                            items.OpenComponent<ToolbarItem>(38);
                            items.AddComponentParameter(39, "Type", Syncfusion.Blazor.Navigations.ItemType.Input);
                            items.AddComponentParameter(40, "CssClass", "search");
                            items.AddAttribute(41, "Template", (RenderFragment)(search =>
                            {
                                search.OpenComponent<SfTextBox>(42);
                                // Search text is not filtered locally: SearchValueChange passes it
                                // to the grid, which asks the data manager for matching rows.
                                search.AddComponentParameter(43, "ValueChange", EventCallback.Factory.Create<ChangedEventArgs>(this, SearchValueChange));
                                search.AddComponentParameter(44, "Placeholder", Common.Search);
                                search.CloseComponent();
                            }));
                            items.CloseComponent();
                        }));
                        toolbar.CloseComponent();
                    }));
                    toolbarBuilder.CloseComponent();
                    toolbarBuilder.CloseElement();
                }));
                grid.CloseComponent();

                // With CustomAdaptor, the grid's data requests are handled by the nested
                // CometApiAdaptor rather than by in-memory data.
                grid.OpenComponent<Syncfusion.Blazor.Data.SfDataManager>(46);
                grid.AddComponentParameter(47, "Adaptor", Adaptors.CustomAdaptor);
                grid.AddAttribute(48, "ChildContent", (RenderFragment)(dataManager =>
                {
                    dataManager.OpenComponent<CometApiAdaptor<InvestigationTableRowModel>>(49);
                    // Both delegates are bound to the ViewModel instance current at render time;
                    // the adaptor calls them for paged rows and for field values.
                    dataManager.AddComponentParameter(50, "GetPagedModelMethod",
                        new Func<PagedRequestModel, Task<PagedModel<InvestigationTableRowModel>>>(ViewModel.GetPagedUnassignedInvestigations));
                    dataManager.AddComponentParameter(51, "GetFieldsMethod",
                        new Func<FieldRequestModel, Task<List<InvestigationTableRowModel>>>(ViewModel.GetFields));
                    dataManager.CloseComponent();
                }));
                grid.CloseComponent();

                grid.OpenComponent<GridEvents<InvestigationTableRowModel>>(53);
                grid.AddComponentParameter(54, "OnToolbarClick", EventCallback.Factory.Create<ClickEventArgs>(this, OnToolbarClickAsync));
                grid.CloseComponent();

                grid.OpenComponent<GridFilterSettings>(56);
                grid.AddComponentParameter(57, "Type", Syncfusion.Blazor.Grids.FilterType.Menu);
                grid.CloseComponent();

                grid.OpenComponent<GridTextWrapSettings>(59);
                grid.AddComponentParameter(60, "WrapMode", Syncfusion.Blazor.Grids.WrapMode.Both);
                grid.CloseComponent();

                grid.OpenComponent<GridPageSettings>(62);
                // Passing true enables the page-size dropdown with its default choices, and
                // PageSize sets the starting size of 10 rows.
                grid.AddComponentParameter(63, "PageSizes", (object)true);
                grid.AddComponentParameter(64, "PageSize", 10);
                grid.CloseComponent();

                grid.OpenComponent<GridSortSettings>(66);
                grid.AddAttribute(67, "ChildContent", (RenderFragment)(sortSettings =>
                {
                    sortSettings.OpenComponent<GridSortColumns>(68);
                    sortSettings.AddAttribute(69, "ChildContent", (RenderFragment)(sortColumns =>
                    {
                        sortColumns.OpenComponent<GridSortColumn>(70);
                        // The initial sort is newest investigation first. The field is matched by
                        // its string name, so it must stay equal to the row model's property name.
                        sortColumns.AddComponentParameter(71, "Field", "InvestigationDate");
                        sortColumns.AddComponentParameter(72, "Direction", Syncfusion.Blazor.Grids.SortDirection.Descending);
                        sortColumns.CloseComponent();
                    }));
                    sortSettings.CloseComponent();
                }));
                grid.CloseComponent();

                grid.OpenComponent<GridColumns>(74);
                grid.AddAttribute(75, "ChildContent", (RenderFragment)(columns =>
                {
                    columns.OpenComponent<GridColumn>(76);
                    columns.AddComponentParameter(77, "Field", "CaseNumber");
                    columns.AddComponentParameter(78, "HeaderText", Dashboard.CaseNo);
                    columns.AddComponentParameter(79, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
                    columns.AddComponentParameter(80, "Width", "100");
                    columns.AddAttribute(81, "Template", (RenderFragment<object>)(context => cell =>
                    {
                        // The template context is the row object, cast back to the row model.
                        var investigation = context as InvestigationTableRowModel;
                        // Rows that came from a case get a link to step 1 of that case. Such rows
                        // must carry a CaseId, because .Value throws InvalidOperationException
                        // when it is null.
                        if (investigation.FromCase)
                        {
                            cell.OpenComponent<NavLink>(82);
                            cell.AddComponentParameter(83, "class", "primary-link");
                            cell.AddComponentParameter(84, "href", ViewModel.GetCaseStep1Url(investigation.CaseId.Value));
                            cell.AddAttribute(85, "ChildContent", (RenderFragment)(link =>
                            {
                                link.AddContent(86, investigation.CaseNumber);
                            }));
                            cell.CloseComponent();
                            // Returning here stops the plain-text fallback below from also being
                            // written after the link.
                            return;
                        }

                        cell.AddContent(87, investigation.CaseNumber);
                    }));
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(89);
                    columns.AddComponentParameter(90, "Field", "Name");
                    columns.AddComponentParameter(91, "HeaderText", Common.Name);
                    columns.AddComponentParameter(92, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
                    columns.AddComponentParameter(93, "Width", "125");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(95);
                    columns.AddComponentParameter(96, "Field", "InvestigationDate");
                    columns.AddComponentParameter(97, "HeaderText", Dashboard.Date);
                    columns.AddComponentParameter(98, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
                    columns.AddComponentParameter(99, "Width", "80");
                    columns.AddComponentParameter(100, "Format", FormatConstants.DateFormat);
                    // Replaces the default date filter with a date picker that edits the filter
                    // predicate's Value directly.
                    columns.AddAttribute(101, "FilterTemplate", (RenderFragment<object>)(context => filter =>
                    {
                        // AllowEdit false means a date can only be picked from the calendar, not
                        // typed.
                        filter.OpenComponent<Syncfusion.Blazor.Calendars.SfDatePicker<DateTime?>>(102);
                        filter.AddComponentParameter(103, "AllowEdit", false);
                        filter.AddComponentParameter(104, "Format", FormatConstants.DateFormat);
                        filter.AddComponentParameter(105, "Placeholder", Dashboard.Date);
                        filter.AddComponentParameter(106, "Value", (context as PredicateModel<DateTime?>).Value);
                        // ValueChanged and ValueExpression complete the same two-way binding that
                        // @bind-Value would produce. Without them, a picked date would not reach
                        // the predicate the grid filters on.
                        filter.AddComponentParameter(107, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this,
                            new Action<DateTime?>(value => (context as PredicateModel<DateTime?>).Value = value)));
                        filter.AddComponentParameter(108, "ValueExpression",
                            (Expression<Func<DateTime?>>)(() => (context as PredicateModel<DateTime?>).Value));
                        filter.CloseComponent();
                    }));
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(110);
                    columns.AddComponentParameter(111, "Field", "LocationName");
                    columns.AddComponentParameter(112, "HeaderText", Dashboard.Location);
                    columns.AddComponentParameter(113, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
                    columns.AddComponentParameter(114, "Width", "100");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(116);
                    columns.AddComponentParameter(117, "Field", "Category");
                    // Categories are filtered with a checkbox list of values instead of the menu
                    // filter used by the other columns.
                    columns.AddComponentParameter(118, "FilterSettings", new FilterSettings { Type = Syncfusion.Blazor.Grids.FilterType.CheckBox });
                    columns.AddComponentParameter(119, "HeaderText", Dashboard.Categories);
                    columns.AddComponentParameter(120, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Justify);
                    columns.AddComponentParameter(121, "Width", "112px");
                    columns.AddAttribute(122, "Template", (RenderFragment<object>)(context => cell =>
                    {
                        var investigation = context as InvestigationTableRowModel;
                        cell.OpenComponent<SfTooltip>(123);
                        // The lambda captures this row's investigation, so the open handler can
                        // cancel the tooltip for rows with fewer than two categories.
                        cell.AddComponentParameter(124, "OnOpen", EventCallback.Factory.Create<TooltipEventArgs>(this,
                            new Action<TooltipEventArgs>(e => OnCategoryBadgeToolTipOpen(e, investigation))));
                        cell.AddAttribute(125, "ContentTemplate", (RenderFragment)(tooltip =>
                        {
                            // Lists every category name as its own badge. The tooltip only opens
                            // for rows with two or more categories, so this list complements the
                            // count shown in the cell.
                            foreach (CategoryModel category in investigation.Categories)
                            {
                                tooltip.OpenElement(126, "span");
                                tooltip.AddAttribute(127, "class", "badge m-1 category-badge");
                                tooltip.AddContent(129, category.Name);
                                tooltip.CloseElement();
                            }
                        }));
                        cell.AddAttribute(130, "ChildContent", (RenderFragment)(badge =>
                        {
                            badge.OpenElement(131, "span");
                            badge.AddAttribute(132, "class", "badge category-badge");
                            // The cell badge shows the name when there is exactly one category and
                            // otherwise the count; for example, three categories show "3" and zero
                            // show "0". When Categories is null the comparison is false and the
                            // content is null, so the badge is empty. The object cast gives the
                            // string and int? branches a common type.
                            badge.AddContent(134, investigation.Categories?.Count == 1
                                ? investigation.Categories.First().Name
                                : (object)investigation.Categories?.Count);
                            badge.CloseElement();
                        }));
                        cell.CloseComponent();
                    }));
                    columns.CloseComponent();

                    // The actions column is left out entirely for read-only users. The flag is
                    // read on each render, so a PropertyChanged from the view model can add or
                    // remove it.
                    if (!ViewModel.IsReadOnly)
                    {
                        columns.OpenComponent<GridColumn>(135);
                        columns.AddComponentParameter(136, "HeaderText", Dashboard.Actions);
                        columns.AddComponentParameter(137, "Width", "100");
                        columns.AddComponentParameter(138, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Justify);
                        columns.AddAttribute(139, "Template", (RenderFragment<object>)(context => cell =>
                        {
                            var investigation = context as InvestigationTableRowModel;
                            cell.OpenElement(140, "div");

                            cell.OpenComponent<SfButton>(142);
                            // After assigning, the grid is refreshed so the current page is
                            // fetched again through the data manager and shows the change.
                            cell.AddComponentParameter(143, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(async () =>
                            {
                                await ViewModel.AssignUser(investigation);
                                await table.Refresh();
                            })));
                            cell.AddComponentParameter(144, "CssClass", "e-link action-btn primary-link");
                            cell.AddComponentParameter(145, "IconCss", "far fa-check-square");
                            cell.AddComponentParameter(146, "title", Dashboard.AssignUser);
                            cell.CloseComponent();

                            // The delete button is rendered only for system administrators, inside
                            // the same actions cell as the assign button.
                            if (ViewModel.IsSystemAdmin)
                            {
                                cell.OpenComponent<SfButton>(147);
                                cell.AddComponentParameter(148, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(async () =>
                                {
                                    // The row is deleted by its InvestigationId, then the grid
                                    // re-queries its data so the list reflects the deletion.
                                    await ViewModel.DeleteInvestigation(investigation.InvestigationId);
                                    await table.Refresh();
                                })));
                                cell.AddComponentParameter(149, "CssClass", "e-link action-btn primary-link");
                                cell.AddComponentParameter(150, "IconCss", "far fa-trash");
                                cell.AddComponentParameter(151, "title", Dashboard.DeleteInvestigation);
                                cell.CloseComponent();
                            }

                            cell.CloseElement();
                        }));
                        columns.CloseComponent();
                    }
                }));
                grid.CloseComponent();
            }));
            // Must follow all of the grid's attributes, including ChildContent. This is the only
            // place table is set.
            builder.AddComponentReferenceCapture(152, value => table = (SfGrid<InvestigationTableRowModel>)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// PropertyChanged may be raised off the renderer's synchronization context, so the handler
        /// uses InvokeAsync to schedule StateHasChanged there instead of calling it directly.
        /// </summary>
        protected override void OnInitialized()
        {
            ViewModel.PropertyChanged += (sender, e) =>
            {
                InvokeAsync(StateHasChanged);
            };
        }

        /// <summary>
        /// Hands the typed text to the grid's search, which the custom adaptor then applies on the
        /// server side.
        /// </summary>
        public async Task SearchValueChange(ChangedEventArgs args)
        {
            await table.SearchAsync(args.Value);
        }

        /// <summary>
        /// Handles both toolbar buttons by their Id, and the grid's OnToolbarClick event also
        /// routes here. Ids other than the two checked are ignored.
        /// </summary>
        private async Task OnToolbarClickAsync(ClickEventArgs args)
        {
            if (args.Item.Id == "ExcelExport")
            {
                // Export wraps the live grid in an export service and passes its current columns,
                // so the view model can export what the grid is showing.
                await ViewModel.ExportToExcelAsync(new SfGridExcelExportService<InvestigationTableRowModel>(table), table.Columns);
            }

            if (args.Item.Id == "Columns")
            {
                await this.table.OpenColumnChooserAsync();
            }
        }

        /// <summary>
        /// Cancels the tooltip when there are no categories or only one. A single category's name
        /// is already shown in the badge, and a null list would have nothing to show.
        /// </summary>
        private void OnCategoryBadgeToolTipOpen(TooltipEventArgs args, InvestigationTableRowModel investigation)
        {
            if (investigation.Categories == null ||
                investigation.Categories.Count < 2)
            {
                args.Cancel = true;
            }
        }
    }
}
