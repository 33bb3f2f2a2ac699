/*
 * Edits one document's details inside a modal dialog. InitAsync fetches the document by id,
 * falling back to an empty model. It copies the name, description and assured flag into bindable
 * properties and builds an EditContext over the model. SaveAsync copies those properties back into
 * the model, validates through that context, and only then sends the update. The dialog closes
 * only when the service returns a non-null result. InitAsync must run before SaveAsync or
 * OnFileUploadAsync, because both use the id, dialog reference and context it stores.
 */
using Microsoft.AspNetCore.Components.Forms;
using System.Threading.Tasks;
using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.DependencyInjection;
using Comet.Common;
using Comet.DialogSystem;
using Comet.Services.Interface;
using Syncfusion.Blazor.DropDowns;
using Comet.Model.Models;
using Comet.Shared.Abstractions;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.RichTextEditor;
using Syncfusion.Blazor.Spinner;
using Comet.Shared.Components.Uploader;
using Comet.Model.Models.Document;

namespace Comet.Application.Administration.Documents
{
  public class DocumentModalViewModel : ViewModelBase
  {
    private readonly IDocumentUiService documentUiService;
    /// <summary>
    /// Stored by InitAsync so that SaveAsync can close the dialog after a successful update.
    /// </summary>
    private ModalDialogReference modalDialogReference;
    private Guid documentId;
    private bool assuredDocument;
    private string name;
    private string description;

    public string Title => "Edit Resource";

    /// <summary>
    /// Placeholder over an empty object until InitAsync replaces it with a context bound to the
    /// loaded Document.
    /// </summary>
    public EditContext EditContext { get; private set; } = new EditContext(new object());
    public DocumentModel Document { get; private set; } = new DocumentModel();

    public DocumentModalViewModel(IDocumentUiService documentUiService)
    {
      this.documentUiService = documentUiService;
    }

    public string Name { get => name; set => SetValue(ref name, value); }
    public string Description { get => description; set => SetValue(ref description, value); }
    public bool AssuredDocument { get => assuredDocument; set => SetValue(ref assuredDocument, value); }

    public async Task InitAsync(ModalDialogReference modalDialogReference, Guid documentId)
    {
      this.modalDialogReference = modalDialogReference;
      this.documentId = documentId;

      var data = await documentUiService.GetDocumentAsync(documentId);
      // A null result becomes an empty DocumentModel, so the property copies below and the
      // EditContext always have an instance.
      Document = data ?? new DocumentModel();

      Name = Document.Name;
      Description = Document.Description;
      AssuredDocument = Document.AssuredDocument;

      // Rebuilt after Document is replaced, so that validation in SaveAsync checks the loaded
      // model and not the placeholder.
      EditContext = new EditContext(Document);
    }

    public async Task SaveAsync()
    {
      // Transfer input to the model
      Document.Name = Name;
      Document.Description = Description;
      Document.AssuredDocument = AssuredDocument;

      // The validators attached to the context read the model, which is why the values are copied
      // in first. An invalid result sends nothing and leaves the dialog open.
      var valid = EditContext.Validate();
      if (!valid) return;

      var updated = await documentUiService.UpdateDocumentAsync(documentId, Document);
      // A null result from the update leaves the dialog open with the user's input intact.
      if (updated != null) modalDialogReference.Close();
    }

    public async Task OnFileUploadAsync(UploadFormEventArgs args)
    {
      // The thumbnail is stored against the id that InitAsync recorded.
      await documentUiService.UploadThumbnailAsync(documentId, args.Content);
    }
  }
}
