/*
 * Renders an editable grid of hours worked per affected party, with a total footer and a
 * Delete/Cancel/Save toolbar. The component passes OnChanges to the view model's InitAsync and
 * gives it Location and Month each time parameters are set. It re-renders whenever the view model
 * raises PropertyChanged. A spinner stands in for the grid while IsLoading is true. Cell templates
 * read previous-month hours and the per-party update model from the view model by AffectedPartyId.
 * Edits are written straight onto that model and reported through OnHoursEntered, and the toolbar
 * buttons call the view model's Save, Cancel and delete-dialog methods.
 */
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Comet.Model.Location;
using Comet.Model.Models.AffectedParty;
using System.Linq.Expressions;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Spinner;
namespace Comet.Application.IncidentManagement.Admin.HoursWorked.HoursWorkedTable;

[Layout(typeof(MainLayout))]
public class HoursWorkedTable : ComponentBase, IDisposable
{
    [Inject]
    private HoursWorkedTableViewModel? ViewModel { get; set; }

    /// <summary>
    /// Supplied by the parent. When it is false, Cancel and Save are disabled.
    /// </summary>
    [Parameter] public bool HasChanges { get; set; }

    /// <summary>
    /// This component never invokes the callback; it is handed to the view model in InitAsync.
    /// </summary>
    [Parameter] public EventCallback<bool> OnChanges { get; set; }
    [Parameter] public LocationTreeModel? Location { get; set; }
    [Parameter] public DateOnly Month { get; set; }
    protected override async Task OnInitializedAsync()
    {
        // The handler is attached before InitAsync is awaited, so property changes raised while
        // loading (such as IsLoading) already re-render.
        ViewModel!.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
        await ViewModel!.InitAsync(OnChanges);
    }

    /// <summary>
    /// On first render Blazor calls this only after OnInitializedAsync has completed, and again
    /// each time the parent re-renders this component. Location may be null, and an unset Month is
    /// default(DateOnly).
    /// </summary>
    protected override void OnParametersSet()
    {
        ViewModel!.OnParametersSet(Location, Month);
    }

