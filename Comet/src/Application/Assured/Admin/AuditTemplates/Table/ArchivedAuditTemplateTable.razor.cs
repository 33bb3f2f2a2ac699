using Comet.Common.Constants;
using Comet.Model.AuditTemplate;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Navigations;

namespace Comet.Application.Assured.Admin.AuditTemplates.Table
{
    public partial class ArchivedAuditTemplateTable
    {
        #region Members

        /// <summary>
        /// Syncfusion grid component of the archived templates
        /// </summary>
        private SfGrid<AuditTemplateModel> tableGrid;

        /// <summary>
        /// OnInitalizedAsync
        /// </summary>
        /// <returns></returns>
        protected override async Task OnInitializedAsync()
        {
            // The view model raises PropertyChanged outside Blazor's render cycle, so
            // StateHasChanged is marshalled through InvokeAsync onto the renderer's dispatcher;
            // calling it directly from another thread would throw.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);

            // Subscribe before InitAsync so changes raised while loading the archived templates
            // still trigger a re-render.
            await ViewModel.InitAsync();
        }

        /// <summary>
        /// Event of the button to open the column chooser
        /// </summary>
        /// <returns></returns>
        private async Task OpenColumnChooser() => await tableGrid.OpenColumnChooserAsync();

        /// <summary>
        /// Searches the grid with the entered text
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public async Task SearchValueChange(ChangedEventArgs args) => await tableGrid.SearchAsync(args.Value);
        #endregion

        /// <summary>
        /// ViewModel
        /// </summary>
        [Inject]
        private ArchivedAuditTemplateTableViewModel ViewModel { get; set; }
    }
}
