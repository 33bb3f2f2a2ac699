/*
 * Keeps the attachments of one investigation available to the UI as three replayed streams:
 * documents, images and the image being viewed. Uploads, edits, link additions and deletions go
 * through the document REST service. After each change that carries a type, ReloadAttachmentsAsync
 * uses that type to refetch either the image list or the document list, then refreshes the shared
 * investigation state. Each subject replays only its latest value, so a view that subscribes after
 * a load still gets the current list. Methods that take AttachmentModelBase expect an
 * InvestigationDocumentModel underneath and cast to it.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.InvestigationDocument;
using Comet.Model.Models.Attachment;
using Comet.RestServices.Interfaces;
using Comet.Services.Interface;

namespace Comet.Services
{
    public class InvestigationDocumentUiService : IInvestigationDocumentUiService
    {
        private readonly IInvestigationDocumentRestService
            investigationDocumentRestService;

        private readonly IInvestigationRestService
            investigationRestService;

        private readonly IInvestigationStateUiService investigationStateUiService;

        /// <summary>
        /// Buffer of one: a subscriber that joins late gets only the most recent document list, and
        /// gets nothing until the first load has run.
        /// </summary>
        private readonly ReplaySubject<List<AttachmentModelBase>>
            documentsSubject = new ReplaySubject<List<AttachmentModelBase>>(1);

        private readonly ReplaySubject<InvestigationDocumentModel>
            currentImageSubject
                = new ReplaySubject<InvestigationDocumentModel>(1);

        private readonly ReplaySubject<List<AttachmentModelBase>>
            imagesSubject = new ReplaySubject<List<AttachmentModelBase>>(1);

        public InvestigationDocumentUiService(
            IInvestigationDocumentRestService
                investigationDocumentRestService,
            IInvestigationStateUiService investigationStateUiService,
            IInvestigationRestService investigationRestService)
        {
            this.investigationDocumentRestService
                = investigationDocumentRestService;
            this.investigationStateUiService = investigationStateUiService;
            this.investigationRestService = investigationRestService;
        }

        /// <summary>
        /// AsObservable hides the subject, so callers can subscribe but cannot push values into it.
        /// </summary>
        public IObservable<List<AttachmentModelBase>>
            Documents => this.documentsSubject.AsObservable();

        public IObservable<List<AttachmentModelBase>>
            Images => this.imagesSubject.AsObservable();

        public IObservable<InvestigationDocumentModel> CurrentImage
            => this.currentImageSubject.AsObservable();

        public async Task<byte[]> DownloadFileAsync(Guid documentId) =>
            await this.investigationDocumentRestService
                .DownloadFileByte(documentId);

        /// <summary>
        /// The model must be an InvestigationDocumentModel. For any other subtype, or for null, the
        /// as-cast yields null and reading its id throws NullReferenceException.
        /// </summary>
        public async Task<byte[]> DownloadFileAsync(
            AttachmentModelBase model) =>
            await this.DownloadFileAsync(
                (model as InvestigationDocumentModel).InvestigationDocumentId);

        public async Task LoadAllDocumentsAsync(Guid id)
        {
            List<InvestigationDocumentModel> result =
                await this.investigationDocumentRestService
                    .GetDocumentsByInvestigationAsync(id);

            // ToList<AttachmentModelBase> copies the result into a new list typed to the base
            // class, which is the type the stream carries. The result must be non-null at this
            // point.
            this.documentsSubject.OnNext(result.ToList<AttachmentModelBase>());
        }

        public async Task LoadAllImagesAsync(Guid id)
        {
            List<InvestigationDocumentModel> result =
                await this.investigationDocumentRestService
                    .GetImagesByInvestigationAsync(id);

            // A null result from the REST call is published as an empty list, so image subscribers
            // get a list here and never null.
            this.imagesSubject.OnNext(result?.ToList<AttachmentModelBase>() ?? new List<AttachmentModelBase>());
        }

        public void LoadCurrentImage(InvestigationDocumentModel image)
        {
            // No REST call is made: the given model is pushed as it is, and a null image would be
            // replayed to subscribers.
            this.currentImageSubject.OnNext(image);
        }

        private async Task ReloadAttachmentsAsync(Guid id, String typeToLoad)
        {
            // The prefix check is case-sensitive. A type that begins with "image" reloads the
            // image stream, and any other type, including one that starts with "Image", reloads
            // documents. A null type throws.
            if (typeToLoad.StartsWith("image"))
            {
                await this.LoadAllImagesAsync(id);
            }
            else
            {
                await this.LoadAllDocumentsAsync(id);
            }

            // The state refresh runs after the stream reload, whichever list was reloaded.
            await this.investigationStateUiService
                .RefreshInvestigationAsync();
        }

        public async Task<InvestigationDocumentModel> GetDocumentByIdAsync(
            Guid documentId) =>
            await this.investigationDocumentRestService.GetByIdAsync(
                documentId);

        /// <summary>
        /// This overload only deletes and refreshes state. It does not republish the documents or
        /// images stream.
        /// </summary>
        public async Task DeleteAttachmentAsync(Guid documentId)
        {
            await this.investigationDocumentRestService.DeleteAsync(
                documentId);
            await this.investigationStateUiService
                .RefreshInvestigationAsync();
        }

        public async Task DeleteAttachmentAsync(Guid id,
            AttachmentModelBase model)
        {
            // Deleting through this overload refreshes the investigation state twice: once inside
            // the single-id overload and once more in ReloadAttachmentsAsync.
            await this.DeleteAttachmentAsync(
                (model as InvestigationDocumentModel)
                .InvestigationDocumentId);
            // The list to reload is chosen from the Type on the caller's model.
            await this.ReloadAttachmentsAsync(id, model.Type);
        }

        public async Task UpdateImageAsync(Guid id,
            AttachmentModelBase image)
        {
            InvestigationDocumentModel model
                = image as InvestigationDocumentModel;
            // The PUT's return value is not used, so subscribers see the change only through the
            // reload below.
            await this.investigationDocumentRestService.PutAsync(
                model.InvestigationDocumentId, model);
            await this.ReloadAttachmentsAsync(id, image.Type);
        }

        public async Task UploadAttachmentAsync(Guid id,
            MultipartFormDataContent content)
        {
            InvestigationDocumentModel document
                = await this.investigationDocumentRestService.UploadFile(id,
                    content);

            // The stream to reload is chosen from the Type the server returned for the uploaded
            // file. A null return from UploadFile makes this line throw.
            await this.ReloadAttachmentsAsync(id, document.Type);
        }

        public async Task<AttachmentModelBase> AddLinkAsync(Guid id,
            AttachmentModelBase model)
        {
            // Only Name, Type and Hyperlink are copied from the caller's model, and every other
            // field keeps its default. The new record is tied to the given investigation id.
            InvestigationDocumentModel newDocument
                = new InvestigationDocumentModel
                {
                    Name = model.Name,
                    Type = model.Type,
                    Hyperlink = model.Hyperlink,
                    InvestigationId = id
                };

            InvestigationDocumentModel result
                = await this.investigationDocumentRestService.PostAsync(
                    newDocument);

            await this.ReloadAttachmentsAsync(id, result.Type);

            // Returns the server's result, which is also the object whose Type chose the reload,
            // not the caller's model.
            return result;
        }
    }
}
