/*
 * Component code-behind for a modal dialog showing an investigation's audit log, rendered under
 * MainLayout. On initialisation it hooks the injected view model's property changes to a re-render
 * and loads data for InvestigationId. Disposing the component also disposes the view model.
 */
using Comet.Application.Investigation.InvestigationAuditLog;
using Comet.DialogSystem;
using Comet.Resources.InvestigateModule.Investigation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Comet.Common.Constants;
using Comet.Model.AuditLog;
using Syncfusion.Blazor.Grids;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Comet.Shared;
using Comet.Resources.Common;

namespace Comet.Application.Investigation.InvestigationAuditLog
{
    [Layout(typeof(MainLayout))]
    public partial class InvestigationAuditLogModal : ComponentBase, IDisposable
    {
        [Inject] private AuditLogModalViewModel ViewModel { get; set; }
        
        [Parameter]
        public ModalDialogReference ModalDialogReference { get; set; }

        [Parameter]
        public Guid InvestigationId { get; set; }

        protected override async Task OnInitializedAsync()
        {
            ViewModel.PropertyChanged += OnViewModelPropertyChanged;

            // The handler is attached before loading, so property changes raised during InitAsync
            // already trigger a re-render.
            await ViewModel.InitAsync(InvestigationId);
        }

        public void Dispose()
        {
            // The null-conditional call skips disposal when no view model was injected.
            ViewModel?.Dispose();
        }

        /// <summary>
        /// Any view model property change re-renders the dialog; InvokeAsync runs StateHasChanged
        /// on the component's dispatcher whichever thread raised the event.
        /// </summary>
        private async void OnViewModelPropertyChanged(object _, PropertyChangedEventArgs __)
        {
            await InvokeAsync(StateHasChanged);
        }
    }
}
