/*
 * Backs an admin list of audit criteria: InitAsync subscribes to the service's AuditCriterias
 * stream and then asks the service to refresh, so the list arrives through OnNextAuditCriterias.
 * Create, edit and delete each open a modal through the modal service and, on a usable answer,
 * pass the change to the audit criteria service, which holds the data. The subscription lives in
 * subscriptionSink until Dispose.
 */
using System.Reactive.Disposables;

using Comet.Model.AuditCriteria;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;


namespace Comet.Application.Assured.Admin.AuditCriteria;
public class AuditCriteriasViewModel : ViewModelBase, IDisposable
{

    #region private variables

    IAuditCriteriaUiService auditCriteriaUiService;

    ICometModalUiService modalService;

    private AuditCriteriaUpdateModel auditCriteria;

    private IEnumerable<AuditCriteriaModel> auditCriterias;

    /// <summary>
    /// Holds the stream subscription made in InitAsync; disposing it ends list updates to this view
    /// model.
    /// </summary>
    readonly CompositeDisposable subscriptionSink = new();

    #endregion


    #region constructor

    public AuditCriteriasViewModel(IAuditCriteriaUiService auditCriteriaService, ICometModalUiService modalUiService)
    {
        auditCriteriaUiService = auditCriteriaService;
        auditCriteria = new();
        modalService = modalUiService;
    }

    #endregion

    #region public properties

    public IEnumerable<AuditCriteriaModel> AuditCriterias
    {
        get => auditCriterias;
        set => SetValue(ref auditCriterias, value);
    }

    #endregion

    #region public methods

    public void Dispose() => subscriptionSink.Dispose();

    public async Task InitAsync()
    {
        // Subscribing before the refresh lets the refreshed list reach OnNextAuditCriterias.
        subscriptionSink.Add(auditCriteriaUiService.AuditCriterias.Subscribe(OnNextAuditCriterias));
        await auditCriteriaUiService.RefreshAuditCriteriasAsync();
        auditCriteria = new();
    }

    public void OnNextAuditCriterias(List<AuditCriteriaModel> auditCriteriaModels)
    {
        auditCriterias = auditCriteriaModels;
    }

    public void OnNextAuditCriteria(AuditCriteriaUpdateModel updateModel)
    {
        auditCriteria = updateModel;
    }

    public async Task PostAuditCriteria(AuditCriteriaUpdateModel auditCriteria)
    {
        await auditCriteriaUiService.PostAuditCriteriaAsync(auditCriteria);
    }

    public async Task OpenCreateAuditCriteriaDialog()
    {
        auditCriteria = new();
        string tempAuditCriteriaName = string.Empty;
        string result = await modalService.ShowTextInputModalAsync("Create New Audit Criteria",
            tempAuditCriteriaName,
            "Audit Criteria Name");
        // An empty or null modal result posts nothing; otherwise the fresh model carries only the
        // typed name.
        if (!string.IsNullOrEmpty(result))
        {
            auditCriteria.Name = result;
            await PostAuditCriteria(auditCriteria);
        }
    }

    public async Task EditAuditCriteria(Guid id)
    {
        AuditCriteriaUpdateModel audit = await auditCriteriaUiService.GetAuditCriteriaAsync(id);
        // The old name both titles the modal and pre-fills its input, e.g. "Edit Audit Criteria
        // Safety" with "Safety" already in the box.
        string oldName = audit.Name;
        string result = await modalService.ShowTextInputModalAsync("Edit Audit Criteria " + oldName, oldName, "Audit Criteria Name");
        // Blank or whitespace-only input leaves the record unchanged.
        if (!string.IsNullOrWhiteSpace(result))
        {
            audit.Name = result;
            await auditCriteriaUiService.UpdateAuditCriteriaAsync(id,audit);
        }
    }

    public async Task ShowDeleteAuditCriteriaDialog(Guid id)
    {
        // The record is fetched here only to put its name in the confirmation title.
        AuditCriteriaUpdateModel audit = await auditCriteriaUiService.GetAuditCriteriaAsync(id);
        var result = await modalService.ConfirmYesNoAsync("Delete Criteria " + audit.Name +"?", "Are you sure you want to delete this Audit Criteria?");
        await ConfirmDelete(result, id);        
    }

    public async Task ConfirmDelete(bool result, Guid auditId)
    {
        // Only a yes answer deletes; the working model is reset either way.
        if(result)
        {
           await auditCriteriaUiService.DeleteAuditCriteriaAsync(auditId);
        }
        auditCriteria = new();
    }

    #endregion
}
