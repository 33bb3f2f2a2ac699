/*
 * Root-cause documents table component. It subscribes to its view model's PropertyChanged first
 * and then awaits InitAsync, so the documents and the loaded flag set while loading re-render the
 * view.
 */
using System;
using System.Threading.Tasks;
using Comet.Model.Models.Document;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Grids;

namespace Comet.Shared.HelpRootAppDocuments
{
    public partial class HelpRootAppDocumentsTable : ComponentBase
    {
        [Inject] private HelpRootAppDocumentsTableViewModel ViewModel { get; set; }

        protected override async Task OnInitializedAsync()
        {
            ViewModel.PropertyChanged += async (sender, e) =>
            {
                await InvokeAsync(StateHasChanged);
            };

            await ViewModel.InitAsync();
        }
    }
}
