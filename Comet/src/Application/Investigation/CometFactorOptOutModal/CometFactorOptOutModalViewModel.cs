/*
 * Backs a modal that asks for a required justification and closes the dialog with that text. Init
 * must run before Save, because it stores the dialog reference and builds the EditContext over the
 * current CreateModel. Save then validates through that context and closes the dialog with an Ok
 * result.
 */
using System.ComponentModel.DataAnnotations;
using Comet.DialogSystem;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;

namespace Comet.Application.Investigation.CometFactorOptOutModal;

public class CometFactorOptOutModalViewModel : ViewModelBase
{
    private OptOutModel createModel = new();
    private ModalDialogReference modalDialogReference;

    public OptOutModel CreateModel
    {
        get => createModel;
        set => SetValue(ref createModel, value);
    }

    public EditContext EditContext { get; private set; } = new(new object());

    public void Init(ModalDialogReference modalDialogReference)
    {
        this.modalDialogReference = modalDialogReference;

        // The context wraps the model instance present at this moment, so validation checks that
        // object.
        this.EditContext = new EditContext(this.CreateModel);
    }

    public void Save()
    {
        // When validation fails, nothing is closed and the modal stays open for correction.
        if (this.EditContext.Validate())
        {
            this.modalDialogReference.Close(ModalDialogResult.Ok(this.createModel.Justification));
        }
    }

    public class OptOutModel
    {
        [Required]
        public string Justification { get; set; }
    }
}
