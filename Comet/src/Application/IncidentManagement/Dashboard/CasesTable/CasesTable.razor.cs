/*
 * Renders a paged, sortable and filterable grid of cases through a hand-written render tree
 * instead of Razor markup. Rows are fetched by a custom data adaptor that calls the view model's
 * paged-case and field methods. A custom toolbar offers case creation to users with write
 * permission, plus Excel export, a column chooser, clearing of filters and a grid-wide search. The
 * view model drives the component through two events: PropertyChanged causes a re-render, and
 * FilterChanged pushes a value that is mapped onto one of three grid columns. The grid reference
 * captured during rendering is what every toolbar, row and filter action acts on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Comet.Common.Constants;
using Comet.Model.Models.Case;
using Comet.Model.Models.Paging;
using Comet.Shared;
using Comet.Shared.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Calendars;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Navigations;
using FilterType = Syncfusion.Blazor.Grids.FilterType;

namespace Comet.Application.IncidentManagement.Dashboard.CasesTable
{
    [Layout(typeof(MainLayout))]
    public class CasesTable : ComponentBase, IDisposable
    {
        /// <summary>
        /// Holds permissions, loading flags and data calls for this component; it is initialised in
        /// OnInitialized and disposed in Dispose.
        /// </summary>
        [Inject] private CasesTableViewModel ViewModel { get; set; }
        /// <summary>
        /// Set by the reference capture at the end of BuildRenderTree, so it stays null until the
        /// grid has rendered once; refresh, search, filter, export and column-chooser calls all go
        /// through it.
        /// </summary>
        private SfGrid<CaseModel> table;
        /// <summary>
        /// Last value applied by one of the three FilterBy methods; CaseFilterHandler reads it to
        /// decide whether a null incoming filter has anything to clear.
        /// </summary>
        private string filter;

        /// <summary>
        /// Read once in OnInitialized and passed to ViewModel.Init together with DeletedTable.
        /// </summary>
        [Parameter]
        public bool ArchivedTable { get; set; }

        [Parameter]
        public bool DeletedTable { get; set; }

        /// <summary>
        /// Sequence numbers are fixed literals so the renderer can match frames between renders;
        /// new frames need their own unique literal, and gaps in the numbering are harmless.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<CaseModel>>(0);
            // Paging, sorting, filtering, export, column chooser and text wrap are switched on
            // here; long cell text is cut with an ellipsis, and persistence is off, so the grid
            // keeps no saved state between visits.
            builder.AddComponentParameter(1, "AllowPaging", true);
            builder.AddComponentParameter(2, "AllowSorting", true);
            builder.AddComponentParameter(3, "AllowFiltering", true);
            builder.AddComponentParameter(4, "AllowExcelExport", true);
            builder.AddComponentParameter(5, "ShowColumnChooser", true);
            builder.AddComponentParameter(6, "AllowTextWrap", true);
            builder.AddComponentParameter(7, "Width", "100%");
            builder.AddComponentParameter(8, "ID", "CaseTableGrid");
            builder.AddComponentParameter(9, "ClipMode", ClipMode.Ellipsis);
            builder.AddComponentParameter(10, "EnablePersistence", false);
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(gridContent =>
            {
                // The toolbar template replaces the grid's built-in toolbar with an SfToolbar, so
                // toolbar clicks reach this component only through the ToolbarEvents registered
                // below.
                gridContent.OpenComponent<GridTemplates>(12);
                gridContent.AddAttribute(13, "ToolbarTemplate", (RenderFragment<object>)(context => toolbar =>
                {
                    toolbar.OpenElement(14, "div");
                    toolbar.AddAttribute(15, "class", "comet-table-toolbar");
                    toolbar.OpenComponent<SfToolbar>(16);
                    toolbar.AddAttribute(17, "ChildContent", (RenderFragment)(toolbarContent =>
                    {
                        toolbarContent.OpenComponent<ToolbarEvents>(18);
                        // Item clicks are routed to ToolbarClickHandler, which acts on the item
                        // Id, so the Id strings given to the export and column items must stay
                        // identical to the ones it compares.
                        toolbarContent.AddComponentParameter(19, "Clicked", EventCallback.Factory.Create<ClickEventArgs>(this, ToolbarClickHandler));
                        toolbarContent.CloseComponent();
                        toolbarContent.OpenComponent<ToolbarItems>(21);
                        toolbarContent.AddAttribute(22, "ChildContent", (RenderFragment)(items =>
                        {
                            // Evaluated on every render, so the Create Case button appears or
                            // disappears when the permission flag changes and the view model
                            // raises PropertyChanged.
                            if (ViewModel.UserHasWritePermission)
                            {
                                items.OpenComponent<SfButton>(23);
                                items.AddComponentParameter(24, "CssClass", "pull-left mr-auto ml-2");
                                items.AddComponentParameter(25, "IsPrimary", true);
                                items.AddComponentParameter(26, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                                {
                                    await ViewModel.ShowCaseModal();
                                    // The modal is awaited first, so the grid re-queries the
                                    // adaptor only after the modal task finishes and a newly
                                    // created case can appear in the list.
                                    await table.Refresh();
                                }));
                                items.AddComponentParameter(27, "Disabled", false);
                                items.AddAttribute(28, "ChildContent", (RenderFragment)(text => text.AddContent(29, " Create Case")));
                                items.CloseComponent();
                            }
                            items.OpenComponent<ToolbarItem>(30);
                            // Export is disabled while the view model reports no cases.
                            items.AddComponentParameter(31, "Disabled", ViewModel.HasNoCases);
                            items.AddComponentParameter(32, "SuffixIcon", "e-icons e-open-link");
                            items.AddComponentParameter(33, "Text", "Export");
                            items.AddComponentParameter(34, "CssClass", "btn-primary");
                            items.AddComponentParameter(35, "Id", "ExcelExport");
                            items.CloseComponent();
                            items.OpenComponent<ToolbarItem>(37);
                            items.AddComponentParameter(38, "SuffixIcon", "e-columnchooser-btn");
                            items.AddComponentParameter(39, "Text", "Columns");
                            items.AddComponentParameter(40, "CssClass", "e-cc e-ccdiv e-cc-toolbar btn-primary e-primary mr-2 mr-sm-0 mx-lg-2");
                            // This item has its own OnClick, which goes straight to ColumnChooser.
                            items.AddComponentParameter(41, "OnClick", EventCallback.Factory.Create<ClickEventArgs>(this, ColumnChooser));
                            items.AddComponentParameter(42, "Id", "Columns");
                            items.CloseComponent();
                            items.OpenComponent<SfButton>(44);
                            items.AddComponentParameter(45, "IsPrimary", true);
                            items.AddComponentParameter(46, "CssClass", "mr-2 px-2");
                            items.AddComponentParameter(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearFilters));
                            // Clear Filters is disabled while the view model is loading data,
                            // which stops a clear from starting during a fetch.
                            items.AddComponentParameter(48, "Disabled", ViewModel.IsLoadingData);
                            items.AddAttribute(49, "ChildContent", (RenderFragment)(text => text.AddContent(50, "Clear Filters")));
                            items.CloseComponent();
                            items.OpenComponent<ToolbarItem>(52);
                            items.AddComponentParameter(53, "Type", ItemType.Input);
                            items.AddComponentParameter(54, "CssClass", "search");
                            items.AddAttribute(55, "Template", (RenderFragment)(search =>
                            {
                                search.OpenComponent<SfTextBox>(56);
                                // Each committed change of the search text is passed to
                                // SearchValueChange, which runs a grid-wide search with that text.
                                search.AddComponentParameter(57, "ValueChange", EventCallback.Factory.Create<ChangedEventArgs>(this, SearchValueChange));
                                search.AddComponentParameter(58, "Placeholder", "Search");
                                search.CloseComponent();
                            }));
                            items.CloseComponent();
                        }));
                        toolbarContent.CloseComponent();
                    }));
                    toolbar.CloseComponent();
                    toolbar.CloseElement();
                }));
                gridContent.CloseComponent();

                // The grid does not hold the data itself: the CustomAdaptor setting hands paging,
                // sorting, filtering and search requests to CometApiAdaptor, which is given the
                // view model's paged-case delegate and its field-lookup delegate.
                gridContent.OpenComponent<SfDataManager>(60);
                gridContent.AddComponentParameter(61, "Adaptor", Syncfusion.Blazor.Adaptors.CustomAdaptor);
                gridContent.AddAttribute(62, "ChildContent", (RenderFragment)(adaptor =>
                {
                    adaptor.OpenComponent<CometApiAdaptor<CaseModel>>(63);
                    adaptor.AddComponentParameter(64, "GetPagedModelMethod", new Func<PagedRequestModel, Task<PagedModel<CaseModel>>>(ViewModel.GetPagedCases));
                    adaptor.AddComponentParameter(65, "GetFieldsMethod", new Func<FieldRequestModel, Task<List<CaseModel>>>(ViewModel.GetCaseFields));
                    adaptor.CloseComponent();
                }));
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridFilterSettings>(67);
                // Menu filtering is the default for every column; the three badge columns below
                // switch to checkbox lists.
                gridContent.AddComponentParameter(68, "Type", FilterType.Menu);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridPageSettings>(70);
                // Ten rows per page, so each paged request asks for at most ten cases.
                gridContent.AddComponentParameter(71, "PageSize", 10);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridColumns>(73);
                gridContent.AddAttribute(74, "ChildContent", (RenderFragment)(columns =>
                {
                    columns.OpenComponent<GridColumn>(75);
                    // Field strings must match CaseModel property names; StatusDescription,
                    // IncidentTypeDescription and CaseTypeDescription are also the names the
                    // FilterBy methods filter on, so renaming a column's field means changing both
                    // places.
                    columns.AddComponentParameter(76, "Field", "CaseNumberString");
                    columns.AddComponentParameter(77, "HeaderText", "Case Number");
                    columns.AddComponentParameter(78, "TextAlign", TextAlign.Justify);
                    columns.AddComponentParameter(79, "Width", "120");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(81);
                    columns.AddComponentParameter(82, "Field", "Name");
                    columns.AddComponentParameter(83, "HeaderText", "Case Name");
                    columns.AddComponentParameter(84, "TextAlign", TextAlign.Justify);
                    columns.AddComponentParameter(85, "Width", "120");
                    columns.AddAttribute(86, "Template", (RenderFragment<object>)(context => cell =>
                    {
                        // The row arrives as object and is cast to CaseModel; the link points at
                        // that case's details page and opens in a new tab.
                        var model = context as CaseModel;
                        cell.OpenComponent<NavLink>(87);
                        cell.AddComponentParameter(88, "href", $"/incidentmanagement/case/details/{model.CaseId}");
                        cell.AddComponentParameter(89, "target", "_blank");
                        cell.AddComponentParameter(90, "class", "primary-link");
                        cell.AddAttribute(91, "ChildContent", (RenderFragment)(link => link.AddContent(92, model.Name)));
                        cell.CloseComponent();
                    }));
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(94);
                    columns.AddComponentParameter(95, "Field", "EventDateTimeGrid");
                    columns.AddComponentParameter(96, "HeaderText", "Event Date");
                    columns.AddComponentParameter(97, "TextAlign", TextAlign.Justify);
                    columns.AddComponentParameter(98, "Type", ColumnType.DateTime);
                    columns.AddComponentParameter(99, "Format", FormatConstants.DateFormat);
                    columns.AddComponentParameter(100, "Width", "120");
                    // The filter menu for the event date shows a date picker in place of the
                    // default input, with typing switched off so a date can only be picked.
                    columns.AddAttribute(101, "FilterTemplate", (RenderFragment<object>)(context => picker =>
                    {
                        picker.OpenComponent<SfDatePicker<DateTime?>>(102);
                        picker.AddComponentParameter(103, "AllowEdit", false);
                        picker.AddComponentParameter(104, "Format", FormatConstants.DateFormat);
                        picker.AddComponentParameter(105, "Placeholder", "Event Date");
                        // Value, ValueChanged and ValueExpression together form a two-way binding
                        // onto the filter predicate's Value, so the date the user picks becomes
                        // the value the grid filters on.
                        picker.AddComponentParameter(106, "Value", (context as PredicateModel<DateTime?>).Value);
                        picker.AddComponentParameter(107, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value =>
                        {
                            (context as PredicateModel<DateTime?>).Value = value;
                        }));
                        picker.AddComponentParameter(108, "ValueExpression", (Expression<Func<DateTime?>>)(() => (context as PredicateModel<DateTime?>).Value));
                        picker.CloseComponent();
                    }));
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(110);
                    columns.AddComponentParameter(111, "Field", "LocationName");
                    columns.AddComponentParameter(112, "HeaderText", "Location");
                    columns.AddComponentParameter(113, "TextAlign", TextAlign.Justify);
                    columns.AddComponentParameter(114, "Width", "120");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(116);
                    columns.AddComponentParameter(117, "Field", "IncidentTypeDescription");
                    columns.AddComponentParameter(118, "HeaderText", "Event type");
                    columns.AddComponentParameter(119, "TextAlign", TextAlign.Justify);
                    // Checkbox filtering lets the user tick one or more of the distinct event
                    // types instead of typing a value.
                    columns.AddComponentParameter(120, "FilterSettings", new FilterSettings { Type = FilterType.CheckBox });
                    columns.AddComponentParameter(121, "Width", "120");
                    columns.AddAttribute(122, "Template", (RenderFragment<object>)(context => cell =>
                    {
                        var model = context as CaseModel;
                        // The badge is stored as an HTML string and is rendered as raw markup
                        // rather than escaped text; the null-conditional gives empty markup when
                        // the context is not a CaseModel.
                        cell.AddContent(123, new MarkupString(model?.IncidentTypeBadge));
                    }));
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(125);
                    columns.AddComponentParameter(126, "Field", "UserName");
                    columns.AddComponentParameter(127, "HeaderText", "Reporter");
                    columns.AddComponentParameter(128, "TextAlign", TextAlign.Justify);
                    columns.AddComponentParameter(129, "Width", "120");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(131);
                    columns.AddComponentParameter(132, "Field", "CaseTypeDescription");
                    columns.AddComponentParameter(133, "HeaderText", "Report Type");
                    columns.AddComponentParameter(134, "TextAlign", TextAlign.Justify);
                    columns.AddComponentParameter(135, "FilterSettings", new FilterSettings { Type = FilterType.CheckBox });
                    columns.AddComponentParameter(136, "Width", "120");
                    columns.AddAttribute(137, "Template", (RenderFragment<object>)(context => cell =>
                    {
                        var model = context as CaseModel;
                        cell.AddContent(138, new MarkupString(model?.CaseTypeBadge));
                    }));
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(140);
                    columns.AddComponentParameter(141, "Field", "StatusDescription");
                    columns.AddComponentParameter(142, "HeaderText", "Status");
                    columns.AddComponentParameter(143, "TextAlign", TextAlign.Justify);
                    columns.AddComponentParameter(144, "FilterSettings", new FilterSettings { Type = FilterType.CheckBox });
                    columns.AddComponentParameter(145, "Width", "120");
                    columns.AddAttribute(146, "Template", (RenderFragment<object>)(context => cell =>
                    {
                        var model = context as CaseModel;
                        cell.AddContent(147, new MarkupString(model?.StatusBadge));
                    }));
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(149);
                    columns.AddComponentParameter(150, "HeaderText", "Actions");
                    columns.AddComponentParameter(151, "TextAlign", TextAlign.Justify);
                    columns.AddComponentParameter(152, "Width", "120");
                    columns.AddAttribute(153, "Template", (RenderFragment<object>)(context => cell =>
                    {
                        // This column has no Field, so it is neither sorted nor filtered on a
                        // property, and the export settings leave it out by matching its header
                        // text.
                        var caseModel = context as CaseModel;
                        cell.OpenComponent<SfButton>(154);
                        cell.AddComponentParameter(155, "CssClass", ViewModel.InvestigationIconStyling(caseModel));
                        // The investigation button is disabled for cases without an
                        // InvestigationId; its style and tooltip both come from the view model for
                        // the same case.
                        cell.AddComponentParameter(156, "Disabled", !caseModel.InvestigationId.HasValue);
                        cell.AddComponentParameter(157, "title", ViewModel.InvestigationIconText(caseModel));
                        cell.AddComponentParameter(158, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                        {
                            ViewModel.OpenInvestigation(caseModel);
                        }));
                        cell.AddComponentParameter(159, "IconCss", "far fa-file-search");
                        cell.CloseComponent();
                        // Only admins see the archive button, and the same button handles both
                        // directions: its title reads Unarchive when the case is already archived,
                        // and clicking sends the CaseId to ArchiveCase and then refreshes the
                        // grid.
                        if (ViewModel.IsUserAdmin)
                        {
                            cell.OpenComponent<SfButton>(160);
                            cell.AddComponentParameter(161, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                            {
                                await ViewModel.ArchiveCase(caseModel.CaseId);
                                await table.Refresh();
                            }));
                            cell.AddComponentParameter(162, "CssClass", "primary-link assured-action-btn custom-button");
                            cell.AddComponentParameter(163, "IconCss", "far fa-cabinet-filing");
                            cell.AddComponentParameter(164, "title", caseModel.IsArchived ? "Unarchive" : "Archive");
                            cell.CloseComponent();
                        }
                    }));
                    columns.CloseComponent();
                }));
                gridContent.CloseComponent();
            }));
            // Captures the grid instance into table after it is created, so handlers invoked after
            // this render can call grid methods on it.
            builder.AddComponentReferenceCapture(165, value => table = (SfGrid<CaseModel>)value);
            builder.CloseComponent();
        }

        protected override void OnInitialized()
        {
            // The callback goes through InvokeAsync, so a PropertyChanged raised off the
            // renderer's synchronization context still re-renders safely.
            ViewModel.PropertyChanged += (sender, e) => { InvokeAsync(StateHasChanged); };
            // A filter value pushed by the view model is handed to CaseFilterHandler, which maps
            // it onto a grid column.
            ViewModel.FilterChanged += (sender, args) => { CaseFilterHandler(args); };
            ViewModel.Init(ArchivedTable, DeletedTable);
        }

        /// <summary>
        /// Opens the grid's column chooser on the shared grid reference.
        /// </summary>
        private async Task ColumnChooser(ClickEventArgs args)
        {
            await table.OpenColumnChooserAsync();
        }

        /// <summary>
        /// Runs a search across the grid with the text box's new value, which reaches the data
        /// source through the adaptor.
        /// </summary>
        private async Task SearchValueChange(ChangedEventArgs args)
        {
            await table.SearchAsync(args.Value);
        }

        /// <summary>
        /// Resets the view model's case filters first, then removes all grid column filters, then
        /// searches with null, which clears any earlier search.
        /// </summary>
        private async Task ClearFilters()
        {
            ViewModel.ClearCaseFilters();
            await table.ClearFilteringAsync();
            await table.SearchAsync(null);
        }


        /// <summary>
        /// Picks a column by exact, case-sensitive membership of the value in three fixed lists,
        /// checked in order. For example, "Near Miss" is not a status or event type, so it filters
        /// CaseTypeDescription, while a value in none of the lists changes nothing. A null value
        /// clears grid filtering only if some filter was applied earlier. The grid filter calls are
        /// not awaited, so this method returns before the grid has reloaded.
        /// </summary>
        private void CaseFilterHandler(string incomingFilter)
        {
            if (incomingFilter != null)
            {
                var caseStatuses = new[] { "Uploaded", "In Progress", "Sent for Investigation", "Complete" };
                var eventTypes = new[] { "Safety", "Environmental", "Equipment", "Security", "Quality", "Business" };
                var caseTypes = new[] { "Incident", "Near Miss", "Observation" };
                if (caseStatuses.Contains(incomingFilter)) FilterByStatusColumn(incomingFilter);
                else if (eventTypes.Contains(incomingFilter)) FilterByEventTypeColumn(incomingFilter);
                else if (caseTypes.Contains(incomingFilter)) FilterByCaseTypeColumn(incomingFilter);
            }
            else
            {
                if(filter != null)
                    table.ClearFilteringAsync();
            }
        }

        private void FilterByStatusColumn(string incomingFilter)
        {
            // The "contains" operator keeps rows whose status text includes the value, not only
            // those equal to it; the value is then remembered in filter.
            table.FilterByColumnAsync("StatusDescription", "contains", incomingFilter);
            filter = incomingFilter;
        }

        private void FilterByEventTypeColumn(string incomingFilter)
        {
            // Filters the event type column the same way and records the value.
            table.FilterByColumnAsync("IncidentTypeDescription", "contains", incomingFilter);
            filter = incomingFilter;
        }

        private void FilterByCaseTypeColumn(string incomingFilter)
        {
            // Filters the report type column the same way and records the value.
            table.FilterByColumnAsync("CaseTypeDescription", "contains", incomingFilter);
            filter = incomingFilter;
        }

        /// <summary>
        /// Acts on the clicked item's Id: "ExcelExport" starts an export and "Columns" opens the
        /// column chooser; clicks on items with any other Id do nothing here.
        /// </summary>
        public async Task ToolbarClickHandler(ClickEventArgs args)
        {
            if (args.Item.Id == "ExcelExport")
            {
                // The export file name comes from the view model, and the exported columns are the
                // visible ones minus Actions. For example, with eight visible columns and Actions
                // among them, seven are written to the workbook.
                var exportProperties = new ExcelExportProperties
                {
                    FileName = ViewModel.GetFileName(),
                    IncludeTemplateColumn = true,
                    IncludeHiddenColumn = true,
                    IncludeCommandColumn = true,
                    Columns = table.Columns.Where(c => c.Visible && c.HeaderText != "Actions").ToList()
                };
                await table.ExportToExcelAsync(exportProperties);
            }

            if (args.Item.Id == "Columns")
            {
                await table.OpenColumnChooserAsync();
            }
        }

        /// <summary>
        /// Disposes the injected view model when the component is removed; the null-conditional
        /// guards against it never having been set.
        /// </summary>
        public void Dispose()
        {
            ViewModel?.Dispose();
        }
    }
}
