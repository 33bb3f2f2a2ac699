using Comet.DialogSystem;
using Comet.Model.AuditSectionQuestion;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Comet.Application.Assured.AuditFindings.Sections.CreateQuestion;

/// <summary>
/// View model for the CreateQuestion modal.
/// </summary>
public class CreateQuestionModalViewModel : ViewModelBase, ICreateQuestionModalViewModel
{
    private readonly IAuditStateUiService auditStateUiService;
    private readonly IQuestionUiService questionUiService;

    private Guid auditId;
    private AuditSectionQuestionCreateModel createModel;
    private EditContext? editContext;

    public AuditSectionQuestionCreateModel CreateModel { get => createModel; set => SetValue(ref createModel, value); }

    private ModalDialogReference? modalDialogReference;

    public EditContext EditContext { get => editContext; set => SetValue(ref editContext, value); }

    public CreateQuestionModalViewModel(IQuestionUiService questionUiService, IAuditStateUiService auditStateUiService)
    {
        this.questionUiService = questionUiService;
        this.auditStateUiService = auditStateUiService;

        CreateModel = new AuditSectionQuestionCreateModel();
        // The edit context is bound to this model instance; replacing CreateModel later without a
        // new EditContext would validate the old model.
        EditContext = new EditContext(CreateModel);
    }

    /// <summary>
    /// Initializes the view model for the CreateQuestion modal.
    /// </summary>
    /// <param name="modalDialogReference">Modal dialog reference</param>
    /// <param name="auditId">Audit ID</param>
    /// <param name="auditSectionId">Section ID</param>
    public void Init(ModalDialogReference modalDialogReference, Guid auditId, Guid auditSectionId)
    {
        // Init must run before SaveChanges, since closing the modal uses this reference.
        this.modalDialogReference = modalDialogReference;

        this.auditId = auditId;

        // The section ID is set on the same model the edit context wraps, so validation sees it.
        CreateModel.AuditSectionId = auditSectionId;
    }

    /// <summary>
    /// Submits the current edit context for saving.
    /// This method should be called when the user has finished making changes and wants to save them.
    /// </summary>
    /// <returns>A task that completes when the save operation is complete.</returns>
    public async Task SaveChanges()
    {
        // Validation failure leaves the modal open with its messages shown and sends nothing to
        // the service.
        if (!EditContext.Validate())
        {
            return;
        }

        // The question must be created before the audit reloads, or the reload would not include
        // it.
        await questionUiService.CreateQuestion(CreateModel);

        // The audit is reloaded so the section tabs pick up the new question before the modal
        // closes.
        await auditStateUiService.LoadCurrentAuditAsync(auditId, false);

        // Closing comes last, so an exception from creating or reloading keeps the modal open with
        // its input intact.
        modalDialogReference.Close();
    }

    // The following methods are explicitly implemented to use the base class's implementation.
    // By explicitly implementing these methods, it is possible to restrict access to only those
    // that are intended to be used by the consumer of the view model, Interface.

    void ICreateQuestionModalViewModel.DisableChangeTracking()
    {
        DisableChangeTracking();
    }

    void ICreateQuestionModalViewModel.EnableChangeTracking(params string[] propertyNames)
    {
        EnableChangeTracking(propertyNames);
    }

    bool ICreateQuestionModalViewModel.IsAnyTrackedPropertyDirty()
    {
        return IsAnyTrackedPropertyDirty();
    }

    bool ICreateQuestionModalViewModel.IsDirty(string propertyName)
    {
        return IsDirty(propertyName);
    }

    void ICreateQuestionModalViewModel.ResetChanges()
    {
        ResetChanges();
    }
}
