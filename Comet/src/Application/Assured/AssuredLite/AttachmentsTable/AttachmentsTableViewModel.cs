/*
 * Holds the document list for the currently selected finding. InitAsync subscribes to the
 * investigation service's current-finding stream to capture the finding id, and to the finding
 * service's document stream to fill FindingDocuments. It then asks the finding service to load the
 * documents for that id. A download fetches a document's bytes from the finding service and passes
 * them to a browser-side function through JavaScript interop.
 */
using System.Threading.Tasks;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Model.AuditSectionQuestionFindingDocument;
using Comet.Shared.Abstractions;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;

namespace Comet.Application.Assured.AssuredLite.AttachmentsTable;

public class AttachmentsTableViewModel : ViewModelBase, IDisposable
{
    private readonly IInvestigationStateUiService investigationStateUiService;

    private readonly IFindingUiService findingUiService;
    private readonly IJSRuntime jsRuntime;
    /// <summary>
    /// Stays Guid.Empty until a non-null finding has been observed; InitAsync treats Empty as
    /// nothing to load.
    /// </summary>
    private Guid findingId;
    private List<AuditSectionQuestionFindingDocumentModel> findingDocuments;

    private readonly CompositeDisposable subscriptionSink = new();

    public AttachmentsTableViewModel(IInvestigationStateUiService investigationStateUiService,
        IFindingUiService findingUiService, IJSRuntime jsRuntime)
    {
        this.investigationStateUiService = investigationStateUiService;
        this.findingUiService = findingUiService;
        this.jsRuntime = jsRuntime;
    }

    public List<AuditSectionQuestionFindingDocumentModel> FindingDocuments
    {
        get => findingDocuments;
        set => SetValue(ref findingDocuments, value);
    }

    public async Task InitAsync()
    {
        subscriptionSink.Add(investigationStateUiService.CurrentFinding.Subscribe(OnNextFinding));
        subscriptionSink.Add(findingUiService.CurrentFindingDcuments.Subscribe(OnNextFindingDocs));
        // This check only sees an id if CurrentFinding delivered a finding during the Subscribe
        // call above. Otherwise no load is requested here.
        if (findingId != Guid.Empty)
        {
            await findingUiService.LoadCurrentFindingDocumentsByFindingIdAsync(findingId);
        }
    }
    
    private void OnNextFinding(AuditSectionQuestionFindingModel model)
    {
        if (model is not null)
        {
            findingId = model.AuditSectionQuestionFindingId;
        }
    }
    
    private void OnNextFindingDocs(List<AuditSectionQuestionFindingDocumentModel> models)
    {
        // Assigned through the property rather than the field so that SetValue handles the change.
        FindingDocuments = models;
    }

    public async Task DownloadDocument(Guid id, string fileName, string fileType)
    {
        var fileData = await GetFileByteAsync(id);
        // The bytes, file name and type travel as one anonymous-object argument to the JavaScript
        // function downloadFromByteArray, which must exist on the page.
        await jsRuntime.InvokeVoidAsync("downloadFromByteArray", new { ByteArray = fileData, FileName = fileName, FileType = fileType });
    }

    public async Task<byte[]> GetFileByteAsync(Guid id)
    {
        return await findingUiService.GetFileBytesAsync(id);
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }
}
