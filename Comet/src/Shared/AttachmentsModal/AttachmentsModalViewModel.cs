/*
 * Backs an attachments dialog for one parent entity and keeps separate image and document lists in
 * step with an attachments service. InitAsync must run first. It stores the parent id and the
 * service that every other action uses, subscribes to the service's image and document streams,
 * and then asks the service to load both. Upload, link, delete and image updates only pass the
 * request, with the parent id, on to the service. The lists change only when the streams deliver
 * new ones to OnNextImages and OnNextDocuments, and Dispose ends those subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Model.Models.Attachment;
using Comet.Resources.InvestigateModule.Investigation.Investigation;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;
using Comet.Shared.Components.Uploader;
using Comet.Shared.Services.Interfaces;
using Microsoft.JSInterop;

namespace Comet.Shared.AttachmentsModal
{
    // Inside the namespace, so that Investigation names the resource class, not the Comet.Investigation namespace.
    using Investigation = Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation;

    public class AttachmentsModalViewModel: ViewModelBase, IDisposable
    {
        private readonly INavigationUiService navigationUiService;

        /// <summary>
        /// Not readonly because it arrives through InitAsync, not the constructor; until then it is
        /// null and every action below that uses it would throw.
        /// </summary>
        private IAttachmentsUiService attachmentsUiService;
        
        private readonly ICometModalUiService cometModalUiService;
        
        private readonly IJSRuntime jsRuntime;
        
        
        private List<AttachmentModelBase> images;
        public List<AttachmentModelBase> Images
        {
            get => images;
            set => SetValue(ref images, value);
        }
        
        private List<AttachmentModelBase> documents;
        public List<AttachmentModelBase> Documents
        {
            get => documents;
            set => SetValue(ref documents, value);
        }
        
        
        private Guid parentEntityId;
        private bool imagesLoading;

        public bool ImagesLoading
        {
            get => imagesLoading;
            set => SetValue(ref imagesLoading, value, false);
        }

        private bool readOnly;

        public bool ReadOnly
        {
            get => readOnly;
            set => SetValue(ref readOnly, value, false);
        }

        /// <summary>
        /// Holds the two stream subscriptions made in InitAsync so Dispose can end both at once.
        /// </summary>
        private readonly CompositeDisposable subscriptionSink = new();

        public AttachmentsModalViewModel(INavigationUiService navigationUiService,ICometModalUiService cometModalUiService,
            IJSRuntime jsRuntime)
        {
            this.navigationUiService = navigationUiService;
            this.jsRuntime = jsRuntime;
            // Both lists start empty rather than null, so readers see empty lists before the first
            // stream value arrives.
            Documents = new List<AttachmentModelBase>();
            Images = new List<AttachmentModelBase>();
            this.cometModalUiService = cometModalUiService;
        }
        

        public async Task InitAsync(Guid parentEntityId, IAttachmentsUiService attachmentsUiService, bool readOnly)
        {
            ReadOnly = readOnly;
            ImagesLoading = true;
            this.parentEntityId = parentEntityId;
            this.attachmentsUiService = attachmentsUiService;
            // The subscriptions are made before the loads are requested, so anything emitted
            // during the loads already has a subscriber.
            subscriptionSink.Add(attachmentsUiService.Images.Subscribe(OnNextImages));
            subscriptionSink.Add(attachmentsUiService.Documents.Subscribe(OnNextDocuments));
            
            await attachmentsUiService.LoadAllDocumentsAsync(parentEntityId);
            await attachmentsUiService.LoadAllImagesAsync(parentEntityId);
            // Runs only after both loads have completed; if either load throws, the flag stays
            // true.
            ImagesLoading = false;
        }

        public void OnNextDocuments(List<AttachmentModelBase> documents)
        {
            Documents = documents;
        }

        public void OnNextImages(List<AttachmentModelBase> images)
        {
            // ImagesLoading raises no change notice, so it is cleared before Images, whose notice
            // draws the dialog: a list arriving outside the upload's handler is drawn, not a spinner.
            ImagesLoading = false;
            Images = images;
        }

        public void Dispose()
        {
            subscriptionSink.Dispose();
        }

        public async Task DownloadFile(AttachmentModelBase attachment)
        {
            var bytes = await attachmentsUiService.DownloadFileAsync(attachment);
            // Passes the downloaded bytes to the browser-side downloadFromByteArray function in
            // one object, together with the attachment's name and content type.
            await jsRuntime.InvokeVoidAsync("downloadFromByteArray", new { ByteArray = bytes, FileName = attachment.Name, ContentType = attachment.Type });
        }

        public async Task UploadAttachment(UploadFormEventArgs args)
        {
            await attachmentsUiService.UploadAttachmentAsync(parentEntityId, args.Content);
        }

        public async Task AddLink(AttachmentModelBase model)
        {
            await attachmentsUiService.AddLinkAsync(parentEntityId, model);
        }
        
        public async Task DeleteAttachment(AttachmentModelBase attachment)
        {
            // Asks a yes/no question built from the two resource strings; nothing is deleted
            // unless the answer is yes.
            if (await cometModalUiService.ConfirmYesNoAsync(Investigation.DeletingAttachment, Investigation.DeletingAttachmentQ))
            {
                await attachmentsUiService.DeleteAttachmentAsync(parentEntityId, attachment);
            }
        }

        public void NavigateToLink(string link)
        {
            navigationUiService.NavigateToExternalPage(link);
        }

        public async Task UpdateImage(AttachmentModelBase image)
        {
            await attachmentsUiService.UpdateImageAsync(parentEntityId, image);
        }

        public async Task ToggleFeatured(AttachmentModelBase image)
        {
            // Flips the flag on the passed object itself, then sends that same object as the image
            // update.
            image.Featured = !image.Featured;
            await attachmentsUiService.UpdateImageAsync(parentEntityId, image);
        }
    }
}
