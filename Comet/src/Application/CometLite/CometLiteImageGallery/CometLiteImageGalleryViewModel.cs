/*
 * Drives an image gallery for one investigation. It subscribes to the current investigation, its
 * image list and its current image, keeps the full list of images, and shows a sliding window of
 * at most four preview thumbnails while a current index moves through the list. Init must run
 * first, because its subscriptions fill investigationId and investigationImages, which every other
 * method reads. Each list change renumbers every image's Order to its list position, and the
 * preview window logic relies on that numbering. The lightbox modal edits the current image's
 * annotation and featured flag, and the result is saved back through the document service.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.DialogSystem;
using Comet.ModalResults;
using Comet.Model.Investigation;
using Comet.Model.InvestigationDocument;
using Comet.Model.Models.Attachment;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.CometLite.CometLiteImageGallery;

public class CometLiteImageGalleryViewModel : ViewModelBase, IDisposable
{
    private Guid investigationId;
    private readonly IInvestigationDocumentUiService investigationDocumentUiService;
    private readonly IInvestigationStateUiService investigationStateUiService;
    private readonly ICometModalUiService cometModalUiService;
    private readonly CompositeDisposable subscriptionSink = new();
    private System.Collections.Generic.List<InvestigationDocumentModel> investigationImages;
    private System.Collections.Generic.List<InvestigationDocumentModel> previewImages;
    private InvestigationDocumentModel currentImageModel;
    private int currentIndex;
    private const int PREVIEW_IMAGE_COUNT = 4;
    private bool isLoading;
    private int imageCount;
    private int currentImagePosition;
    private bool isEdit;
    private bool imagesLoaded;
    /// <summary>
    /// Set by ChangeSlide: the direction of the last move, and whether that move stepped past an
    /// edge of the preview window. SetPreviewImages reads both to decide how to slide the window.
    /// </summary>
    private bool ascending;
    private bool rerenderRequired;
    /// <summary>
    /// Position of the current image inside PreviewImages; ChangeSlide keeps it between 0 and
    /// PreviewImages.Count - 1.
    /// </summary>
    private int previewIndex;
    private string currentImage;

    public CometLiteImageGalleryViewModel(IInvestigationDocumentUiService investigationDocumentUiService,
        IInvestigationStateUiService investigationStateUiService, ICometModalUiService cometModalUiService)
    {
        this.investigationDocumentUiService = investigationDocumentUiService;
        this.investigationStateUiService = investigationStateUiService;
        this.cometModalUiService = cometModalUiService;
    }

    public System.Collections.Generic.List<InvestigationDocumentModel> PreviewImages
    {
        get => previewImages;
        set => SetValue(ref previewImages, value);
    }

    public InvestigationDocumentModel CurrentImageModel
    {
        get => currentImageModel;
        set => SetValue(ref currentImageModel, value);
    }

    public int CurrentIndex
    {
        get => currentIndex;
        set => SetValue(ref currentIndex, value);
    }

    public int CurrentImagePosition
    {
        get => currentImagePosition;
        set => SetValue(ref currentImagePosition, value);
    }

    public int ImageCount
    {
        get => imageCount;
        set => SetValue(ref imageCount, value);
    }

    public string CurrentImage
    {
        get => currentImage;
        set => SetValue(ref currentImage, value);
    }

    public bool ImagesLoaded
    {
        get => imagesLoaded;
        set => SetValue(ref imagesLoaded, value, true);
    }
    
    public bool IsLoading
    {
        get => isLoading;
        set => SetValue(ref isLoading, value);
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();
    }

    /// <summary>
    /// Each call adds three more subscriptions to subscriptionSink, and Dispose releases them all
    /// together.
    /// </summary>
    public void Init(bool isEdit)
    {
        IsLoading = true;
        this.isEdit = isEdit;
        subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextCurrentInvestigation));
        subscriptionSink.Add(investigationDocumentUiService.Images.Subscribe(OnNextInvestigationImages));
        subscriptionSink.Add(investigationDocumentUiService.CurrentImage.Subscribe(OnNextCurrentImage));
        IsLoading = false;
    }

    /// <summary>
    /// Awaits a reload for the stored investigationId, then resets to the first image and shows the
    /// first four previews.
    /// </summary>
    public async Task LoadImages()
    {
        await investigationDocumentUiService.LoadAllImagesAsync(investigationId);
        CurrentIndex = 0;
        LoadPreviewImages();
    }

    /// <summary>
    /// Also reached from ChangeSlide. The preview window only moves when rerenderRequired is set,
    /// and the flag is cleared at the end so that a later direct call leaves the window where it
    /// is.
    /// </summary>
    public void SetCurrentImage(int imageIndex)
    {
        CurrentImageModel = investigationImages[imageIndex];
        CurrentIndex = imageIndex;
        CurrentImagePosition = CurrentIndex + 1;
        SetPreviewImages();
        previewIndex = PreviewImages.IndexOf(investigationImages[imageIndex]);
        investigationDocumentUiService.LoadCurrentImage(investigationImages[imageIndex]);
        rerenderRequired = false;
    }

    /// <summary>
    /// A cancelled modal leaves the image unchanged. On Ok, the edited annotation and featured flag
    /// are copied onto CurrentImageModel and sent to the service with Order cleared to null.
    /// </summary>
    public async Task OpenLightBox()
    {
        var lightBoxResult = await cometModalUiService.ShowCometLiteLightBoxModal(isEdit);
        if (!lightBoxResult.Cancelled)
        {
            if (lightBoxResult.Data is CometLiteLightboxModalResult results)
            {
                CurrentImageModel.Annotation = results.Annotation;
                CurrentImageModel.Featured = results.Featured;
                CurrentImageModel.Order = null;
                await investigationDocumentUiService.UpdateImageAsync(investigationId, CurrentImageModel);
                // Renumbers the preview window first, then the full list, so every image finishes
                // with Order equal to its position in the full list.
                AssignPreviewImagesOrder();
                AssignOrder();
            }
        }
    }

    public void PreviousSlide()
    {
        ChangeSlide(-1);
    }

    public void NextSlide()
    {
        ChangeSlide(1);
    }

    /// <summary>
    /// Stores the incoming investigation's id and starts loading its images without awaiting the
    /// returned task.
    /// </summary>
    private void OnNextCurrentInvestigation(InvestigationModel incomingInvestigation)
    {
        investigationId = incomingInvestigation.InvestigationId;
        investigationDocumentUiService.LoadAllImagesAsync(investigationId);
    }

    private void OnNextInvestigationImages(System.Collections.Generic.List<AttachmentModelBase> incomingInvestigationImages)
    {
        // Cast throws InvalidCastException if any attachment is not an InvestigationDocumentModel.
        investigationImages = incomingInvestigationImages.Cast<InvestigationDocumentModel>().ToList();
        AssignOrder();
        ImageCount = investigationImages.Count;
        CurrentImagePosition = CurrentIndex + 1;
        if (investigationImages?.Any() == true)
        {
            // Math.Min keeps the index inside the list after it shrinks: with CurrentIndex 4 and a
            // new list of 4 images, image 3 is loaded.
            investigationDocumentUiService.LoadCurrentImage(investigationImages[Math.Min(CurrentIndex, investigationImages.Count - 1)]);
        }
        // Previews are rebuilt only once a current image exists. If the list shrank below the old
        // position (for example position 5 with 4 images), PreviousSlide steps back to the last
        // image.
        if (investigationImages?.Any() == true && CurrentImageModel != null)
        {
            LoadPreviewImages();
            if (CurrentImagePosition > ImageCount)
            {
                PreviousSlide();
            }
        }

        // An empty list empties PreviewImages, so ImagesLoaded turns false.
        if (investigationImages?.Any() == false)
        {
            LoadPreviewImages();
        }

    }

    private void OnNextCurrentImage(InvestigationDocumentModel incomingImage)
    {
        CurrentImageModel = incomingImage;
        // Writes the backing field directly, so the CurrentImage setter and its SetValue call do
        // not run for this change.
        currentImage = CurrentImageModel?.Image;
        IsLoading = false;
    }

    /// <summary>
    /// Sets each Order to the image's index, so three images become 0, 1 and 2; SetPreviewImages
    /// filters by Order and depends on this numbering. IndexOf returns the first match, so an image
    /// present twice gets the lower index both times.
    /// </summary>
    private void AssignOrder()
    {
        foreach (var image in investigationImages)
        {
            image.Order = investigationImages.IndexOf(image);
        }
    }


    /// <summary>
    /// Always shows the first four images, or fewer if the list is shorter.
    /// </summary>
    private void LoadPreviewImages()
    {
        PreviewImages = investigationImages.Take(PREVIEW_IMAGE_COUNT).ToList();
        ImagesLoaded = ImageGalleryLoaded();
    }

    /// <summary>
    /// Edge detection uses previewIndex from before the move: stepping forward from the last
    /// preview slot, or back from the first, marks the window for a rerender. Both indexes are then
    /// clamped, and SetCurrentImage applies the result. With 10 images, a window of 0..3 and
    /// previewIndex 3, NextSlide gives CurrentIndex 4, clamps previewIndex to 3 and moves the
    /// window to 1..4.
    /// </summary>
    private void ChangeSlide(int change)
    {
        if (change == 1)
        {
            ascending = true;
            rerenderRequired = previewIndex == PreviewImages.Count - 1;
        }
        else
        {
            ascending = false;
            rerenderRequired = previewIndex == 0;
        }

        CurrentIndex += change;
        CurrentImagePosition = CurrentIndex + 1;
        previewIndex += change;
        if (CurrentIndex > investigationImages.Count - 1)
        {
            CurrentIndex = investigationImages.Count - 1;
        }
        else if (CurrentIndex < 0)
        {
            CurrentIndex = 0;
            CurrentImagePosition = CurrentIndex + 1;
        }

        if (previewIndex > PreviewImages.Count - 1)
        {
            previewIndex = PreviewImages.Count - 1;
        }
        else if (previewIndex < 0)
        {
            previewIndex = 0;
        }

        SetCurrentImage(CurrentIndex);
    }

    /// <summary>
    /// Moving back, the window starts at the current image, or becomes the last four images when
    /// fewer than four remain from there. Moving forward, it ends at the current image, or becomes
    /// the first four when the index is below 3. With 10 images, moving back to index 7 gives
    /// images 6..9, since 7 + 3 &gt; 9.
    /// </summary>
    private void SetPreviewImages()
    {
        if (rerenderRequired)
        {
            if (!ascending)
            {
                if (CurrentIndex + 3 > investigationImages.Count - 1)
                {
                    PreviewImages = investigationImages
                        .Where(x => x.Order >= investigationImages.Count - PREVIEW_IMAGE_COUNT).ToList();
                }
                else
                {
                    PreviewImages = investigationImages.GetRange(CurrentIndex, PREVIEW_IMAGE_COUNT);
                }
            }
            else
            {
                if (CurrentIndex - 3 < 0)
                {
                    PreviewImages = investigationImages.Where(x => x.Order >= 0 && x.Order < PREVIEW_IMAGE_COUNT).ToList();
                }
                else
                {
                    PreviewImages = investigationImages.GetRange(CurrentIndex - 3, PREVIEW_IMAGE_COUNT);
                }
            }
        }
    }

    /// <summary>
    /// Numbers each preview image by its slot in the window, from 0 to 3.
    /// </summary>
    private void AssignPreviewImagesOrder()
    {
        {
            foreach (var image in PreviewImages)
            {
                image.Order = PreviewImages.IndexOf(image);
            }
        }
    }

    /// <summary>
    /// True only when both the full list and the preview window hold at least one image.
    /// </summary>
    private bool ImageGalleryLoaded()
    {
        if (investigationImages?.Any() == true && PreviewImages?.Any() == true)
        {
            return true;
        }

        return false;
    }
}
