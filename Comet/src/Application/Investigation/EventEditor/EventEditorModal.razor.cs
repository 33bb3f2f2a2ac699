/*
 * Blazor dialog component that binds an injected view model to a modal. On initialization it first
 * subscribes to the view model's change notifications so each one re-renders the component, then
 * passes the dialog reference and the read-only and grid flags to the view model. Disposing the
 * component disposes the view model.
 */
using System;
using Comet.Application.Investigation.InvestigationBarriers;
using Comet.Application.Investigation.InvestigationDocuments;
using Comet.Application.Investigation.InvestigationTasks;
using Comet.Common.Constants;
using Comet.Common.Enums;
using Comet.DialogSystem;
using Comet.Model;
using Comet.Resources.Common;
using Comet.Resources.InvestigateModule.Investigation.SidGrid;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Inputs;
using EventHandler = System.EventHandler;
using Color = System.Drawing.Color;

namespace Comet.Application.Investigation.EventEditor;

[Layout(typeof(Shared.MainLayout))]
public partial class EventEditorModal : IDisposable
{
    [Parameter] public ModalDialogReference ModalDialogReference { get; set; }

    [Inject] private EventEditorViewModel ViewModel { get; set; }
    [Parameter] public bool IsReadOnly { get; set; }
    [Parameter] public bool IsOnSidGrid { get; set; }

    protected override void OnInitialized()
    {
        // InvokeAsync runs the re-render on the component's renderer context, so notifications
        // raised from other threads are handled too.
        ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
        // Parameters are already assigned when OnInitialized runs, so Init gets the caller's
        // values.
        ViewModel.Init(ModalDialogReference, IsReadOnly, IsOnSidGrid);
    }
    
    public void Dispose()
    {
        ViewModel.Dispose();
    }
}
