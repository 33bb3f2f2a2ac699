using System;
using Microsoft.AspNetCore.Components;

namespace Comet.DialogSystem.Services
{
    public interface IModalDialogService
    {
        /// <summary>
        /// Raised when a dialog opens or closes, so the ModalDialogHost re-renders.
        /// </summary>
        event Action DialogsChanged;

        ModalDialogReference[] OpenDialogs { get; }

        ModalDialogReference Show<TComponent>() where TComponent : IComponent;

        ModalDialogReference Show<TComponent>(ModalDialogParameters parameters) where TComponent : IComponent;
    }
}
