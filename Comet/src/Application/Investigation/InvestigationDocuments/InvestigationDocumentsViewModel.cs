/*
 * Holds the documents attached to one investigation event or event-data item and forwards delete,
 * download and upload to the document UI service. Init must run before UploadFileAsync, because
 * the upload target is the primary key of the model stored there. Documents and IsReadOnly are set
 * through SetValue so listeners such as the owning component are notified. DocumentListVisible is
 * derived from Documents and is false when the list is null or empty.
 */
using Comet.Model.InvestigationDocument;
using Comet.Model.Interface;
using Comet.Model.User;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Components.Uploader;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Comet.Application.Investigation.InvestigationDocuments
{
    public class InvestigationDocumentsViewModel : ViewModelBase
    {
        private readonly IInvestigationDocumentUiService investigationDocumentUiService;
        private IInvestigationEventModel currentEvent;

        private List<UserModel> users;
        private List<InvestigationDocumentModel> documents;
        private bool isReadOnly;

        /// <summary>
        /// Ctor
        /// </summary>
        public InvestigationDocumentsViewModel(IInvestigationDocumentUiService investigationDocumentUiService)
            => this.investigationDocumentUiService = investigationDocumentUiService;

        /// <summary>
        /// Whether the document list is shown
        /// </summary>
        public bool DocumentListVisible => Documents?.Count > 0;

        /// <summary>
        /// Documents
        /// </summary>
        public List<InvestigationDocumentModel> Documents { get => documents; set => SetValue(ref documents, value); }

        /// <summary>
        /// Users
        /// </summary>
        public List<UserModel> Users { get => users; set => SetValue(ref users, value, true); }

        /// <summary>
        /// If the events are in a ReadOnly state.
        /// </summary>
        public bool IsReadOnly { get => isReadOnly; set => SetValue(ref isReadOnly, value); }

        /// <summary>
        /// Deletes a document
        /// </summary>
        public async Task DeleteDocument(Guid id)
        {
            // Only the service is called; Documents is left as it is here and is refreshed only
            // when Init runs again with an updated model.
            await investigationDocumentUiService.DeleteAttachmentAsync(id);
        }

        /// <summary>
        /// Downloads a document
        /// </summary>
        public async Task<byte[]> DownloadDocumentAsync(Guid id)
        {
            return await investigationDocumentUiService.DownloadFileAsync(id);
        }

        /// <summary>
        /// Init
        /// </summary>
        public void Init(Guid investigationId, IInvestigationEventModel investigationEventModel, bool isReadOnly)
        {
            IsReadOnly = isReadOnly;
            // The model must not be null, and its InvestigationDocuments must not be null either,
            // or the filter below throws.
            var id = investigationEventModel.PK;
            // Matching either id lets the same model serve an event and an event-data item. For
            // example, with PK X, a document with InvestigationEventId X and one with
            // InvestigationEventDataId X are both kept.
            Documents = investigationEventModel.InvestigationDocuments
                .Where(d => d.InvestigationEventId == id || d.InvestigationEventDataId == id).ToList();
            // Stored for UploadFileAsync, which attaches new files to this model's PK.
            currentEvent = investigationEventModel;
        }

        /// <summary>
        /// Upload a file
        /// </summary>
        public async Task UploadFileAsync(UploadFormEventArgs args)
        {
            // currentEvent is set only by Init; calling this first throws a
            // NullReferenceException.
            await investigationDocumentUiService.UploadAttachmentAsync(currentEvent.PK, args.Content);
        }
    }
}
