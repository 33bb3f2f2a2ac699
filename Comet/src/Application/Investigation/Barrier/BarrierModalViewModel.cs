/*
 * Holds the form state for the barrier dialog and performs the save. Init records the dialog
 * reference and the barrier being edited. SaveBarrier validates through EditContext, calls the
 * barrier UI service to create or update, and then closes the dialog, while CloseModal cancels it.
 */
using Comet.DialogSystem;
using Comet.Model.Models;
using Comet.Model.Models.Barrier;
using Comet.Services.Interface;
using Comet.Shared;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Threading.Tasks;

namespace Comet.Application.Investigation.Barrier
{
    public class BarrierModalViewModel : ViewModelBase
    {
        private readonly IInvestigationBarrierUiService investigationBarrierUiService;
        private ModalDialogReference modalDialogReference;
        private Guid barrierId;
        private BarrierUpdateModel updateModel;
        private EditContext editContext;
        private bool isEdit;

        public BarrierModalViewModel(IInvestigationBarrierUiService investigationBarrierUiService)
        {
            this.investigationBarrierUiService = investigationBarrierUiService;
            // The EditContext is built around this one model instance. Init fills that same
            // instance rather than replacing it, and replacing BarrierUpdateModel would need a new
            // EditContext to keep validation pointed at the new model.
            BarrierUpdateModel = new BarrierUpdateModel();
            EditContext = new EditContext(BarrierUpdateModel);
        }

        public BarrierUpdateModel BarrierUpdateModel { get => updateModel; set => SetValue(ref updateModel, value, true); }

        public EditContext EditContext { get => editContext; set => SetValue(ref editContext, value, true); }

        public bool IsEdit { get => isEdit; set => SetValue(ref isEdit, value); }


        public void Init(ModalDialogReference modal, BarrierDisplayModel barrier = null)
        {
            modalDialogReference = modal;
            // Add mode applies when barrier is null or its BarrierId is Guid.Empty. In edit mode,
            // barrierId is kept for the later UpdateBarrier call.
            barrierId = barrier?.BarrierId ?? Guid.Empty;
            IsEdit = barrierId != Guid.Empty;
            if (IsEdit)
            {
                BarrierUpdateModel.Name = barrier?.Name;
                BarrierUpdateModel.Reference = barrier?.Reference;
            }
        }

        public void CloseModal()
        {
            modalDialogReference.Cancel();
        }

        public async Task SaveBarrier()
        {
            // When validation fails, nothing is sent and the dialog stays open. An exception from
            // the service also skips Close.
            if (EditContext.Validate())
            {
                if (IsEdit)
                {
                    await investigationBarrierUiService.UpdateBarrier(barrierId, BarrierUpdateModel);
                }
                else
                {
                    await investigationBarrierUiService.CreateBarrier(BarrierUpdateModel);
                }
                modalDialogReference.Close();
            }

        }
    }
}
