/*
 * Renders the investigation dashboard grid: a Syncfusion data grid whose rows are fetched page by
 * page through a custom adaptor that calls the view model, with a custom toolbar for creating,
 * exporting, choosing columns, clearing filters and searching. The inherited base supplies the
 * state this tree reads (GridId, IsReadOnly, IsLoading, ArchivedTable, ViewModel) and the handlers
 * it wires up. Each render rebuilds the tree from that state, so flags such as IsReadOnly or the
 * admin check only change the markup on the next render. Actions that change data first await the
 * view-model call and then refresh the grid through the captured `table` reference, which makes
 * the adaptor fetch the current page again.
 */
using System;
using System.Linq;
using Comet.Common.Constants;
using Comet.Model.Investigation;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Grids;
using DashboardResources = Comet.Resources.InvestigateModule.Dashboard.Dashboard;

namespace Comet.Application.Dashboard.InvestigationTable
{
    /// <summary>
    /// The layout attribute makes the router wrap this component in MainLayout when it is reached
    /// as a page. All fields, handlers and view-model access come from InvestigationTableBase; this
    /// class adds only the render tree.
    /// </summary>
    [Layout(typeof(MainLayout))]
    public class InvestigationTable : InvestigationTableBase, IDisposable
    {
        #region Template
        /// <summary>
        /// Builds the whole grid in one tree: the toolbar template, the data manager with its
        /// adaptor, event wiring, filter, wrap and page settings, and then the columns. Row-level
        /// templates are lambdas that run per row each time the grid draws, so the casts and
        /// conditions inside them are evaluated per row and not once per render.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
           // The integer passed with every builder call marks a fixed position in the tree, and
           // Blazor compares renders by those positions. A new element therefore needs its own
           // unique number, and existing numbers must not be reused for different content.
           // Everything up to the final close belongs to this grid.
           __builder.OpenComponent<global::Syncfusion.Blazor.Grids.SfGrid<global::Comet.Model.Investigation.InvestigationTableRowModel>>(0);
           // Paging, sorting and filtering are turned on here, but the data manager below uses a
           // custom adaptor, so each of these operations becomes a request to the view model
           // instead of work done on rows already in memory.
           __builder.AddComponentParameter(1, "AllowPaging", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
           __builder.AddComponentParameter(2, "AllowSorting", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
           __builder.AddComponentParameter(3, "AllowFiltering", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
           // The export toolbar item only works when grid export is allowed, so this flag and the
           // "ExcelExport" item further down have to stay in step.
           __builder.AddComponentParameter(4, "AllowExcelExport", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
           __builder.AddComponentParameter(5, "AllowTextWrap", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
           // The chooser that the "Columns" toolbar item opens needs this flag; turning it off
           // leaves that item with nothing to show.
           __builder.AddComponentParameter(6, "ShowColumnChooser", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
           // Cells that do not fit are cut off with an ellipsis. The wrap settings further down
           // make text wrap where there is room.
           __builder.AddComponentParameter(7, "ClipMode", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.ClipMode>(Syncfusion.Blazor.Grids.ClipMode.Ellipsis));
           __builder.AddComponentParameter(8, "Width", "100%");
           // The grid's element ID comes from the base class's GridId, so every instance carries
           // the identifier the base provides.
           __builder.AddComponentParameter(9, "ID", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(GridId));
           // This child content holds the grid's configuration components as well as its columns.
           // None of it draws outside the grid.
           __builder.AddAttribute(10, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
               __builder2.OpenComponent<global::Syncfusion.Blazor.Grids.GridTemplates>(11);
               // A custom toolbar template replaces the grid's built-in toolbar. Export and the
               // column chooser are therefore plain toolbar items, and ToolbarClickHandler decides
               // what they do.
               __builder2.AddAttribute(12, "ToolbarTemplate", (Microsoft.AspNetCore.Components.RenderFragment<object>)((context) => (__builder3) => {
                   __builder3.OpenElement(13, "div");
                   __builder3.AddAttribute(14, "class", "comet-table-toolbar");
                   __builder3.AddAttribute(15, "b-gu5mkhpseu");
                   __builder3.OpenComponent<global::Syncfusion.Blazor.Navigations.SfToolbar>(16);
                   __builder3.AddAttribute(17, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                       __builder4.OpenComponent<global::Syncfusion.Blazor.Navigations.ToolbarEvents>(18);
                       // Toolbar clicks go to ToolbarClickHandler. Because the callback is created
                       // with this component as its receiver, Blazor re-renders the component
                       // after the handler finishes.
                       __builder4.AddComponentParameter(19, "Clicked", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<global::Syncfusion.Blazor.Navigations.ClickEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Syncfusion.Blazor.Navigations.ClickEventArgs>(this, ToolbarClickHandler)));
                       __builder4.CloseComponent();
                       __builder4.AddMarkupContent(20, "\r\n                    ");
                       __builder4.OpenComponent<global::Syncfusion.Blazor.Navigations.ToolbarItems>(21);
                       __builder4.AddAttribute(22, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                           // In read-only mode the create button is left out of the tree
                           // altogether rather than shown disabled.
                           if (!IsReadOnly)
                           {
                               __builder5.OpenComponent<global::Syncfusion.Blazor.Buttons.SfButton>(23);
                               __builder5.AddComponentParameter(24, "CssClass", "pull-left mr-auto ml-2");
                               // The order matters: the grid refreshes only after the new
                               // investigation has been created, so the refetch can include it. If
                               // CreateInvestigation throws, the refresh never runs.
                               __builder5.AddComponentParameter(25, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () =>
                                    {
                                        await CreateInvestigation();
                                        await table.Refresh();
                                    }
                                )));
                               __builder5.AddComponentParameter(26, "IsPrimary", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                               __builder5.AddAttribute(27, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                   __builder6.AddContent(28, DashboardResources.CreateInvestigation);
                               }
                               ));
                               __builder5.CloseComponent();
                           }
                           // The Id "ExcelExport" travels with the click arguments and is the only
                           // thing that separates this item from the "Columns" item inside the
                           // shared ToolbarClickHandler. Renaming one side without the other
                           // breaks the match.
                           __builder5.OpenComponent<global::Syncfusion.Blazor.Navigations.ToolbarItem>(29);
                           __builder5.AddComponentParameter(30, "SuffixIcon", "e-icons e-open-link");
                           __builder5.AddComponentParameter(31, "Text", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Comet.Resources.Common.Common.Export));
                           __builder5.AddComponentParameter(32, "CssClass", "btn-primary");
                           __builder5.AddComponentParameter(33, "Id", "ExcelExport");
                           __builder5.CloseComponent();
                           __builder5.AddMarkupContent(34, "\r\n                        ");
                           // Like the export item, this item is identified in the click handler by
                           // its Id "Columns". Its CSS classes give it the look of the grid's own
                           // column-chooser button.
                           __builder5.OpenComponent<global::Syncfusion.Blazor.Navigations.ToolbarItem>(35);
                           __builder5.AddComponentParameter(36, "SuffixIcon", "e-columnchooser-btn");
                           __builder5.AddComponentParameter(37, "Text", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(DashboardResources.Columns));
                           __builder5.AddComponentParameter(38, "CssClass", "e-cc e-ccdiv e-cc-toolbar btn-primary e-primary mr-2 mr-sm-0 mx-lg-2");
                           __builder5.AddComponentParameter(39, "Id", "Columns");
                           __builder5.CloseComponent();
                           __builder5.AddMarkupContent(40, "\r\n                        ");
                           // Clear Filters is a plain button with its own callback to
                           // ClearFilters, not a toolbar item, so it does not go through
                           // ToolbarClickHandler.
                           __builder5.OpenComponent<global::Syncfusion.Blazor.Buttons.SfButton>(41);
                           __builder5.AddComponentParameter(42, "IsPrimary", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                           __builder5.AddComponentParameter(43, "CssClass", "mr-2 px-2");
                           __builder5.AddComponentParameter(44, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ClearFilters));
                           // The button is disabled while IsLoading is true, so filters cannot be
                           // cleared while a load is still running.
                           __builder5.AddComponentParameter(45, "Disabled", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(IsLoading));
                           __builder5.AddAttribute(46, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                               __builder6.AddContent(47, DashboardResources.ClearFilters);
                           }
                           ));
                           __builder5.CloseComponent();
                           __builder5.AddMarkupContent(48, "\r\n                        ");
                           // An input-type toolbar item holds a template rather than text, which
                           // lets a text box sit inside the toolbar.
                           __builder5.OpenComponent<global::Syncfusion.Blazor.Navigations.ToolbarItem>(49);
                           __builder5.AddComponentParameter(50, "Type", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Navigations.ItemType>(Syncfusion.Blazor.Navigations.ItemType.Input));
                           __builder5.AddComponentParameter(51, "CssClass", "search");
                           __builder5.AddAttribute(52, "Template", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                               __builder6.OpenComponent<global::Syncfusion.Blazor.Inputs.SfTextBox>(53);
                               // The text box has no bound value. Its text exists only in the
                               // input and reaches the component solely through SearchValueChange
                               // and the ChangedEventArgs it receives.
                               __builder6.AddComponentParameter(54, "ValueChange", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<global::Syncfusion.Blazor.Inputs.ChangedEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Syncfusion.Blazor.Inputs.ChangedEventArgs>(this, SearchValueChange)));
                               __builder6.AddComponentParameter(55, "Placeholder", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Comet.Resources.Common.Common.Search));
                               __builder6.CloseComponent();
                           }
                           ));
                           __builder5.CloseComponent();
                       }
                       ));
                       __builder4.CloseComponent();
                   }
                   ));
                   __builder3.CloseComponent();
                   __builder3.CloseElement();
               }
               ));
               __builder2.CloseComponent();
               __builder2.AddMarkupContent(56, "\r\n    ");
               // CustomAdaptor sends every read the grid makes (paging, sorting, filtering,
               // search) to the adaptor component nested inside, instead of letting the grid
               // handle rows locally.
               __builder2.OpenComponent<global::Syncfusion.Blazor.Data.SfDataManager>(57);
               __builder2.AddComponentParameter(58, "Adaptor", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Adaptors>(Syncfusion.Blazor.Adaptors.CustomAdaptor));
               __builder2.AddAttribute(59, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                   __builder3.OpenComponent<global::Comet.Shared.Components.CometApiAdaptor<global::Comet.Model.Investigation.InvestigationTableRowModel>>(60);
                   // Each grid read becomes a PagedRequestModel. The adaptor passes it to
                   // ViewModel.GetPagedInvestigations and uses the returned PagedModel as the rows
                   // for the current page. The explicit Func cast fixes the delegate type the
                   // adaptor parameter expects.
                   __builder3.AddComponentParameter(61, "GetPagedModelMethod", (System.Func<global::Comet.Model.Models.Paging.PagedRequestModel, System.Threading.Tasks.Task<global::Comet.Model.Models.Paging.PagedModel<global::Comet.Model.Investigation.InvestigationTableRowModel>>>)(ViewModel.GetPagedInvestigations));
                   // Requests for field values go through GetFields with a FieldRequestModel and
                   // return a full list of rows, which is separate from the paged path above.
                   __builder3.AddComponentParameter(62, "GetFieldsMethod", (System.Func<global::Comet.Model.Models.Paging.FieldRequestModel, System.Threading.Tasks.Task<System.Collections.Generic.List<global::Comet.Model.Investigation.InvestigationTableRowModel>>>)(ViewModel.GetFields));
                   __builder3.CloseComponent();
               }
               ));
               __builder2.CloseComponent();
               __builder2.AddMarkupContent(63, "\r\n    ");
               // Grid-level toolbar clicks are also routed to ToolbarClickHandler, the same
               // handler the custom toolbar's Clicked event uses.
               __builder2.OpenComponent<global::Syncfusion.Blazor.Grids.GridEvents<global::Comet.Model.Investigation.InvestigationTableRowModel>>(64);
               __builder2.AddComponentParameter(65, "OnToolbarClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<global::Syncfusion.Blazor.Navigations.ClickEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Syncfusion.Blazor.Navigations.ClickEventArgs>(this, ToolbarClickHandler)));
               __builder2.CloseComponent();
               __builder2.AddMarkupContent(66, "\r\n    ");
               __builder2.OpenComponent<global::Syncfusion.Blazor.Grids.GridFilterSettings>(67);
               // Menu filtering is the default for every column. The incident type, status and
               // category columns override it with checkbox filters in their own settings.
               __builder2.AddComponentParameter(68, "Type", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.FilterType>(Syncfusion.Blazor.Grids.FilterType.Menu));
               __builder2.CloseComponent();
               __builder2.AddMarkupContent(69, "\r\n    ");
               __builder2.OpenComponent<global::Syncfusion.Blazor.Grids.GridTextWrapSettings>(70);
               // Wrapping applies to both header and content, and the grid's AllowTextWrap flag
               // has to stay on for this setting to take effect.
               __builder2.AddComponentParameter(71, "WrapMode", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.WrapMode>(WrapMode.Both));
               __builder2.CloseComponent();
               __builder2.AddMarkupContent(72, "\r\n    ");
               __builder2.OpenComponent<global::Syncfusion.Blazor.Grids.GridPageSettings>(73);
               // Setting PageSizes to true shows the grid's page-size picker with its default
               // choices, so users can change the size from the initial value.
               __builder2.AddComponentParameter(74, "PageSizes", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Object>(true));
               // The first request sent to the adaptor asks for 10 rows. Changing the page size in
               // the picker changes the size of later requests.
               __builder2.AddComponentParameter(75, "PageSize", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(10));
               __builder2.CloseComponent();
               __builder2.AddMarkupContent(76, "\r\n    ");
               __builder2.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumns>(77);
               __builder2.AddAttribute(78, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                   __builder3.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumn>(79);
                   // Field names use nameof on the row model, so a rename of the property also
                   // updates the grid's sort and filter field, and a removed property stops the
                   // build.
                   __builder3.AddComponentParameter(80, "Field", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(nameof(InvestigationTableRowModel.CaseNumber)));
                   __builder3.AddComponentParameter(81, "HeaderText", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(DashboardResources.CaseNo));
                   __builder3.AddComponentParameter(82, "TextAlign", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.TextAlign>(TextAlign.Left));
                   __builder3.AddComponentParameter(83, "Width", "130");
                   // The template receives the row as an object and casts it back to
                   // InvestigationTableRowModel. Sorting and filtering still work on the
                   // CaseNumber field named above, not on what the template draws.
                   __builder3.AddAttribute(84, "Template", (Microsoft.AspNetCore.Components.RenderFragment<object>)((context) => (__builder4) => {
                       var investigation = context as InvestigationTableRowModel;

                       // Only rows that come from a case get a link to the case's first step.
                       // Other rows show the case number as plain text.
                       if (investigation.FromCase)
                       {
                           __builder4.OpenComponent<global::Microsoft.AspNetCore.Components.Routing.NavLink>(85);
                           __builder4.AddComponentParameter(86, "class", "primary-link");
                           // This assumes CaseId has a value whenever FromCase is true. Reading
                           // Value on an empty nullable throws InvalidOperationException, which
                           // would stop this cell from rendering.
                           __builder4.AddComponentParameter(87, "href", ViewModel.GetCaseStep1Url(investigation.CaseId.Value));
                           __builder4.AddAttribute(88, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                               __builder5.AddContent(89, investigation.CaseNumber);
                           }
                           ));
                           __builder4.CloseComponent();
                       } else
                       {
                           __builder4.AddContent(90, investigation.CaseNumber);
                       }
                   }
                   ));
                   __builder3.CloseComponent();
                   __builder3.AddMarkupContent(91, "\r\n        ");
                   __builder3.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumn>(92);
                   __builder3.AddComponentParameter(93, "Field", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(nameof(InvestigationTableRowModel.Name)));
                   __builder3.AddComponentParameter(94, "HeaderText", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Comet.Resources.Common.Common.Name));
                   __builder3.AddComponentParameter(95, "TextAlign", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.TextAlign>(TextAlign.Left));
                   __builder3.AddComponentParameter(96, "Width", "170");
                   __builder3.AddAttribute(97, "Template", (Microsoft.AspNetCore.Components.RenderFragment<object>)((context) => (__builder4) => {
                       var investigation = context as InvestigationTableRowModel;

                       // The link target is chosen from Format and FromAudit. For example, with
                       // InvestigationId 42: Format "C60" and FromAudit true give
                       // "assured-lite-discover-and-analyse/42"; Format "C60" and FromAudit false
                       // give "discover-and-analyse/42"; any other Format gives "sid-grid/42".
                       if (investigation.Format == "C60")
                       {
                           if (investigation.FromAudit)
                           {
                               __builder4.OpenComponent<global::Microsoft.AspNetCore.Components.Routing.NavLink>(98);
                               // Every name link opens in a new browser tab. The href has no
                               // leading slash, so it resolves against the page's base address.
                               __builder4.AddComponentParameter(99, "target", "_blank");
                               __builder4.AddComponentParameter(100, "class", "primary-link");
                               __builder4.AddComponentParameter(101, "href", $"assured-lite-discover-and-analyse/{investigation.InvestigationId}");
                               __builder4.AddAttribute(102, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                   __builder5.AddContent(103, investigation.Name);
                               }
                               ));
                               __builder4.CloseComponent();
                           } else
                           {
                               __builder4.OpenComponent<global::Microsoft.AspNetCore.Components.Routing.NavLink>(104);
                               __builder4.AddComponentParameter(105, "target", "_blank");
                               __builder4.AddComponentParameter(106, "class", "primary-link");
                               __builder4.AddComponentParameter(107, "href", $"discover-and-analyse/{investigation.InvestigationId}");
                               __builder4.AddAttribute(108, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                   __builder5.AddContent(109, investigation.Name);
                               }
                               ));
                               __builder4.CloseComponent();
                           }
                       } else {
                           __builder4.OpenComponent<global::Microsoft.AspNetCore.Components.Routing.NavLink>(110);
                           __builder4.AddComponentParameter(111, "target", "_blank");
                           __builder4.AddComponentParameter(112, "class", "primary-link");
                           __builder4.AddComponentParameter(113, "href", $"sid-grid/{investigation.InvestigationId}");
                           __builder4.AddAttribute(114, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                               __builder5.AddContent(115, investigation.Name);
                           }
                           ));
                           __builder4.CloseComponent();
                       }
                   }
                   ));
                   __builder3.CloseComponent();
                   __builder3.AddMarkupContent(116, "\r\n        ");
                   __builder3.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumn>(117);
                   __builder3.AddComponentParameter(118, "Field", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(nameof(InvestigationTableRowModel.InvestigationDate)));
                   __builder3.AddComponentParameter(119, "HeaderText", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(DashboardResources.StartDate));
                   __builder3.AddComponentParameter(120, "TextAlign", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.TextAlign>(TextAlign.Left));
                   // A Date column type together with the shared FormatConstants.DateFormat keeps
                   // the displayed dates and the filter picker in the same format.
                   __builder3.AddComponentParameter(121, "Type", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.ColumnType>(ColumnType.Date));
                   __builder3.AddComponentParameter(122, "Format", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(FormatConstants.DateFormat));
                   __builder3.AddComponentParameter(123, "Width", "100");
                   // The filter template replaces the default filter input with a date picker. The
                   // filter menu builds its predicate from the PredicateModel value that the
                   // picker writes back.
                   __builder3.AddAttribute(124, "FilterTemplate", (Microsoft.AspNetCore.Components.RenderFragment<object>)((context) => (__builder4) => {
                       __builder4.OpenComponent<global::Syncfusion.Blazor.Calendars.SfDatePicker<DateTime?>>(125);
                       // AllowEdit is false, so users cannot type a date and must pick one from
                       // the calendar. This keeps free text that does not match the format out of
                       // the filter.
                       __builder4.AddComponentParameter(126, "AllowEdit", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
                       __builder4.AddComponentParameter(127, "Format", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(FormatConstants.DateFormat));
                       __builder4.AddComponentParameter(128, "Placeholder", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(DashboardResources.StartDate));
                       __builder4.AddComponentParameter(129, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<DateTime?>((context as PredicateModel<DateTime?>).Value));
                       // ValueChanged writes the picked date into the same PredicateModel that
                       // Value reads from. This two-way binding is what carries the user's choice
                       // into the filter.
                       __builder4.AddComponentParameter(130, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<DateTime?>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<DateTime?>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<DateTime?>(this, __value => (context as PredicateModel<DateTime?>).Value = __value, (context as PredicateModel<DateTime?>).Value))));
                       // ValueExpression points at the same predicate value. Bound inputs like
                       // this picker need it alongside Value and ValueChanged.
                       __builder4.AddComponentParameter(131, "ValueExpression", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<Func<DateTime?>>>(() => (context as PredicateModel<DateTime?>).Value));
                       __builder4.CloseComponent();
                   }
                   ));
                   __builder3.CloseComponent();
                   __builder3.AddMarkupContent(132, "\r\n        ");
                   __builder3.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumn>(133);
                   __builder3.AddComponentParameter(134, "Field", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(nameof(InvestigationTableRowModel.LocationName)));
                   __builder3.AddComponentParameter(135, "HeaderText", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(DashboardResources.Location));
                   __builder3.AddComponentParameter(136, "TextAlign", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.TextAlign>(TextAlign.Left));
                   __builder3.AddComponentParameter(137, "Width", "100");
                   __builder3.CloseComponent();
                   __builder3.AddMarkupContent(138, "\r\n        ");
                   __builder3.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumn>(139);
                   __builder3.AddComponentParameter(140, "Field", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(nameof(InvestigationTableRowModel.TypeDescription)));
                   __builder3.AddComponentParameter(141, "HeaderText", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(DashboardResources.IncidentType));
                   __builder3.AddComponentParameter(142, "TextAlign", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.TextAlign>(TextAlign.Left));
                   // Checkbox filtering lists distinct values to tick, which suits a column with a
                   // small set of incident types.
                   __builder3.AddComponentParameter(143, "FilterSettings", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.FilterSettings>(new FilterSettings { Type = Syncfusion.Blazor.Grids.FilterType.CheckBox }));
                   __builder3.AddComponentParameter(144, "Width", "120");
                   __builder3.CloseComponent();
                   __builder3.AddMarkupContent(145, "\r\n        ");
                   __builder3.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumn>(146);
                   __builder3.AddComponentParameter(147, "Field", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(nameof(InvestigationTableRowModel.UserName)));
                   __builder3.AddComponentParameter(148, "HeaderText", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(DashboardResources.Investigator));
                   __builder3.AddComponentParameter(149, "TextAlign", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.TextAlign>(TextAlign.Left));
                   __builder3.AddComponentParameter(150, "Width", "120");
                   __builder3.CloseComponent();
                   __builder3.AddMarkupContent(151, "\r\n        ");
                   __builder3.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumn>(152);
                   __builder3.AddComponentParameter(153, "Field", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(nameof(InvestigationTableRowModel.StatusDescription)));
                   __builder3.AddComponentParameter(154, "HeaderText", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(DashboardResources.Status));
                   __builder3.AddComponentParameter(155, "TextAlign", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.TextAlign>(TextAlign.Center));
                   // Sorting and filtering use StatusDescription, while the badge in the template
                   // builds its text from Status through StatusConstant. The two should describe
                   // the same status for the filter to match what users see.
                   __builder3.AddComponentParameter(156, "FilterSettings", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.FilterSettings>(new FilterSettings { Type = Syncfusion.Blazor.Grids.FilterType.CheckBox }));
                   __builder3.AddComponentParameter(157, "Width", "150");
                   __builder3.AddAttribute(158, "Template", (Microsoft.AspNetCore.Components.RenderFragment<object>)((context) => (__builder4) => {
                       var investigation = context as InvestigationTableRowModel;
                       // The badge's background and text colours both come from the row's Status
                       // through StatusConstant, so each status always gets the same pair of
                       // colours.
                       var style = $"background-color: {StatusConstant.GetColor(investigation.Status)};\r\n                                     color: {StatusConstant.GetTextColor(investigation.Status)};";

                       __builder4.OpenElement(159, "span");
                       __builder4.AddAttribute(160, "class", "badge");
                       __builder4.AddAttribute(161, "style", style);
                       __builder4.AddAttribute(162, "b-gu5mkhpseu");
                       __builder4.AddContent(163, StatusConstant.GetDescription(investigation.Status));
                       __builder4.CloseElement();
                   }
                   ));
                   __builder3.CloseComponent();
                   __builder3.AddMarkupContent(164, "\r\n        ");
                   __builder3.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumn>(165);
                   __builder3.AddComponentParameter(166, "Field", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(nameof(InvestigationTableRowModel.FormatDescription)));
                   __builder3.AddComponentParameter(167, "HeaderText", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(DashboardResources.Format));
                   __builder3.AddComponentParameter(168, "TextAlign", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.TextAlign>(TextAlign.Center));
                   __builder3.AddComponentParameter(169, "Width", "112px");
                   __builder3.AddAttribute(170, "Template", (Microsoft.AspNetCore.Components.RenderFragment<object>)((context) => (__builder4) => {
                       var investigation = context as InvestigationTableRowModel;
                       // The format badge works the same way as the status badge: colours and text
                       // come from InvestigationFormatConstant based on the row's Format code.
                       var style = $"background-color: {InvestigationFormatConstant.GetColor(investigation.Format)};\r\n                                     color: {InvestigationFormatConstant.GetTextColor(investigation.Format)};";

                       __builder4.OpenElement(171, "span");
                       __builder4.AddAttribute(172, "class", "badge");
                       __builder4.AddAttribute(173, "style", style);
                       __builder4.AddAttribute(174, "b-gu5mkhpseu");
                       __builder4.AddContent(175, InvestigationFormatConstant.GetDescription(investigation.Format));
                       __builder4.CloseElement();
                   }
                   ));
                   __builder3.CloseComponent();
                   __builder3.AddMarkupContent(176, "\r\n        ");
                   __builder3.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumn>(177);
                   // The category column filters with checkboxes on the Category field, while its
                   // template draws badges from the row's Categories collection.
                   __builder3.AddComponentParameter(178, "Field", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(nameof(InvestigationTableRowModel.Category)));
                   __builder3.AddComponentParameter(179, "FilterSettings", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.FilterSettings>(new FilterSettings { Type = Syncfusion.Blazor.Grids.FilterType.CheckBox }));
                   __builder3.AddComponentParameter(180, "HeaderText", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(DashboardResources.Categories));
                   __builder3.AddComponentParameter(181, "TextAlign", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.TextAlign>(TextAlign.Center));
                   __builder3.AddComponentParameter(182, "Width", "112px");
                   __builder3.AddAttribute(183, "Template", (Microsoft.AspNetCore.Components.RenderFragment<object>)((context) => (__builder4) => {
                       var investigation = context as InvestigationTableRowModel;

                       __builder4.OpenComponent<global::Syncfusion.Blazor.Popups.SfTooltip>(184);
                       // The lambda captures this row's model, so OnCategoryBadgeToolTipOpen
                       // learns which row's tooltip is opening as well as receiving the tooltip
                       // event arguments.
                       __builder4.AddComponentParameter(185, "OnOpen", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<global::Syncfusion.Blazor.Popups.TooltipEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Syncfusion.Blazor.Popups.TooltipEventArgs>(this, (global::Syncfusion.Blazor.Popups.TooltipEventArgs e) => OnCategoryBadgeToolTipOpen(e, investigation))));
                       __builder4.AddAttribute(186, "ContentTemplate", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                           // The tooltip lists every category of the row as its own badge. Its
                           // content is drawn from the same Categories collection as the summary
                           // badge below.
                           foreach (var category in investigation.Categories)
                           {
                               __builder5.OpenElement(187, "span");
                               __builder5.AddAttribute(188, "class", "badge m-1 category-badge");
                               __builder5.AddAttribute(189, "b-gu5mkhpseu");
                               __builder5.AddContent(190, category.Name);
                               __builder5.CloseElement();
                           }
                       }
                       ));
                       __builder4.AddAttribute(191, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                           __builder5.OpenElement(192, "span");
                           __builder5.AddAttribute(193, "class", "badge category-badge");
                           __builder5.AddAttribute(194, "b-gu5mkhpseu");
                           // The summary badge shows the name when there is exactly one category
                           // and otherwise shows the count. For example, one category "Fraud"
                           // shows "Fraud", three categories show "3", and none show "0". The cast
                           // to object lets the name string and the nullable count share one
                           // conditional expression.
                           __builder5.AddContent(195, investigation.Categories?.Count == 1 ? investigation.Categories?.First().Name : (object)investigation.Categories?.Count);
                           __builder5.CloseElement();
                       }
                       ));
                       __builder4.CloseComponent();
                   }
                   ));
                   __builder3.CloseComponent();
                   // The archive column exists only for admins and only when the view model is not
                   // in the deleted state. Because this is checked at render time, the column
                   // appears or disappears on the next render after either flag changes.
                   if (ViewModel.UserIsAdmin && !ViewModel.IsDeleted)
                   {
                       __builder3.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumn>(196);
                       __builder3.AddComponentParameter(197, "Field", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(nameof(InvestigationTableRowModel.Archived)));
                       // The header reads Unarchive when the component is showing the archived
                       // table and Archive otherwise.
                       __builder3.AddComponentParameter(198, "HeaderText", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(ArchivedTable ? DashboardResources.Unarchive : DashboardResources.Archive));
                       __builder3.AddComponentParameter(199, "TextAlign", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.TextAlign>(TextAlign.Center));
                       __builder3.AddComponentParameter(200, "Width", "112px");
                       __builder3.AddAttribute(201, "Template", (Microsoft.AspNetCore.Components.RenderFragment<object>)((context) => (__builder4) => {
                           InvestigationTableRowModel investigation = context as InvestigationTableRowModel;

                           __builder4.OpenComponent<global::Syncfusion.Blazor.Buttons.SfButton>(202);
                           // The view-model call is awaited before the refresh, so the grid
                           // refetches rows after the archive change has completed. If the call
                           // throws, the grid is not refreshed.
                           __builder4.AddComponentParameter(203, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () =>
                           {
                               await ViewModel.ArchiveInvestigation(investigation.InvestigationId);
                               await table.Refresh();
                           }));
                           __builder4.AddComponentParameter(204, "CssClass", "primary-link archive-button");
                           __builder4.AddComponentParameter(205, "IconCss", "far fa-cabinet-filing");
                           // The button's hover title follows each row's own Archived flag,
                           // independent of the header, which follows ArchivedTable.
                           __builder4.AddComponentParameter(206, "title", investigation.Archived ? DashboardResources.Unarchive : DashboardResources.Archive);
                           __builder4.CloseComponent();
                       }
                       ));
                       __builder3.CloseComponent();
                   }
               }
               ));
               __builder2.CloseComponent();
           }
           ));
           // The grid instance is stored in `table` only after it has rendered, so `table` is
           // still null during the first render. The handlers that call `table.Refresh` run only
           // on user clicks, after it has been set.
           __builder.AddComponentReferenceCapture(207, (__value) => {
                table = (Syncfusion.Blazor.Grids.SfGrid<global::Comet.Model.Investigation.InvestigationTableRowModel>)__value;
           }
           );
           // Closing the grid ends the tree. The reference capture above has to come before this
           // close so that it attaches to the grid and not to some other component.
           __builder.CloseComponent();
        }
        #endregion
    }
}
