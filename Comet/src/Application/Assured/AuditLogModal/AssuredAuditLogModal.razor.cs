/*
 * Modal dialog code-behind that passes its AuditId to the audit log view model, re-renders on
 * every view model property change, and disposes the view model along with the dialog.
 */
using System;
using System.Threading.Tasks;
using Comet.DialogSystem;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Grids;

namespace Comet.Application.Assured.AuditLogModal
{
    [Layout(typeof(MainLayout))]
    public partial class AssuredAuditLogModal : IDisposable
    {
        #region Properties

        [Inject]
        private AssuredAuditLogModalViewModel ViewModel { get; set; }

        [Parameter]
        public ModalDialogReference ModalDialogReference { get; set; }

        [Parameter]
        public Guid AuditId { get; set; }


        #endregion Properties
        
        protected override async Task OnInitializedAsync()
        {
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            
            // The handler is attached first so the log loaded here redraws the dialog.
            await ViewModel.InitAsync(AuditId);
        }

        public void Dispose()
        {
            ViewModel?.Dispose();
        }
    }
}
