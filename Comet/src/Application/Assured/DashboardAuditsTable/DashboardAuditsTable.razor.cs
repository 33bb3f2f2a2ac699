/*
 * Shows audits in a Syncfusion grid and keeps the data and status filter in an injected view
 * model. On initialization, the component subscribes to the view model's PropertyChanged event to
 * re-render and to its FilterChanged event to filter the grid. It then calls Init with the
 * archived and deleted flags. Toolbar handlers pass search text and the column chooser to the
 * grid, and ClearFilters resets both the view model and the grid.
 */
using Comet.Common.Constants;
using Comet.Model.Audit;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Calendars;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;

namespace Comet.Application.Assured.DashboardAuditsTable;

[Layout(typeof(Comet.Shared.MainLayout))]
public partial class DashboardAuditsTable : ComponentBase
{
    private SfGrid<AuditModel> table;
    /// <summary>
    /// Null until a non-null status filter arrives; after that, a null filter clears the grid's
    /// filtering.
    /// </summary>
    private string filter;

    private async Task ClearFilters()
    {
        ViewModel.ClearAuditFilter();
        await table.ClearFilteringAsync();
        await this.table.SearchAsync(null);
    }

    /// <inheritdoc />
    protected override void OnInitialized()
    {
        this.ViewModel.PropertyChanged += async (sender, e) =>
        {
            // InvokeAsync runs the re-render on the component's dispatcher, because the event may
            // be raised from elsewhere.
            await InvokeAsync(StateHasChanged);
        };
        this.ViewModel.FilterChanged += (sender, args) =>
        {
            this.AuditFilterHandler(args);
        };
        // Handlers are attached before Init, so changes raised during Init already reach the
        // component.
        ViewModel.Init(this.ArchivedTable, this.DeletedTable);
    }

    [Inject] private DashboardAuditsTableViewModel ViewModel { get; set; }

    [Parameter] public bool ArchivedTable { get; set; }

    [Parameter] public bool DeletedTable { get; set; }

    public void Dispose()
    {
        GC.SuppressFinalize(this);

        this.ViewModel.Dispose();
    }

    private async Task SearchValueChange(Syncfusion.Blazor.Inputs.ChangedEventArgs args)
    {
        await table.SearchAsync(args.Value);
    }

    private async Task ColumnChooser(Syncfusion.Blazor.Navigations.ClickEventArgs args)
    {
        await table.OpenColumnChooserAsync();
    }

    private void AuditFilterHandler(string incomingFilter)
    {
        if (incomingFilter is null)
        {
            if (filter != null)
                table.ClearFilteringAsync();

            return;
        }

        // Substring match on the status column, so rows whose status text contains the value stay
        // visible.
        table.FilterByColumnAsync("DisplayStatus", "contains", incomingFilter);
        filter = incomingFilter;
    }
}
