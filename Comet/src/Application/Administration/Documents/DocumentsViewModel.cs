/*
 * Backs the documents admin page. InitAsync subscribes to the service's Documents stream and then
 * asks the service to load. Each list the stream pushes replaces Documents, with a null list
 * turned into an empty one, and SetValue raises the change notification. Uploads, edits and
 * deletes are handed to the document service or the modal service. A delete runs only after a yes
 * answer. The subscription is kept in a CompositeDisposable that Dispose releases.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Common;
using Comet.Model.Models;
using Comet.Services;
using Comet.Services.Interface;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using Comet.Model.Models.Document;
using Comet.Shared.Components.Uploader;
using Comet.Shared.Abstractions;

namespace Comet.Application.Administration.Documents
{
  public class DocumentsViewModel : ViewModelBase, IDisposable
  {
    private readonly IDocumentUiService documentUiService;
    private readonly ICometModalUiService cometModalUiService;
    /// <summary>
    /// Holds the Documents subscription. Disposing it stops the service's pushes from reaching this
    /// view model.
    /// </summary>
    private readonly CompositeDisposable subscriptionSink = new CompositeDisposable();
    private List<DocumentModel> documents = new List<DocumentModel>();
    private List<DocumentModel> uploads;

    public DocumentsViewModel(IDocumentUiService documentUiService,
      ICometModalUiService cometModalUiService)
    {
      this.documentUiService = documentUiService;
      this.cometModalUiService = cometModalUiService;
    }

    public List<DocumentModel> Documents
    {
      get => documents;
      private set => SetValue(ref documents, value);
    }

    /// <summary>
    /// Returned as a single comma-separated string of dotted extensions.
    /// </summary>
    public string AllowedExtensions => ".bmp, .gif, .jpeg, .jpg, .tex, .xls, .xlsx, .doc, .docx, .odt, .txt, .pdf, .png, .pptx, .ppt, .rtf, .avi, .mov, .mpg, .mpeg, .mp4, .wmv, .flv, .f4v, .mp3, .wma, .wav, .acc, .m4a, .flac";

    public void Dispose() => subscriptionSink.Dispose();

    public async Task InitAsync()
    {
      // Subscribing before the load means a list that LoadDocumentsAsync publishes is received by
      // OnNextDocuments.
      subscriptionSink.Add(documentUiService.Documents.Subscribe(OnNextDocuments));
      await documentUiService.LoadDocumentsAsync();
    }

    /// <summary>
    /// A null push becomes an empty list, so bindings to Documents never see null.
    /// </summary>
    private void OnNextDocuments(List<DocumentModel> documents) => Documents = documents ?? new List<DocumentModel>();

    public async Task OnFileUploadAsync(UploadFormEventArgs args)
    {
      // Only the uploaded content is sent; no document id goes with it.
      await documentUiService.UploadFileAsync(args.Content);
    }

    public async Task OnFileRemoveAsync(RemovingEventArgs args)
    {
      foreach (var file in args.FilesData)
      {
        var document = uploads.FirstOrDefault(d => d.Name == file.Name);
        if (document != null) 
          await documentUiService.DeleteDocumentAsync(document.DocumentId);
      }
    }

    /// <summary>
    /// Only the document's id is passed to the modal service.
    /// </summary>
    public Task ShowEditDialogAsync(DocumentModel document) => cometModalUiService.ShowDocumentModal(document.DocumentId);
    public async Task ShowDeleteDialogAsync(DocumentModel document)
    {
      // The delete call runs only on a true answer; a false answer leaves the document untouched.
      var result = await cometModalUiService.ConfirmYesNoAsync("Delete Document", $"Are you sure you want to delete \"{document.Name}\"? This action cannot be undone.");
      if (result) await documentUiService.DeleteDocumentAsync(document.DocumentId);
    }

    public async Task ExportToExcelAsync(SfGridExcelExportService<DocumentModel> exportService)
    {
      // The file name ends with the current local date as two-digit day, month and year.
      var exportProperties = new ExcelExportProperties
      {
        FileName = $"COMETRootApp_Resources_Export_{DateTime.Now:ddMMyy}.xlsx"
      };

      await exportService.ExportToExcelAsync(exportProperties);
    }
  }
}
