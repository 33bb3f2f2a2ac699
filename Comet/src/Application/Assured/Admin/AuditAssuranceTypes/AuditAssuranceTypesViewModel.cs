/*
 * Holds the assurance type list for the admin page and runs its create, edit and delete dialogs.
 * InitAsync subscribes to the UI service's AssuranceTypes stream and then asks the service to
 * load. Each list the stream emits replaces AssuranceTypes as a whole. The dialog methods only
 * call the service and never change the list themselves, so their effects appear only through a
 * later emission on that stream.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Reactive.Disposables;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Model.AuditType;

namespace Comet.Application.Assured.Admin.AuditAssuranceTypes;

public class AuditAssuranceTypesViewModel : ViewModelBase, IDisposable
{
    private readonly IAuditTypeUiService auditTypeUiService;
    private readonly ICometModalUiService cometModalUiService;

    /// <summary>
    /// The page binds this as the HTML attributes of the disabled Delete button, which gives that
    /// button a title tooltip.
    /// </summary>
    public Dictionary<string, object> HtmlAttributes = new Dictionary<string, object>
    {
        { "title", "This Assurance Type is allocated to an Audit and cannot be deleted." }
    };
    public AuditAssuranceTypesViewModel(IAuditTypeUiService auditTypeUiService, ICometModalUiService cometModalUiService)
    {
        this.auditTypeUiService = auditTypeUiService;
        this.cometModalUiService = cometModalUiService;
    }

    private List<AuditTypeModel> assuranceTypes;
    public List<AuditTypeModel> AssuranceTypes
    {
        get
        {
            return assuranceTypes;
        }
        set
        {
            // Set through the base class SetValue rather than the field directly, because the page
            // only re-renders on this view model's PropertyChanged event.
            SetValue(ref assuranceTypes, value);
        }
    }
    
    /// <summary>
    /// Collects the stream subscriptions so that Dispose ends all of them at once.
    /// </summary>
    private CompositeDisposable subscriptionSink = new CompositeDisposable();

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    public async Task InitAsync()
    {
        // The subscription is made before the load so that the list the load produces is not
        // missed.
        subscriptionSink.Add(auditTypeUiService.AssuranceTypes.Subscribe(OnNextAssuranceTypes));

        await auditTypeUiService.LoadAssuranceTypes();
    }

    /// <summary>
    /// Replaces the list reference instead of changing the existing list.
    /// </summary>
    public void OnNextAssuranceTypes(List<AuditTypeModel> incomingAssuranceTypes)
    {
        AssuranceTypes = incomingAssuranceTypes;
    }


    public async Task ShowCreateDialog()
    {
        var newName = await cometModalUiService.ShowTextInputModalAsync("Add Assurance Type", string.Empty, "Assurance Type Name");
        // A null result from the modal ends the flow. Any other string, including an empty one, is
        // used as the name.
        if (newName == null) return;

        var newModel = new AuditTypeModel
        {
            Name = newName,
        };

        await auditTypeUiService.CreateAssuranceType(newModel); ;
    }

    public async Task ShowEditDialog(Guid assuranceTypeId)
    {
        var updateModel = await auditTypeUiService.GetAssuranceType(assuranceTypeId);

        // The input is pre-filled with the current name.
        var newName = await cometModalUiService.ShowTextInputModalAsync("Edit Assurance Type", updateModel.Name, "Assurance Type Name");     
        if (newName == null) return;

        // The fetched model is changed in place and sent whole, so its other fields go back
        // exactly as they were fetched.
        updateModel.Name = newName;

        await auditTypeUiService.UpdateAuditType(assuranceTypeId, updateModel);
    }

    public async Task ShowDeleteConfirmationModalAsync(Guid assuranceTypeId)
    {
        // Any answer other than yes leaves the item untouched.
        if (!await cometModalUiService
                .ConfirmYesNoAsync("Delete Assurance Type", "Are you sure that you wish to delete this Assurance Type? This action cannot be undone."))
        {
            return;
        }
           
        await auditTypeUiService.DeleteAuditType(assuranceTypeId);
    }
}
