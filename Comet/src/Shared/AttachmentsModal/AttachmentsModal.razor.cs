/*
 * Blazor modal component that delegates attachment state to an injected view model. On
 * initialization it subscribes to the view model's change notifications so the component
 * re-renders, then initializes the view model with the parent id, UI service and read-only flag.
 * Disposing the component disposes the view model.
 */
using System;
using System.Threading.Tasks;
using Comet.Common.Constants;
using Comet.DialogSystem;
using Comet.Model.Models.Attachment;
using Comet.Resources.InvestigateModule.Investigation.Investigation;
using Comet.Services.Interface;
using Comet.Shared.Components.Uploader;
using Comet.Shared.Components.Uploader.CometLinkUploader;
using Comet.Shared.Components.Uploader.CometUploader;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Grids;

namespace Comet.Shared.AttachmentsModal
{
    public partial class AttachmentsModal : ComponentBase, System.IDisposable
    {
        [Parameter] public ModalDialogReference ModalDialogReference { get; set; }

        [Parameter] public Guid ParentEntityId { get; set; }
        [Parameter] public IAttachmentsUiService UiService { get; set; }

        [Parameter] public string ParentEntity { get; set; }

        [Parameter] public bool ReadOnly { get; set; }

        [Inject] private AttachmentsModalViewModel ViewModel { get; set; }

        [Inject] private IJSRuntime jsRuntime { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Subscribed before InitAsync so changes raised during loading also re-render;
            // InvokeAsync moves StateHasChanged onto the renderer's dispatcher in case the event
            // fires off it.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);

            // Parameters are read only here, so later parameter changes don't reach the view
            // model.
            await ViewModel.InitAsync(ParentEntityId, UiService, ReadOnly);

            await base.OnInitializedAsync();
        }

        public void Dispose()
        {
            ViewModel?.Dispose();
        }
    }
}
