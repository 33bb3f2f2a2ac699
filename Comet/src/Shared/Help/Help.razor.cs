/*
 * Authorized /help page that renders from an injected view model.
 */
using System;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Grids;

namespace Comet.Shared.Help
{
    [Authorize]
    [Layout(typeof(AdminLayout))]
    [Route("/help")]
    public partial class Help : ComponentBase
    {
        [Inject] private HelpViewModel ViewModel { get; set; }

        protected override void OnInitialized()
        {
            // The handler is attached before Init so flags set during Init trigger a re-render;
            // InvokeAsync runs StateHasChanged on the renderer's dispatcher.
            ViewModel.PropertyChanged += async (sender, e) =>
                {
                    await InvokeAsync(StateHasChanged);
                };

            ViewModel.Init();
        }
    }
}
