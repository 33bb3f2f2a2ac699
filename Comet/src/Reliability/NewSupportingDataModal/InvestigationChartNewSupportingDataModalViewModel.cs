/*
 * Holds the description typed into the new-supporting-data dialog. Save closes the dialog with an
 * Ok result that carries that text back to whoever opened it.
 */
using Comet.DialogSystem;
using Comet.Shared.Abstractions;

namespace Comet.Reliability.NewSupportingDataModal;

public class InvestigationChartNewSupportingDataModalViewModel : ViewModelBase
{
    private ModalDialogReference modalDialogReference;
    private string description;

    public string Description
    {
        get => description;
        set => SetValue(ref description, value);
    }

    public void Init(ModalDialogReference modalDialogReference)
    {
        this.modalDialogReference = modalDialogReference;
    }

    /// <summary>
    /// Init must have supplied the dialog reference first.
    /// </summary>
    public void Save()
    {
        modalDialogReference.Close(ModalDialogResult.Ok(Description));
    }
}
