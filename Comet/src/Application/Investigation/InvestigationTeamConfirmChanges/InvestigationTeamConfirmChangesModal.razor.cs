/*
 * A Blazor component that hands its InvestigationId parameter to an injected view model for
 * loading, re-renders whenever that view model reports a property change, and disposes the view
 * model when the component is disposed.
 */
using Comet.DialogSystem;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using System;
using Syncfusion.Blazor.Popups;
using System.Threading.Tasks;
using System.ComponentModel;
using Comet.Shared;

namespace Comet.Application.Investigation.InvestigationTeamConfirmChanges
{
    [Layout(typeof(MainLayout))]
    public partial class InvestigationTeamConfirmChangesModal : ComponentBase, IDisposable
    {
        [Inject]
        InvestigationTeamConfirmChangesModalViewModel ViewModel { get; set; }
        [Parameter]
        public ModalDialogReference ModalDialogReference { get; set; }
        [Parameter]
        public Guid InvestigationId { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // This subscribes before InitAsync so that changes raised during loading also
            // re-render. InvokeAsync moves StateHasChanged onto the renderer's context.
            ViewModel.PropertyChanged += async (object sender, PropertyChangedEventArgs e) => await InvokeAsync(StateHasChanged);
            // Parameters are assigned before OnInitializedAsync runs, so InvestigationId already
            // holds the value given by the caller.
            await ViewModel.InitAsync(InvestigationId);
        }

        public void Dispose()
        {
            ViewModel?.Dispose();
        }
    }
}
