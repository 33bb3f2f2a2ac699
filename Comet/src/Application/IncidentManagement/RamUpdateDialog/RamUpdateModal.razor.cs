/*
 * Code-behind for the RAM update modal that connects the injected view model to rendering. It
 * re-renders the component whenever the view model raises PropertyChanged. It also passes the
 * dialog reference to the view model, which Save and Cancel use to close.
 */
using System;
using System.Reactive.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Popups;
using Syncfusion.Blazor.Navigations;
using Microsoft.Extensions.Logging;
using Comet.Services.Interface;
using Comet.Shared;
using Comet.Model.RiskMatrix;
using Comet.DialogSystem;
using System.Reactive;
using Microsoft.AspNetCore.Components.Forms;
using Comet.Common.Enums;
using Comet.Shared.Abstractions;

namespace Comet.Application.IncidentManagement.RamUpdateDialog
{
    /// <summary>
    /// RAM Update Modal Code Behind
    /// </summary>
    [Layout(typeof(MainLayout))]
    public partial class RamUpdateModal : ComponentBase
    {
        [Inject]
        private RamUpdateModalViewModel ViewModel { get; set; }

        [Parameter]
        public ModalDialogReference ModalDialogReference { get; set; }

        [Parameter]
        public RiskMatrixCaseSnapshotModel RiskMatrixCaseSnapshot { get; set; }

        protected override void OnInitialized()
        {
            // InvokeAsync routes StateHasChanged onto the renderer's synchronization context,
            // because property changes can come from async continuations.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            // Init must run here, before any Save or Cancel, because both close through this
            // reference.
            ViewModel.Init(ModalDialogReference);
        }
    }
}
