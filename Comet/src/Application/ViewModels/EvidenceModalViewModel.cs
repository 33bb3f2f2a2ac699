/*
 * Backs an evidence modal dialog by validating an HFPostModel through an EditContext and closing
 * the dialog with one field of that model. Init must run before CheckEditContext or SaveAndClose,
 * because it creates the edit context and stores the dialog reference that both of them use.
 * Dispose releases the composite disposable.
 */
using Comet.Application.Investigation.HumanFactorsAnalysis;
using Comet.Common.Enums;
using Comet.Common.Extensions;
using Comet.DialogSystem;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.ComponentModel.DataAnnotations;
using System.Reactive.Disposables;

namespace Comet.Application.ViewModels
{
    public class EvidenceModalViewModel : ViewModelBase, IDisposable
    {
        private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();
        public EditContext EvidenceModalEditContext { get; set; }

        public HFPostModel HFPostModel { get; set; }
        public ModalDialogReference ModalDialogReference { get; set; }

        public bool CheckEditContext()
        {
            return this.EvidenceModalEditContext.Validate();
        }

        public void Dispose()
        {
            this.subscriptionSink.Dispose();
        }

        public void Init(
            HFPostModel model,
            ModalDialogReference modalInstance)
        {
            HFPostModel = model;
            ModalDialogReference = modalInstance;

            // The edit context wraps the same model instance the dialog edits, so validation sees
            // the user's current values.
            EvidenceModalEditContext = new EditContext(model);
        }

        public void SaveAndClose()
        {
            bool isValid = CheckEditContext();

            // An invalid form leaves the dialog open for correction. A valid one returns
            // FailureStageDecisionLogic as the Ok result.
            if (isValid)
                ModalDialogReference.Close(ModalDialogResult.Ok(HFPostModel.FailureStageDecisionLogic));
        }
    }
}
