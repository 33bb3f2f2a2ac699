/*
 * Show wraps a component type and its parameters in a ModalDialogReference, appends it and raises
 * DialogsChanged; the reference is handed Remove, which takes it out and raises the event again.
 */
using System;
using System.Collections.Generic;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;

namespace Comet.DialogSystem.Services
{
    /// <summary>
    /// Keeps the open dialogs in the order they were opened; the ModalDialogHost renders them.
    /// </summary>
    public class ModalDialogService : IModalDialogService, IScopedService
    {
        private readonly List<ModalDialogReference> openDialogs = new List<ModalDialogReference>();

        public event Action DialogsChanged;

        /// <summary>
        /// Returns a fresh array on each read, so listeners can loop over it while dialogs open or
        /// close.
        /// </summary>
        public ModalDialogReference[] OpenDialogs => openDialogs.ToArray();

        public ModalDialogReference Show<TComponent>() where TComponent : IComponent
        {
            return Show<TComponent>(new ModalDialogParameters());
        }

        public ModalDialogReference Show<TComponent>(ModalDialogParameters parameters) where TComponent : IComponent
        {
            // Null parameters become an empty set, so the dialog always gets a parameters object.
            var dialog = new ModalDialogReference(typeof(TComponent), parameters ?? new ModalDialogParameters(), Remove);
            openDialogs.Add(dialog);
            DialogsChanged?.Invoke();
            return dialog;
        }

        private void Remove(ModalDialogReference dialog)
        {
            // List.Remove drops the first matching entry; an absent dialog changes nothing, yet
            // the event still fires.
            openDialogs.Remove(dialog);
            DialogsChanged?.Invoke();
        }
    }
}
