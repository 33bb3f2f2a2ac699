using System;
using System.Reflection;
using Comet.DialogSystem.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Comet.DialogSystem
{
    /// <summary>
    /// Renders every open dialog, each with its parameters and its ModalDialogReference. Placed
    /// once in the layout.
    /// </summary>
    public class ModalDialogHost : ComponentBase, IDisposable
    {
        [Inject] private IModalDialogService ModalDialogService { get; set; }

        protected override void OnInitialized()
        {
            ModalDialogService.DialogsChanged += OnDialogsChanged;
        }

        private void OnDialogsChanged()
        {
            InvokeAsync(StateHasChanged);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            foreach (var dialog in ModalDialogService.OpenDialogs)
            {
                builder.OpenComponent(0, dialog.ComponentType);
                builder.SetKey(dialog);
                foreach (var parameter in dialog.Parameters)
                {
                    builder.AddComponentParameter(1, parameter.Key, parameter.Value);
                }
                // A dialog that never closes itself may not take the reference. Its name is matched
                // regardless of case, as component parameters are.
                if (dialog.ComponentType.GetProperty(nameof(ModalDialogReference), BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance) != null)
                {
                    builder.AddComponentParameter(2, nameof(ModalDialogReference), dialog);
                }
                builder.CloseComponent();
            }
        }

        public void Dispose()
        {
            ModalDialogService.DialogsChanged -= OnDialogsChanged;
        }
    }
}
