/*
 * Shows an admin-only login report, guarded by HasUserAdminPermissions. The page has a "Daily
 * Logins" card with two date pickers and a column chart, and a "Login History" grid of individual
 * logins. OnInitializedAsync awaits the view model's InitialiseData. Until UserLogs is non-null,
 * only the style block is rendered. Each date picker writes its value into ViewModel.Date through
 * ValueChanged. Its nested DatePickerEvents then calls OnDateChange, which asks the view model to
 * rebuild ChartModels and re-renders the page. The view model holds all page data; this class only
 * lays it out and forwards events.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Comet.Application.ViewModels;
using Comet.Common;
using Comet.Common.Constants;
using Comet.Model.UserLog;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Calendars;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Charts;
using Syncfusion.Blazor.Grids;

namespace Comet.Application.Pages;

[Route("/admin/user-reports"), HasUserAdminPermissions, Layout(typeof(MainLayout))]
public class UserReports : ComponentBase
{
  [Inject]
  private UserReportsViewModel ViewModel { get; set; }

  protected override void BuildRenderTree(RenderTreeBuilder builder)
  {
      // Blazor renders once before the awaited OnInitializedAsync completes, so at that point
      // UserLogs can still be null. The guard skips both cards until the data has loaded.
      if (ViewModel.UserLogs != null)
      {
          builder.OpenElement(0, "div");
          builder.AddAttribute(1, "class", "content-scrolling-container");

          builder.OpenElement(2, "div");
          builder.AddAttribute(3, "class", "row");
          builder.OpenElement(4, "div");
          builder.AddAttribute(5, "class", "col-md-12");
          builder.OpenComponent<SfCard>(6);
          builder.AddAttribute(7, "ChildContent", (RenderFragment)(card =>
          {
              card.OpenComponent<CardHeader>(8);
              card.AddComponentParameter(9, "Title", "Daily Logins");
              card.CloseComponent();

              card.OpenComponent<CardContent>(10);
              card.AddAttribute(11, "ChildContent", (RenderFragment)(content =>
              {
                  content.OpenElement(12, "div");
                  content.AddAttribute(13, "class", "row");

                  content.OpenElement(14, "div");
                  content.AddAttribute(15, "class", "ml-auto");
                  content.AddAttribute(16, "style", "width:200px; font-size: 14px; margin-right:10px");
                  // The Value, ValueChanged and ValueExpression triple is the expanded form of
                  // two-way binding to ViewModel.Date.From. ValueChanged only stores the date; the
                  // chart refresh comes from the ValueChange event wired in BuildDatePickerEvents.
                  content.OpenComponent<SfDatePicker<DateTime?>>(17);
                  content.AddComponentParameter(18, "Format", FormatConstants.DateFormat);
                  content.AddComponentParameter(19, "Value", ViewModel.Date.From);
                  content.AddComponentParameter(20, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => ViewModel.Date.From = value));
                  content.AddComponentParameter(21, "ValueExpression", (Expression<Func<DateTime?>>)(() => ViewModel.Date.From));
                  // Both pickers share this fragment. Its sequence numbers restart at 0 because
                  // sequence numbers are scoped to each fragment, not to the whole page.
                  content.AddAttribute(22, "ChildContent", (RenderFragment)BuildDatePickerEvents);
                  content.CloseComponent();
                  content.CloseElement();

                  content.OpenElement(23, "div");
                  content.AddAttribute(24, "style", "width:200px; font-size: 14px; margin-right:10px");
                  // This picker mirrors the one above but binds ViewModel.Date.To, giving the end
                  // of the range.
                  content.OpenComponent<SfDatePicker<DateTime?>>(25);
                  content.AddComponentParameter(26, "Format", FormatConstants.DateFormat);
                  content.AddComponentParameter(27, "Value", ViewModel.Date.To);
                  content.AddComponentParameter(28, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => ViewModel.Date.To = value));
                  content.AddComponentParameter(29, "ValueExpression", (Expression<Func<DateTime?>>)(() => ViewModel.Date.To));
                  content.AddAttribute(30, "ChildContent", (RenderFragment)BuildDatePickerEvents);
                  content.CloseComponent();
                  content.CloseElement();

                  content.CloseElement();

                  content.OpenComponent<SfChart>(31);
                  content.AddAttribute(32, "ChildContent", (RenderFragment)(chart =>
                  {
                      chart.OpenComponent<ChartPrimaryXAxis>(33);
                      // A category axis spaces each chart model's Category label evenly, whatever
                      // the label's text is.
                      chart.AddComponentParameter(34, "ValueType", Syncfusion.Blazor.Charts.ValueType.Category);
                      chart.CloseComponent();

                      chart.OpenComponent<ChartPrimaryYAxis>(35);
                      // An interval of 1 puts a tick at every whole login count, for example 0, 1,
                      // 2, 3 when the busiest category has 3 logins.
                      chart.AddComponentParameter(36, "Interval", 1d);
                      chart.CloseComponent();

                      chart.OpenComponent<ChartTooltipSettings>(37);
                      chart.AddComponentParameter(38, "Enable", true);
                      chart.CloseComponent();

                      chart.OpenComponent<ChartSeriesCollection>(39);
                      chart.AddAttribute(40, "ChildContent", (RenderFragment)(series =>
                      {
                          series.OpenComponent<ChartSeries>(41);
                          series.AddComponentParameter(42, "DataSource", ViewModel.ChartModels);
                          // XName, YName and PointColorMapping are property names on the chart
                          // models. They are looked up by string, so a rename on the model
                          // silently breaks the chart.
                          series.AddComponentParameter(43, "XName", "Category");
                          series.AddComponentParameter(44, "YName", "Count");
                          // Both values are fractions of each category's slot. Bars take 70% of
                          // the slot width, with 20% spacing between adjacent series columns.
                          series.AddComponentParameter(45, "ColumnSpacing", 0.2);
                          series.AddComponentParameter(46, "ColumnWidth", 0.7);
                          series.AddComponentParameter(47, "Type", ChartSeriesType.Column);
                          series.AddComponentParameter(48, "PointColorMapping", "Colour");
                          series.CloseComponent();
                      }));
                      chart.CloseComponent();
                  }));
                  content.CloseComponent();
              }));
              card.CloseComponent();
          }));
          builder.CloseComponent();
          builder.CloseElement();
          builder.CloseElement();

          builder.OpenElement(49, "div");
          builder.AddAttribute(50, "class", "row mt-1");
          builder.OpenElement(51, "div");
          builder.AddAttribute(52, "class", "col-md-12");
          builder.OpenComponent<SfCard>(53);
          builder.AddComponentParameter(54, "CssClass", "report-card");
          builder.AddAttribute(55, "ChildContent", (RenderFragment)(card =>
          {
              card.OpenComponent<CardHeader>(56);
              card.AddComponentParameter(57, "Title", "Login History");
              card.CloseComponent();

              card.OpenComponent<CardContent>(58);
              card.AddAttribute(59, "ChildContent", (RenderFragment)(content =>
              {
                  content.OpenElement(60, "div");
                  content.AddAttribute(61, "class", "report-card");
                  // Grid Height 100% combines with the report-card class on the card and this
                  // wrapper, whose height is set in the style block at the end.
                  content.OpenComponent<SfGrid<UserLogModel>>(62);
                  content.AddComponentParameter(63, "DataSource", ViewModel.UserLogs);
                  content.AddComponentParameter(64, "AllowSorting", true);
                  content.AddComponentParameter(65, "AllowPaging", true);
                  content.AddComponentParameter(66, "Height", "100%");
                  content.AddAttribute(67, "ChildContent", (RenderFragment)(grid =>
                  {
                      grid.OpenComponent<GridSortSettings>(68);
                      grid.AddAttribute(69, "ChildContent", (RenderFragment)(sortSettings =>
                      {
                          sortSettings.OpenComponent<GridSortColumns>(70);
                          sortSettings.AddAttribute(71, "ChildContent", (RenderFragment)(sortColumns =>
                          {
                              sortColumns.OpenComponent<GridSortColumn>(72);
                              // This sets only the initial order, newest login first; the user can
                              // re-sort from the column headers.
                              sortColumns.AddComponentParameter(73, "Field", "Created");
                              sortColumns.AddComponentParameter(74, "Direction", SortDirection.Descending);
                              sortColumns.CloseComponent();
                          }));
                          sortSettings.CloseComponent();
                      }));
                      grid.CloseComponent();

                      grid.OpenComponent<GridPageSettings>(75);
                      // Ten rows per page, so 25 logs show as pages of 10, 10 and 5.
                      grid.AddComponentParameter(76, "PageSize", 10);
                      grid.CloseComponent();

                      grid.OpenComponent<GridColumns>(77);
                      grid.AddAttribute(78, "ChildContent", (RenderFragment)(columns =>
                      {
                          columns.OpenComponent<GridColumn>(79);
                          columns.AddComponentParameter(80, "Field", "UserName");
                          columns.AddComponentParameter(81, "HeaderText", "Name");
                          columns.AddComponentParameter(82, "TextAlign", TextAlign.Right);
                          columns.AddComponentParameter(83, "Width", "150");
                          columns.CloseComponent();

                          columns.OpenComponent<GridColumn>(84);
                          columns.AddComponentParameter(85, "Field", "Created");
                          columns.AddComponentParameter(86, "HeaderText", "Date");
                          columns.AddComponentParameter(87, "TextAlign", TextAlign.Right);
                          columns.AddComponentParameter(88, "Width", "120");
                          // The Template replaces the raw Created value with the model's
                          // DateString for display. Sorting and the initial sort still use the
                          // Created field.
                          columns.AddAttribute(89, "Template", (RenderFragment<object>)(context => cell =>
                          {
                              // The grid passes each row to the template as object, so it is cast
                              // back to UserLogModel to read DateString.
                              var log = context as UserLogModel;
                              cell.OpenElement(90, "div");
                              cell.AddContent(91, log.DateString);
                              cell.CloseElement();
                          }));
                          columns.CloseComponent();
                      }));
                      grid.CloseComponent();
                  }));
                  content.CloseComponent();
                  content.CloseElement();
              }));
              card.CloseComponent();
          }));
          builder.CloseComponent();
          builder.CloseElement();
          builder.CloseElement();

          builder.CloseElement();
      }
      // The style block sits outside the UserLogs guard with its own sequence number, so it
      // renders on every pass, including the first render before data arrives.
      builder.AddMarkupContent(92, "<style>\r\n    .report-card {\r\n        height: 100%;\r\n    }\r\n</style>");
  }

  /// <summary>
  /// Wraps a DatePickerEvents component as the child content of each date picker. This is how the
  /// picker's ValueChange event is connected to OnDateChange.
  /// </summary>
  private void BuildDatePickerEvents(RenderTreeBuilder builder)
  {
      builder.OpenComponent<DatePickerEvents<DateTime?>>(0);
      // The handler ignores the event arguments. SetChartModel takes none, so the new range can
      // only reach the view model through the ValueChanged callbacks set on each picker.
      builder.AddComponentParameter(1, "ValueChange", EventCallback.Factory.Create<ChangedEventArgs<DateTime?>>(this, OnDateChange));
      builder.CloseComponent();
  }

  protected override async Task OnInitializedAsync()
  {
      // The first render happens while this await is pending. When it completes, Blazor re-renders
      // automatically and the UserLogs guard lets the cards appear.
      await ViewModel.InitialiseData();
  }

  /// <summary>
  /// Because the method returns void, the EventCallback treats it as synchronous. It re-renders as
  /// soon as the handler reaches its first await, before SetChartModel finishes.
  /// </summary>
  private async void OnDateChange(ChangedEventArgs<DateTime?> args)
  {
      await ViewModel.SetChartModel();
      // This explicit StateHasChanged runs after the await, so the chart shows the rebuilt
      // ChartModels instead of the data from before the change.
      StateHasChanged();
  }
}
