/*
 * Hosts a modal that shows an investigation's barriers in a Syncfusion grid and hands all data
 * work to an injected view model. On initialization it subscribes to the view model's change
 * notifications, then loads the barriers for the given investigation id. Grid command button
 * clicks are routed by button type to the view model's inline edit, save, cancel or delete
 * operations.
 */
using Comet.Common.Constants;
using Comet.DialogSystem;
using Comet.Helpers;
using Comet.Model.InvestigationBarrier;
using Comet.Resources.Common;
using Comet.Resources.InvestigateModule.Investigation.SidGrid;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using System;
using System.Threading.Tasks;

namespace Comet.Application.Investigation.InvestigationBarriersModal
{
    [Layout(typeof(MainLayout))]
    public partial class InvestigationBarriersModal
    {
        /// <summary>
        /// Contains data about the modal
        /// </summary>
        [Parameter]
        public ModalDialogReference ModalDialogReference { get; set; }

        /// <summary>
        /// Identifier for Investigation
        /// </summary>
        [Parameter]
        public Guid InvestigationId { get; set; }

        /// <summary>
        /// View model injection
        /// </summary>
        [Inject]
        InvestigationBarriersModalViewModel ViewModel { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // InvokeAsync runs StateHasChanged on the renderer's context, because change events
            // may arrive from async view-model work; subscribing before InitAsync lets changes
            // raised while loading re-render the modal too.
            ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
            await ViewModel.InitAsync(InvestigationId);
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Command Click Handler
        /// </summary>
        public async Task CommandClickHandler(CommandClickEventArgs<InvestigationBarrierModel> args)
        {
            // RowData is the barrier of the clicked row, which edit and save receive whole.
            var model = args.RowData;

            switch (args.CommandColumn.Type)
            {                
                case CommandButtonType.Edit:
                    ViewModel.EnableInlineEditBarrier(model);
                    break;
                // A command button with no built-in type lands here and deletes the row's barrier
                // by its id alone.
                case CommandButtonType.None:
                    await ViewModel.DeleteBarrier(model.InvestigationBarrierId);
                    break;                
                case CommandButtonType.Save:
                    await ViewModel.SaveInlineEdit(model);
                    break;
                case CommandButtonType.Cancel:
                    ViewModel.CancelInlineEdit();
                    break;
                // Other command types leave the grid and view model untouched.
                default:
                    break;
            }
        }
    }
}
