/*
 * Hands the finding, dialog reference and actions flag to an injected view model, re-renders this
 * dialog whenever that view model raises a property change, and disposes the view model along with
 * the component.
 */
using System;
using System.Threading.Tasks;
using Comet.DialogSystem;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Shared;
using Microsoft.AspNetCore.Components;

namespace Comet.Application.Assured.FindingModal
{
    [Layout(typeof(MainLayout))]
    public partial class FindingDialog : IDisposable
    {
        [Inject]
        private FindingDialogViewModel ViewModel { get; set; }
        
        [Parameter]
        public ModalDialogReference ModalDialogReference { get; set; }
        
        [Parameter]
        public AuditSectionQuestionFindingModel Finding { get; set; }
        
        [Parameter]
        public bool ShowActions { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // InvokeAsync runs StateHasChanged on the renderer's synchronization context, so
            // change events raised from another thread can still trigger a re-render.
            ViewModel.PropertyChanged += (sender, e) => InvokeAsync(StateHasChanged);
            await ViewModel.InitAsync(Finding, ModalDialogReference, ShowActions);
        }

        public void Dispose()
        {
            ViewModel.Dispose();
        }
    }
}
