/*
 * Exposes documents to UI code as a replayed observable list, alongside direct REST calls.
 * LoadDocumentsAsync fetches every document and pushes the result into the subject. Update, delete
 * and file upload each finish their REST call and then reload, so subscribers see the new list.
 * Reads by id, the root-cause and assured queries, downloads and thumbnail uploads go straight to
 * the REST service and leave the list untouched.
 */
using Comet.Model.Models.Document;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Reactive.Linq;

namespace Comet.Services;

public class DocumentUiService : IDocumentUiService, IUiService
{
    private readonly IDocumentRestService documentRestService;
    /// <summary>
    /// Buffer size 1 keeps only the latest list, so a subscriber that joins later receives it at
    /// once. Before the first load, a subscriber receives nothing.
    /// </summary>
    private readonly ReplaySubject<List<DocumentModel>> documentSubject = new(1);

    public DocumentUiService(IDocumentRestService documentRestService)
    {
        this.documentRestService = documentRestService;
    }
    public IObservable<List<DocumentModel>> Documents => documentSubject.AsObservable();

    public async Task LoadDocumentsAsync()
    {
        var result = await this.documentRestService.GetAllAsync();

        this.documentSubject.OnNext(result);
    }

    public async Task<IEnumerable<DocumentModel>> GetAllRootCauseDocuments()
    {
        return await this.documentRestService.GetRootCauseDocumentsAsync();
    }

    public async Task<IEnumerable<DocumentModel>> GetAllAssuredDocuments()
    {
        return await this.documentRestService.GetAssuredDocumentsAsync();
    }

    public async Task<DocumentModel> GetDocumentAsync(Guid id)
    {
        return await this.documentRestService.GetByIdAsync(id);
    }

    public async Task<DocumentModel> UpdateDocumentAsync(Guid documentId, DocumentUpdateModel document)
    {
        var result = await this.documentRestService.PutAsync(documentId, document);
        
        await this.LoadDocumentsAsync();

        return result;
    }

    public async Task DeleteDocumentAsync(Guid id)
    {
        await this.documentRestService.DeleteAsync(id);
        await this.LoadDocumentsAsync();
    }

    public Task<byte[]> DownloadFileByteAsync(Guid documentId)
    {
        return this.documentRestService.DownloadFileByte(documentId);
    }

    public async Task<DocumentModel> UploadFileAsync(MultipartFormDataContent content)
    {
        var result = await this.documentRestService.UploadFile(content);
        
        await this.LoadDocumentsAsync();

        return result;
    }

    /// <summary>
    /// Returns the REST task without a reload, so Documents does not change after a thumbnail
    /// upload.
    /// </summary>
    public Task UploadThumbnailAsync(Guid documentId, MultipartFormDataContent content)
    {
        return this.documentRestService.UploadThumbnail(documentId, content);
    }
}