    public void Dispose()
    {
        ViewModel?.Dispose();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SfCard>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(cardBuilder =>
        {
            cardBuilder.OpenComponent<CardContent>(0);
            cardBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(contentBuilder =>
            {
                // The grid and the spinner sit in regions with different sequence numbers, so
                // switching IsLoading replaces one subtree with the other instead of diffing them
                // against each other.
                if (!ViewModel!.IsLoading)
                {
                    contentBuilder.OpenRegion(0);
                    RenderGrid(contentBuilder);
                    contentBuilder.CloseRegion();
                }
                else
                {
                    contentBuilder.OpenRegion(1);
                    RenderSpinner(contentBuilder);
                    contentBuilder.CloseRegion();
                }
            }));
            cardBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderGrid(RenderTreeBuilder builder)
    {
        // Each grid row is an AffectedPartyModel from the view model's AffectedParties list.
        builder.OpenComponent<SfGrid<AffectedPartyModel>>(0);
        builder.AddAttribute(1, "DataSource", ViewModel!.AffectedParties);
        builder.AddAttribute(2, "Height", "100%");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(gridBuilder =>
        {
            gridBuilder.OpenRegion(0);
            RenderAggregates(gridBuilder);
            gridBuilder.CloseRegion();

            gridBuilder.OpenRegion(1);
            RenderToolbar(gridBuilder);
            gridBuilder.CloseRegion();

            gridBuilder.OpenRegion(2);
            RenderColumns(gridBuilder);
            gridBuilder.CloseRegion();
        }));
        builder.CloseComponent();
    }

    private void RenderAggregates(RenderTreeBuilder builder)
    {
        // Both aggregate columns are Custom and their footer templates ignore the aggregate
        // context. The Name footer shows a fixed label, and the Hours footer shows the view
        // model's TotalHoursWorked, so the total comes from the view model and not from summing
        // the grid cells.
        builder.OpenComponent<GridAggregates>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(aggregatesBuilder =>
        {
            aggregatesBuilder.OpenComponent<GridAggregate>(0);
            aggregatesBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(aggregateBuilder =>
            {
                aggregateBuilder.OpenComponent<GridAggregateColumns>(0);
                aggregateBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(columnsBuilder =>
                {
                    columnsBuilder.OpenComponent<GridAggregateColumn>(0);
                    columnsBuilder.AddAttribute(1, "Field", "Name");
                    columnsBuilder.AddAttribute(2, "Type", AggregateType.Custom);
                    columnsBuilder.AddAttribute(3, "FooterTemplate", (RenderFragment<object>)(context => footerBuilder =>
                    {
                        footerBuilder.AddMarkupContent(0, "<div class=\"font-weight-bold\">Total Hours Worked</div>");
                    }));
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridAggregateColumn>(4);
                    columnsBuilder.AddAttribute(5, "Field", "Hours");
                    columnsBuilder.AddAttribute(6, "Type", AggregateType.Custom);
                    columnsBuilder.AddAttribute(7, "FooterTemplate", (RenderFragment<object>)(context => footerBuilder =>
                    {
                        footerBuilder.OpenElement(0, "div");
                        footerBuilder.AddAttribute(1, "class", "font-weight-bold");
                        footerBuilder.AddContent(2, ViewModel!.TotalHoursWorked);
                        footerBuilder.CloseElement();
                    }));
                    columnsBuilder.CloseComponent();
                }));
                aggregateBuilder.CloseComponent();
            }));
            aggregatesBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderToolbar(RenderTreeBuilder builder)
    {
        builder.OpenComponent<GridTemplates>(0);
        // The toolbar is rendered through the grid's ToolbarTemplate, so it sits inside the grid.
        builder.AddAttribute(1, "ToolbarTemplate", (RenderFragment<object>)(context => toolbarBuilder =>
        {
            toolbarBuilder.OpenComponent<SfToolbar>(0);
            toolbarBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(toolbarContentBuilder =>
            {
                toolbarContentBuilder.OpenComponent<ToolbarItems>(0);
                toolbarContentBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(itemsBuilder =>
                {
                    itemsBuilder.OpenRegion(0);
                    // Delete is disabled when the view model reports no hours worked, while Cancel
                    // and Save depend only on the parent's HasChanges. Each item gets its own
                    // region because RenderToolbarItem restarts its numbering at 0.
                    RenderToolbarItem(itemsBuilder, ToolbarButton("Delete Worked Hours", !ViewModel!.HasHoursWorked, ViewModel.ShowDeleteWorkedHoursDialog));
                    itemsBuilder.CloseRegion();

                    itemsBuilder.OpenRegion(1);
                    RenderToolbarItem(itemsBuilder, ToolbarButton("Cancel", !HasChanges, ViewModel!.Cancel));
                    itemsBuilder.CloseRegion();

                    itemsBuilder.OpenRegion(2);
                    RenderToolbarItem(itemsBuilder, ToolbarButton("Save", !HasChanges, ViewModel!.Save, isPrimary: true));
                    itemsBuilder.CloseRegion();
                }));
                toolbarContentBuilder.CloseComponent();
            }));
            toolbarBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Wraps a prepared button fragment in a right-aligned Button toolbar item.
    /// </summary>
    private static void RenderToolbarItem(RenderTreeBuilder builder, RenderFragment template)
    {
        builder.OpenComponent<ToolbarItem>(0);
        builder.AddAttribute(1, "Type", Syncfusion.Blazor.Navigations.ItemType.Button);
        builder.AddAttribute(2, "Align", Syncfusion.Blazor.Navigations.ItemAlign.Right);
        builder.AddAttribute(3, "Template", template);
        builder.CloseComponent();
    }

    /// <summary>
    /// Returns a fragment that captures text, disabled state and handler. The two branches of
    /// isPrimary use separate sequence numbers (2 and 3), as Blazor's diff needs a fixed number for
    /// each source position. Only the non-primary buttons get the mr-2 margin.
    /// </summary>
    private RenderFragment ToolbarButton(string text, bool disabled, Func<Task> onClick, bool isPrimary = false) => builder =>
    {
        builder.OpenComponent<SfButton>(0);
        builder.AddAttribute(1, "Disabled", disabled);
        if (isPrimary)
        {
            builder.AddAttribute(2, "IsPrimary", true);
        }
        else
        {
            builder.AddAttribute(3, "CssClass", "mr-2");
        }
        // Making this component the callback receiver means ComponentBase re-renders it after the
        // handler's task completes.
        builder.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(0, text)));
        builder.CloseComponent();
    };

    private void RenderColumns(RenderTreeBuilder builder)
    {
        builder.OpenComponent<GridColumns>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(columnsBuilder =>
        {
            columnsBuilder.OpenComponent<GridColumn>(0);
            columnsBuilder.AddAttribute(1, "Field", "Name");
            columnsBuilder.AddAttribute(2, "Width", "40%");
            columnsBuilder.AddAttribute(3, "HeaderText", "Affected Party");
            columnsBuilder.CloseComponent();

            columnsBuilder.OpenComponent<GridColumn>(4);
            columnsBuilder.AddAttribute(5, "Field", "PreviousMonthHours");
            columnsBuilder.AddAttribute(6, "HeaderText", "Previous month");
            columnsBuilder.AddAttribute(7, "Width", "26%");
            columnsBuilder.AddAttribute(8, "Template", (RenderFragment<object>)(context => cellBuilder =>
            {
                // Looked up by the row's AffectedPartyId. A null result shows the text "No logged
                // hours" instead of a number.
                int? previousMonthHours = ViewModel!.GetPreviousMonthHours((context as AffectedPartyModel)!.AffectedPartyId);
                cellBuilder.OpenElement(0, "span");
                cellBuilder.AddContent(1, previousMonthHours.HasValue ? previousMonthHours : "No logged hours");
                cellBuilder.CloseElement();
            }));
            columnsBuilder.CloseComponent();

            columnsBuilder.OpenComponent<GridColumn>(9);
            columnsBuilder.AddAttribute(10, "Field", "Hours");
            columnsBuilder.AddAttribute(11, "HeaderText", "Hours");
            columnsBuilder.AddAttribute(12, "Width", "26%");
            columnsBuilder.AddAttribute(13, "Template", (RenderFragment<object>)(context => cellBuilder =>
            {
                // The per-party update model is captured by the closures below, so edits go onto
                // that object directly. Value, ValueChanged and ValueExpression together do by
                // hand what @bind-Value would do.
                var hoursWorked = ViewModel!.GetHoursWorkedUpdateModel((context as AffectedPartyModel)!.AffectedPartyId);
                cellBuilder.OpenComponent<SfNumericTextBox<int?>>(0);
                cellBuilder.AddAttribute(1, "Placeholder", "Input hours");
                cellBuilder.AddAttribute(2, "Min", (int?)0);
                cellBuilder.AddAttribute(3, "ShowSpinButton", false);
                // Besides ValueChanged writing Hours, the onchange attribute calls OnHoursEntered
                // with the same update model.
                cellBuilder.AddAttribute(4, "onchange", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, () => ViewModel.OnHoursEntered(hoursWorked)));
                cellBuilder.AddAttribute(5, "Value", hoursWorked.Hours);
                cellBuilder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => hoursWorked.Hours = value));
                cellBuilder.AddAttribute(7, "ValueExpression", (Expression<Func<int?>>)(() => hoursWorked.Hours));
                cellBuilder.CloseComponent();
            }));
            columnsBuilder.CloseComponent();

            columnsBuilder.OpenComponent<GridColumn>(14);
            columnsBuilder.AddAttribute(15, "Field", "Actions");
            columnsBuilder.AddAttribute(16, "Width", "8%");
            columnsBuilder.AddAttribute(17, "Template", (RenderFragment<object>)(context => cellBuilder =>
            {
                var affectedParty = (context as AffectedPartyModel)!;
                // previousMonthHours only chooses the "enabled" or "disabled" class. The click
                // callback is attached in both cases, so CopyPreviousMonthHours receives clicks
                // for rows without previous hours as well.
                int? previousMonthHours = ViewModel!.GetPreviousMonthHours(affectedParty.AffectedPartyId);
                cellBuilder.OpenElement(0, "div");
                cellBuilder.AddAttribute(1, "class", previousMonthHours.HasValue ? "enabled" : "disabled");
                cellBuilder.OpenComponent<SfIcon>(2);
                cellBuilder.AddAttribute(3, "Size", IconSize.Large);
                cellBuilder.AddAttribute(4, "Name", IconName.Copy);
                cellBuilder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.CopyPreviousMonthHours(affectedParty.AffectedPartyId)));
                cellBuilder.CloseComponent();
                cellBuilder.CloseElement();
            }));
            columnsBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private static void RenderSpinner(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // The fixed 200px height gives the spinner space while no grid is rendered.
        builder.AddAttribute(1, "style", "height: 200px");
        builder.OpenComponent<SfSpinner>(2);
        builder.AddAttribute(3, "Size", "60");
        builder.AddAttribute(4, "Visible", true);
        builder.CloseComponent();
        builder.CloseElement();
    }
}
