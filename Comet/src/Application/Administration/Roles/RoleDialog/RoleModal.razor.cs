/*
 * Blazor component for the role dialog: it passes its dialog reference and mode to the injected
 * view model when it initializes, and re-renders whenever the view model raises PropertyChanged.
 */
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.DialogSystem;
using Comet.Model.Models.Role;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;

namespace Comet.Application.Administration.Roles.RoleDialog
{
    [Layout(typeof(Shared.MainLayout))]
    public partial class RoleModal : ComponentBase, IDisposable
    {
        [Parameter]
        public ModalDialogReference ModalDialogReference { get; set; }

        [Parameter]
        public RoleModalMode Mode { get; set; }

        [Inject]
        private RoleModalViewModel ViewModel { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Subscribed before InitAsync so changes made while loading also re-render;
            // InvokeAsync runs StateHasChanged on the renderer's context.
            ViewModel.PropertyChanged += (sender, e) => InvokeAsync(StateHasChanged);
            await ViewModel.InitAsync(ModalDialogReference, Mode);
        }

        public void Dispose()
        {
            ViewModel?.Dispose();
        }
    }
}
