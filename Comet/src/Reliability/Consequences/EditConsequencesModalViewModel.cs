/*
 * View model behind the edit-consequence dialog. The constructor binds an edit context to an empty
 * placeholder model. InitAsync stores the dialog reference and the id, fetches the stored
 * consequence, rebuilds the edit context around it and then raises ConsequenceIsLoaded.
 * EditConsequence validates that context and, if it is valid, sends the edited model under the
 * stored id and closes the dialog. InitAsync must finish before EditConsequence or Close is used.
 */
using System;
using System.Threading.Tasks;
using Comet.DialogSystem;
using Comet.Model.Consequence;
using Comet.Reliability.Services.Interfaces;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;

namespace Comet.Reliability.Consequences;

public class EditConsequencesModalViewModel : ViewModelBase
{
    private readonly IConsequencesUiService consequencesUiService;

    private Guid consequenceId;
    private bool consequenceIsLoaded;
    private ConsequenceUpdateModel consequence;
    private ModalDialogReference modalDialogReference;
    
    private EditContext editConsequenceContext;

    public EditConsequencesModalViewModel(IConsequencesUiService consequencesUiService)
    {
        this.consequencesUiService = consequencesUiService;
        consequence = new ConsequenceUpdateModel();
        EditConsequenceContext = new EditContext(consequence);
    }

    public Guid ConsequenceId
    {
        get => consequenceId;
        set => SetValue(ref consequenceId, value);
    }

    public bool ConsequenceIsLoaded
    {
        get => consequenceIsLoaded;
        set => SetValue(ref consequenceIsLoaded, value);
    }

    public ConsequenceUpdateModel Consequence
    {
        get => consequence;
        set => SetValue(ref consequence, value);
    }

    public ModalDialogReference ModalDialogReference
    {
        get => modalDialogReference;
        set => SetValue(ref modalDialogReference, value);
    }

    public EditContext EditConsequenceContext
    {
        get => editConsequenceContext;
        set => SetValue(ref editConsequenceContext, value);
    }

    public async Task EditConsequence()
    {
        if (EditConsequenceContext.Validate())
        {
            // The field holds the same object as Consequence, which is the instance the edit
            // context validated.
            await consequencesUiService.UpdateConsequence(ConsequenceId, consequence);

            Close();
        }
    }

    public async Task InitAsync(ModalDialogReference modalDialogReference, Guid consequenceId)
    {
        this.modalDialogReference = modalDialogReference;
        ConsequenceId = consequenceId;
        Consequence = await consequencesUiService.GetConsequenceById(consequenceId);
        // An EditContext stays tied to the model it was created with, so the constructor's context
        // still points at the discarded placeholder and must be replaced.
        EditConsequenceContext = new EditContext(Consequence);
        // Set last, once both the model and its context are in place.
        ConsequenceIsLoaded = true;
    }

    public void Close()
    {
        modalDialogReference.Close();
    }
}
