/*
 * Backs the add/edit hazard dialog. A Guid.Empty id opens it in create mode with a blank model,
 * and any other id loads the existing hazard through the hazard UI service and switches the title
 * to edit. Validation runs through an EditContext bound to the current Hazard. Save sends a create
 * or update to the service only when validation passes, then closes the dialog reference given at
 * init. InitAsync must run before Save, since the dialog reference and the id are stored only
 * there.
 */
using Comet.Model.Hazard;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components.Forms;
using IModalDialogReference = Comet.DialogSystem.ModalDialogReference;

namespace Comet.Application.Administration.Hazards;

public class HazardsModalViewModel : ViewModelBase
{
    private readonly IHazardUiService hazardUiService;

    private HazardUpdateModel hazard;
    private EditContext editHazardContext;
    private IModalDialogReference modalDialogReference;
    private bool isEdit;
    private Guid hazardId;
    private string title;

    public HazardsModalViewModel(IHazardUiService hazardUiService)
    {
        this.hazardUiService = hazardUiService;
        Hazard = new HazardUpdateModel();
        // The constructor gives the view a valid blank model and context, so it can render before
        // InitAsync finishes.
        EditHazardContext = new EditContext(Hazard);
        Title = Resources.InvestigateModule.Admin.Hazards.Hazards.AddHazard;
    }

    public HazardUpdateModel Hazard
    {
        get => hazard;
        set => SetValue(ref hazard, value);
    }

    public EditContext EditHazardContext
    {
        get => editHazardContext;
        set => SetValue(ref editHazardContext, value);
    }

    public bool IsEdit
    {
        get => isEdit;
        set => SetValue(ref isEdit, value);
    }

    public string Title
    {
        get => title;
        set => SetValue(ref title, value);
    }

    public async Task InitAsync(Guid hazardId, IModalDialogReference modalDialogReference)
    {
        this.modalDialogReference = modalDialogReference;
        this.hazardId = hazardId;

        // Example: Guid.Empty gives create mode and keeps the blank model and add title, while any
        // other id gives edit mode and triggers the lookup below.
        isEdit = hazardId != Guid.Empty;
        if (IsEdit)
        {
            Hazard = await hazardUiService.GetHazardById(hazardId);
            Title = Resources.InvestigateModule.Admin.Hazards.Hazards.EditHazard;
        }

        // Rebuilt after the possible reload so validation tracks the model object now held in
        // Hazard, not the blank one made in the constructor.
        EditHazardContext = new EditContext(Hazard);
    }

    public async Task Save()
    {
        if (!IsEdit)
        {
            await CreateHazard();
        }
        else
        {
            await UpdateHazard();
        }
    }

    public async Task CreateHazard()
    {
        // When validation fails, nothing is sent to the service and the dialog stays open.
        if (EditHazardContext.Validate()) {
            await hazardUiService.CreateHazard(Hazard);
            modalDialogReference.Close();
        }
    }

    public async Task UpdateHazard()
    {
        if (EditHazardContext.Validate()) {
            await hazardUiService.UpdateHazard(hazardId, Hazard);
            modalDialogReference.Close();
        }
    }
}
