/*
 * View model behind the add-consequence dialog. It binds an edit context to a new, empty update
 * model, and on save validates that context, sends the model to the consequences service and
 * closes the dialog. Init must be given the dialog reference before SaveConsequence or Close runs,
 * because both end by closing that reference.
 */
using System.Threading.Tasks;
using Comet.DialogSystem;
using Comet.Model.Consequence;
using Comet.Reliability.Services.Interfaces;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;

namespace Comet.Reliability.Consequences;

public class AddConsequencesModalViewModel : ViewModelBase
{
    private readonly IConsequencesUiService consequencesUiService;

    private ConsequenceUpdateModel consequence;
    private ModalDialogReference modalDialogReference;
    
    private EditContext editConsequenceContext;

    public AddConsequencesModalViewModel(IConsequencesUiService consequencesUiService)
    {
        this.consequencesUiService = consequencesUiService;
        consequence = new ConsequenceUpdateModel();
        EditConsequenceContext = new EditContext(consequence);
    }

    public ConsequenceUpdateModel Consequence
    {
        get => consequence;
        set => SetValue(ref consequence, value);
    }

    public EditContext EditConsequenceContext
    {
        get => editConsequenceContext;
        set => SetValue(ref editConsequenceContext, value);
    }

    public void Init(ModalDialogReference modalDialogReference)
    {
        this.modalDialogReference = modalDialogReference;
    }

    public async Task SaveConsequence()
    {
        // If the input is invalid, nothing is sent and the dialog stays open.
        if (EditConsequenceContext.Validate())
        {
            await consequencesUiService.CreateConsequence(Consequence);
            Close();
        }
    }

    public void Close()
    {
        modalDialogReference.Close();
    }
}
