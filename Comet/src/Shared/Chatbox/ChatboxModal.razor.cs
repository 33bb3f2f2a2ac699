/*
 * Hosts a comment dialog for one entity. On first initialisation it hooks re-rendering to the
 * injected view model's change notices. It then initialises that view model with the given comment
 * service and entity id, and disposes the view model along with the component.
 */
using System;
using System.Threading.Tasks;
using Comet.Common.Constants;
using Comet.DialogSystem;
using Comet.Model.Models.Comment;
using Comet.Resources;
using Comet.UiServices.Interface;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Popups;

namespace Comet.Shared.Chatbox
{
    public partial class ChatboxModal : ComponentBase, IDisposable
    {
        [Parameter] 
        public ModalDialogReference ModalDialogReference { get; set; } = null!;

        [Parameter]
        public ICommentUiService commentUiService { get; set; }
        
        [Parameter]
        public Guid EntityId { get; set; }
        
        [Parameter]
        public bool Disabled { get; set; }

        [Inject] 
        private ChatboxModalViewModel ViewModel { get; set; }
        
         protected override async Task OnInitializedAsync()
        {
            // InvokeAsync runs StateHasChanged on the renderer's dispatcher, since notices may
            // come from other threads; hooking it before Init lets changes made during Init
            // redraw.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);

            await ViewModel.Init(commentUiService, EntityId);

        }

        private void beforeOpen(BeforeOpenEventArgs args)
        {
            args.MaxHeight = null;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            ViewModel?.Dispose();
        }
    }
}
