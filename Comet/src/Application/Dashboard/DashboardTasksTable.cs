/*
 * Shows the dashboard's investigation tasks in a paged, sortable, filterable grid that loads its
 * rows through a custom adaptor backed by an injected view model. The grid holds a data manager,
 * and the adaptor nested in that data manager receives two view-model methods as delegates: one
 * for paged results and one for field lookups. Page size, menu-style filtering and four columns
 * are set up as nested child content. Investigation cells render as links, and the due-date column
 * swaps its filter input for a date picker that writes into the filter predicate.
 */
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Grids;
using System.Threading.Tasks;
using System.Collections.Generic;
using Comet.Model.InvestigationTask;
using Comet.Model.Models.Paging;
using Comet.Shared;
using Comet.Common.Constants;
using Syncfusion.Blazor.Data;
using Comet.Shared.Components;

namespace Comet.Application.Dashboard
{
    [Layout(typeof(MainLayout))]
    public class DashboardTasksTable : ComponentBase
    {
        /// <summary>
        /// The view model must be registered for injection, because the delegates passed to the
        /// adaptor are built from this instance on each render.
        /// </summary>
        [Inject]
        private DashboardTasksViewModel ViewModel { get; set; }

        /// <summary>
        /// Every integer given to the builder is a fixed sequence number that Blazor's diffing uses
        /// to match frames between renders. They must stay constant and in increasing order, so any
        /// new frame needs a fresh number and must not reuse an existing one.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<SfGrid<InvestigationTaskTableRowModel>>(0);
            __builder.AddComponentParameter(1, "AllowPaging", (object) true);
            __builder.AddComponentParameter(2, "AllowFiltering", (object) true);
            __builder.AddComponentParameter(3, "AllowSorting", (object) true);
            __builder.AddAttribute(4, "ChildContent", (RenderFragment) (__builder2 =>
            {
              __builder2.OpenComponent<SfDataManager>(5);
              // With the custom adaptor setting, the data manager does not query a URL; it hands
              // each query to the adaptor component nested inside it.
              __builder2.AddComponentParameter(6, "Adaptor", (object) Adaptors.CustomAdaptor);
              __builder2.AddAttribute(7, "ChildContent", (RenderFragment) (__builder3 =>
              {
                __builder3.OpenComponent<CometApiAdaptor<InvestigationTaskTableRowModel>>(8);
                // Because the adaptor receives these methods as delegates, the grid's paging,
                // sorting and filtering requests reach GetPagedResult and GetFields without the
                // grid depending on the view model's type.
                __builder3.AddComponentParameter(9, "GetPagedModelMethod", (object) new System.Func<PagedRequestModel, Task<PagedModel<InvestigationTaskTableRowModel>>>(ViewModel.GetPagedResult));
                __builder3.AddComponentParameter(10, "GetFieldsMethod", (object) new System.Func<FieldRequestModel, Task<List<InvestigationTaskTableRowModel>>>(ViewModel.GetFields));
                __builder3.CloseComponent();
              }));
              __builder2.CloseComponent();
              __builder2.AddMarkupContent(11, "\r\n    ");
              __builder2.OpenComponent<GridPageSettings>(12);
              // This is the number of rows per page, so 20 matching tasks would be shown as pages
              // of 9, 9 and 2.
              __builder2.AddComponentParameter(13, "PageSize", (object) 9);
              __builder2.CloseComponent();
              __builder2.AddMarkupContent(14, "\r\n    ");
              __builder2.OpenComponent<GridFilterSettings>(15);
              // Menu filtering opens a popup per column, and the due-date column's FilterTemplate
              // supplies the content of that popup.
              __builder2.AddComponentParameter(16, "Type", (object) Syncfusion.Blazor.Grids.FilterType.Menu);
              __builder2.CloseComponent();
              __builder2.AddMarkupContent(17, "\r\n    ");
              __builder2.OpenComponent<GridColumns>(18);
              __builder2.AddAttribute(19, "ChildContent", (RenderFragment)(__builder3 =>
              {
                  __builder3.OpenComponent<GridColumn>(20);
                  // Field names must match properties of InvestigationTaskTableRowModel for the
                  // grid to bind, sort and filter the column.
                  __builder3.AddComponentParameter(21, "Field", (object)"Task");
                  __builder3.AddComponentParameter(22, "HeaderText", (object)Resources.InvestigateModule.Dashboard.Dashboard.Task);
                  __builder3.AddComponentParameter(23, "TextAlign", (object)(TextAlign.Left));
                  __builder3.AddComponentParameter(24, "Width", (object)"150");
                  __builder3.CloseComponent();
                  __builder3.AddMarkupContent(25, "\r\n        ");
                  __builder3.OpenComponent<GridColumn>(26);
                  __builder3.AddComponentParameter(27, "Field", (object)"InvestigationName");
                  __builder3.AddComponentParameter(28, "HeaderText", (object)Resources.InvestigateModule.Dashboard.Dashboard.Investigation);
                  __builder3.AddComponentParameter(29, "TextAlign", (object)(TextAlign.Left));
                  __builder3.AddComponentParameter(30, "Width", (object)"150");
                  __builder3.AddAttribute(31, "Template", (RenderFragment<object>)(context => (RenderFragment)(__builder4 =>
                      {
                          // The grid passes each row as object, so the cast recovers the typed row
                          // that holds both the id and the name.
                          InvestigationTaskTableRowModel action = context as InvestigationTaskTableRowModel;
                          __builder4.OpenComponent<NavLink>(32);
                          __builder4.AddComponentParameter(33, "class", (object)"primary-link");
                          // The link target is relative to the app base, so an InvestigationId of
                          // 42 leads to "sid-grid/42".
                          __builder4.AddComponentParameter(34, "href", (object)$"sid-grid/{action.InvestigationId}");
                          __builder4.AddAttribute(35, "ChildContent", (RenderFragment)(__builder5 =>
                          {
                              // The link text is the same InvestigationName value the column sorts
                              // and filters on, so the displayed text and the filtering agree.
                              __builder5.AddContent(36, action.InvestigationName);
                          }));
                          __builder4.CloseComponent();
                      })));
                  __builder3.CloseComponent();
                  __builder3.AddMarkupContent(37, "\r\n        ");
                  __builder3.OpenComponent<GridColumn>(38);
                  __builder3.AddComponentParameter(39, "Field", (object)"Date");
                  __builder3.AddComponentParameter(40, "HeaderText", (object)Resources.InvestigateModule.Dashboard.Dashboard.DueDate);
                  // The cell and the filter picker use the same shared format constant, so dates
                  // look identical in both places.
                  __builder3.AddComponentParameter(41, "Format", (object)FormatConstants.DateFormat);
                  __builder3.AddComponentParameter(42, "Type", (object)ColumnType.Date);
                  __builder3.AddComponentParameter(43, "TextAlign", (object)(TextAlign.Left));
                  __builder3.AddComponentParameter(44, "Width", (object)"130");
                  __builder3.AddAttribute(45, "FilterTemplate",
                    (RenderFragment<object>)(context => (RenderFragment)(__builder4 =>
                        {
                            __builder4.OpenComponent<Syncfusion.Blazor.Calendars.SfDatePicker<DateTime?>>(46);
                            // With editing turned off, a date can only be chosen from the calendar
                            // popup and cannot be typed.
                            __builder4.AddComponentParameter(47, "AllowEdit", (object)false);
                            __builder4.AddComponentParameter(48, "Format", (object)FormatConstants.DateFormat);
                            __builder4.AddComponentParameter(49, "Placeholder", (object)Resources.InvestigateModule.Dashboard.Dashboard.DueDate);
                            // These three parameters together form a two-way binding by hand: the
                            // picker reads the predicate's current Value, writes each selection
                            // back into it for the grid's filter to use, and uses the expression
                            // to identify the bound value.
                            __builder4.AddComponentParameter(50, "Value", (object)(context as PredicateModel<DateTime?>).Value);
                            __builder4.AddComponentParameter(51, "ValueChanged", (object)EventCallback.Factory.Create<DateTime?>(this, __value => (context as PredicateModel<DateTime?>).Value = __value));
                            __builder4.AddComponentParameter(52, "ValueExpression", (object)(Expression<Func<DateTime?>>)(() => (context as PredicateModel<DateTime?>).Value));
                            __builder4.CloseComponent();
                        })));
                  __builder3.CloseComponent();
                  __builder3.AddMarkupContent(53, "\r\n        ");
                  __builder3.OpenComponent<GridColumn>(54);
                  // AssignedTo is shown as plain text with no template, so the grid's default cell
                  // and filter are used.
                  __builder3.AddComponentParameter(55, "Field", (object)"AssignedTo");
                  __builder3.AddComponentParameter(56, "HeaderText", (object)Resources.InvestigateModule.Dashboard.Dashboard.AssignedTo);
                  __builder3.AddComponentParameter(57, "TextAlign", (object)(TextAlign.Left));
                  __builder3.AddComponentParameter(58, "Width", (object)"150");
                  __builder3.CloseComponent();
              }));
              __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
        }
    }
}
