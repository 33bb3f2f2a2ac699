/*
 * Glossary terms table component fed by an injected view model. It subscribes to PropertyChanged
 * before awaiting InitAsync, so the terms and the loaded flag assigned while loading each cause a
 * re-render.
 */
using System;
using System.Threading.Tasks;
using Comet.Shared.Abstractions;
using Comet.Model.Models.GlossaryTerm;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Grids;
using Comet.Application.Investigation.Services.Interfaces;

namespace Comet.Shared.HelpGlossaryTerms
{
    public partial class HelpGlossaryTermsTable : ComponentBase
    {
        [Inject] private HelpGlossaryTermsTableViewModel ViewModel { get; set; }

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
