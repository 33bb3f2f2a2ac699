/*
 * Routed page listing a case's actions: it re-renders whenever the injected view model reports a
 * change, starts the view model with the route's CaseId, and disposes it with the page.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Comet.Blazor.Common.Common;
using Comet.Model.Action;
using Comet.Common.Constants;
using Timer = System.Threading.Timer;

namespace Comet.Application.IncidentManagement.Workflow.Step3
{
    [Route("/incidentmanagement/case/actions/{CaseId:guid}")]
    [HasIncidentManagementPermissionsAttribute]
    [Layout(typeof(CaseLayout))]
    public partial class CaseActions: ComponentBase, IDisposable
    {
        [Parameter]
        public Guid CaseId { get; set; }

        [Inject]
        private CaseActionsViewModel ViewModel { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // InvokeAsync runs StateHasChanged on the renderer's context, whichever thread raises
            // the event.
            ViewModel.PropertyChanged += (sender, e) => InvokeAsync(StateHasChanged);
            await ViewModel.InitAsync(CaseId);
        }

        public void Dispose() => ViewModel?.Dispose();

    }
}
