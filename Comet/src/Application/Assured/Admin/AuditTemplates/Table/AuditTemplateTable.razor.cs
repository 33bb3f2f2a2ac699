/*
 * Code-behind for a Syncfusion grid of audit templates. On initialisation it rerenders whenever
 * the injected view model raises PropertyChanged, then lets the view model load its data. Column
 * chooser and search actions call straight through to the grid reference.
 */
using Comet.Model.AuditTemplate;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;

namespace Comet.Application.Assured.Admin.AuditTemplates.Table
{
    public partial class AuditTemplateTable : ComponentBase
    {
        private SfGrid<AuditTemplateModel> tableGrid;

        [Inject]
        private AuditTemplateTableViewModel ViewModel { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // InvokeAsync runs StateHasChanged on the component's dispatcher, because view model
            // events can fire outside the render context.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);

            await ViewModel.InitAsync();
        }

        private async Task OpenColumnChooser()
        {
            await this.tableGrid.OpenColumnChooserAsync();
        }

        public async Task SearchValueChange(ChangedEventArgs args)
        {
            // Passes the raw input text to the grid, which filters rows across its searchable
            // columns.
            await tableGrid.SearchAsync(args.Value);
        }
    }
}
