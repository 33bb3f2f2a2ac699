/*
 * Drives an admin screen for audit finding types. InitAsync subscribes to the service's list and
 * single-item streams and then asks it to load all types, so the streams, not return values, fill
 * FindingTypes and FindingType. Add, edit and delete open modals and pass confirmed changes to the
 * service. FindingTypeName is shared by the modals and both stream handlers, so its value depends
 * on which of them ran last.
 */
#region

using System.Reactive.Disposables;

using Comet.Model.AuditFindingType;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

using Microsoft.AspNetCore.Components.Forms;


#endregion

namespace Comet.Application.Assured.Admin.AuditFindingTypes;
public class AuditFindingTypesViewModel : ViewModelBase, IDisposable
{

    readonly IAuditFindingTypeUiService auditFindingTypeUiService;

    readonly ICometModalUiService cometModalUiService;

    readonly CompositeDisposable subscriptionSink = new();

    List<AuditFindingTypeModel> findingTypes;

    AuditFindingTypeUpdateModel findingType;

    string findingTypeName;


    /// <summary>
    /// Used in each modal's title and input label, e.g. "Add Finding Type".
    /// </summary>
    private readonly string modalText = "Finding Type";

    public AuditFindingTypesViewModel(IAuditFindingTypeUiService auditFindingTypeUiService,
        ICometModalUiService cometModalUiService)
    {
        this.auditFindingTypeUiService = auditFindingTypeUiService;
        this.cometModalUiService = cometModalUiService;
    }

    #region Public Properties

    public List<AuditFindingTypeModel> FindingTypes
    {
        get => findingTypes;
        set => SetValue(ref findingTypes, value);
    }

    public AuditFindingTypeUpdateModel FindingType
    {
        get => findingType;
        set => SetValue(ref findingType, value);
    }

    public string FindingTypeName
    {
        get => findingTypeName;
        set => SetValue(ref findingTypeName, value);
    }

    public EditContext EditContext { get; set; }

    #endregion

    #region Public Methods

    public async Task InitAsync()
    {
        subscriptionSink.Add(auditFindingTypeUiService.FindingTypes.Subscribe(OnNextFindingTypes));
        subscriptionSink.Add(auditFindingTypeUiService.FindingType.Subscribe(OnNextFindingType));

        await SetState();
    }
    public async Task ShowAddDialog()
    {
        // The modal starts from the current FindingTypeName, which a list emission resets to null,
        // and its result replaces that name even when empty.
        FindingTypeName = await cometModalUiService.ShowTextInputModalAsync("Add " + modalText, FindingTypeName, modalText);
        if (!string.IsNullOrEmpty(FindingTypeName))
        {
            // Records added here are sent with Deleted set to false.
            FindingType = new AuditFindingTypeUpdateModel { Name = FindingTypeName, Deleted = false };
            await auditFindingTypeUiService.AddFindingType(FindingType);
        }
    }
    public async Task ShowEditDialog(Guid auditFindingTypeId)
    {
        // The modal below is pre-filled from FindingTypeName, so the loaded name appears only if
        // the service's FindingType stream has emitted it, through OnNextFindingType, before this
        // await ends.
        await auditFindingTypeUiService.LoadFindingType(auditFindingTypeId);
        FindingTypeName = await cometModalUiService.ShowTextInputModalAsync("Edit " + modalText, FindingTypeName, modalText);
        if (!string.IsNullOrEmpty(FindingTypeName))
        {
            // Copies the edited name into the last emitted FindingType before that model is sent.
            ApplyFormFields();

            await auditFindingTypeUiService.UpdateFindingType(auditFindingTypeId, FindingType);
        }
    }

    public async Task ShowDeleteDialog(Guid auditFindingTypeId)
    {
        var result = await cometModalUiService.ConfirmYesNoAsync("Delete " + modalText, "Are you sure you wish to delete " + modalText + ", this action cannot be undone");
        if (result)
        {
            await auditFindingTypeUiService.DeleteFindingType(auditFindingTypeId);
        }
    }
    #endregion

    #region Private Methods

    void OnNextFindingTypes(List<AuditFindingTypeModel> findingTypes)
    {
        FindingTypes = findingTypes;
        // Clearing the name after each list update keeps an old value from pre-filling the next
        // Add modal.
        FindingTypeName = default;
    }

    void OnNextFindingType(AuditFindingTypeUpdateModel findingType)
    {
        FindingType = findingType;

        SetFormFields();
    }

    async Task SetState()
    {
        await auditFindingTypeUiService.LoadAllFindingTypes();
    }

    void SetFormFields()
    {
        FindingTypeName = FindingType.Name;
    }

    void ApplyFormFields()
    {
        FindingType.Name = FindingTypeName;
    }

    public void Dispose()
    {
        subscriptionSink?.Dispose();
    }

    #endregion

}
