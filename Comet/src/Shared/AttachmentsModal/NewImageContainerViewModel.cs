/*
 * Drives one image card. Init hands it the image, a read-only flag and four callbacks from the
 * parent, and resets the annotation overlay to closed. Menu choices from the card's split button
 * are routed by item id either to those callbacks or to the overlay. Losing focus saves the image
 * through the save callback unless the card is read-only. The two button texts are computed from
 * the image and the flag each time they are read.
 */
using System.Threading.Tasks;
using Comet.Model.Models.Attachment;
using Comet.Resources.InvestigateModule.Investigation.Investigation;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.SplitButtons;

namespace Comet.Shared.AttachmentsModal
{
    // Inside the namespace, so that Investigation names the resource class, not the Comet.Investigation namespace.
    using Investigation = Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation;

    public class NewImageContainerViewModel :ViewModelBase
    {
        private EventCallback<AttachmentModelBase> onToggleFeatured;
        private EventCallback<AttachmentModelBase> onSave;
        private EventCallback<AttachmentModelBase> onDelete;
        private EventCallback<AttachmentModelBase> onDownload;

        private AttachmentModelBase image;
        public AttachmentModelBase Image
        {
            get => image;
            set => SetValue(ref image, value);
        }

        private bool overlayExpanded;

        public bool OverlayExpanded
        {
            get => overlayExpanded;
            set => SetValue(ref overlayExpanded, value, false);
        }

        private bool readOnly;

        public bool ReadOnly
        {
            get => readOnly;
            set => SetValue(ref readOnly, value, false);
        }

        /// <summary>
        /// ReadOnly wins over the annotation, and read-only always gives the view text. Otherwise
        /// an annotation of only spaces counts as empty, so "  " yields the add text and "note"
        /// yields the edit text. Image must already be set by Init.
        /// </summary>
        public string AnnotationButtonText =>
            ReadOnly ? Investigation.ViewAnnotation :
            !string.IsNullOrWhiteSpace(Image.Annotation) ?
                Investigation.EditAnnotation : Investigation.AddAnnotation;

        /// <summary>
        /// Featured true gives the remove-from-report text, false gives the add-to-report text;
        /// like the annotation text, this needs Image set.
        /// </summary>
        public string ReportButtonText => Image.Featured ? Investigation.RemoveFromReport : Investigation.AddToReport;

        public void Init(EventCallback<AttachmentModelBase> onDownload,EventCallback<AttachmentModelBase> onToggleFeatured,
            EventCallback<AttachmentModelBase> onSave, EventCallback<AttachmentModelBase> onDelete, AttachmentModelBase image, bool readOnly)
        {
            this.onDownload = onDownload;
            this.onToggleFeatured = onToggleFeatured;
            this.onSave = onSave;
            this.onDelete = onDelete;
            Image = image;
            ReadOnly = readOnly;
            // Closes the overlay so that a view model given a new image does not start with it
            // open.
            OverlayExpanded = false;
        }

        public async Task OnSelect(MenuEventArgs args)
        {
            // An id that matches none of the cases does nothing.
            switch(args.Item.Id)
            {
                case "download":
                    await onDownload.InvokeAsync(Image);
                    break;
                case "toggleFeatured":
                    await onToggleFeatured.InvokeAsync(Image);
                    break;
                case "addAnnotation":
                    ToggleOverlay();
                    break;
                case "delete":
                    onDelete.InvokeAsync(Image);
                    break;
            }
        }

        public void ToggleOverlay()
        {
            OverlayExpanded = !OverlayExpanded;
        }

        public async Task OnBlur()
        {
            if (!ReadOnly)
            {
                await onSave.InvokeAsync(Image);
            }
        }
    }
}
