/*
 * Backs the lightbox modal for the gallery's current image. It follows the document service's
 * current image and copies that image's annotation and featured flag into editable properties. It
 * then closes the dialog with either a cancel result or an Ok result carrying those values. Init
 * must run before the other methods, since it stores the dialog reference they close and the edit
 * flag that gates toggling.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.DialogSystem;
using Comet.ModalResults;
using Comet.Model.Investigation;
using Comet.Model.InvestigationDocument;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Application.CometLite.CometLiteLightboxModal;

public class CometLiteLightboxModalViewModel(IInvestigationDocumentUiService investigationDocumentUiService, IInvestigationStateUiService investigationStateUiService) : ViewModelBase, IDisposable
{
    private CompositeDisposable subscriptionSink = new();
    private InvestigationDocumentModel currentImageModel;
    private string annotation;
    private string currentImageAnnotation;
    private bool featured;
    private string featureClass;
    private bool isEdit;
    private ModalDialogReference modalDialogReference;

    public InvestigationDocumentModel CurrentImageModel
    {
        get => currentImageModel;
        set => SetValue(ref currentImageModel, value);
    }

    /// <summary>
    /// Reads through CurrentImageModel, so an image must have been received before this is used.
    /// </summary>
    public string CurrentImage => CurrentImageModel.Image;
    public string Annotation
    {
        get => annotation;
        set => SetValue(ref annotation, value);
    }

    public bool Featured
    {
        get => featured;
        set => SetValue(ref featured, value);
    }

    public string FeatureClass
    {
        get => featureClass;
        set => SetValue(ref featureClass, value);
    }
    
    public void Init(ModalDialogReference modalInstance, bool isEdit)
    {
        subscriptionSink.Add(investigationDocumentUiService.CurrentImage.Subscribe(OnNextCurrentImage));
        modalDialogReference = modalInstance;
        this.isEdit = isEdit;
        SetFeaturedClass();
    }

    public void OnNextCurrentImage(InvestigationDocumentModel incomingImage)
    {
        CurrentImageModel = incomingImage;
        Featured = incomingImage.Featured;
        Annotation = incomingImage.Annotation;
    }

    /// <summary>
    /// Clears the edited values before closing with Cancel, so nothing is written to the image.
    /// </summary>
    public void CloseModal()
    {
        Annotation = null;
        Featured = false;
        modalDialogReference.Close(ModalDialogResult.Cancel());
    }

    /// <summary>
    /// Outside edit mode, the featured star cannot be toggled.
    /// </summary>
    public void ChangeFeatured()
    {
        if (isEdit)
        {
            Featured = !Featured;
            SetFeaturedClass();
        }
    }

    /// <summary>
    /// Writes the values onto the shared image model and also returns them in the Ok result, which
    /// the gallery copies onto its current image before saving.
    /// </summary>
    public void Save()
    {
        CurrentImageModel.Annotation = Annotation;
        CurrentImageModel.Featured = Featured;
        var annotationResult = new CometLiteLightboxModalResult
        {
            Annotation = this.Annotation,
            Featured = this.Featured
        };
        modalDialogReference.Close(ModalDialogResult.Ok(annotationResult));
        Annotation = null;
    }

    public void Dispose()
    {
        subscriptionSink.Dispose();

    }

    /// <summary>
    /// Builds Font Awesome classes: a solid star when featured and an outline star otherwise,
    /// followed by edit-icon, with disabled added outside edit mode. For example, a featured image
    /// in view mode gives "fas fa-star edit-icon disabled".
    /// </summary>
    private void SetFeaturedClass()
    {
        if (Featured)
        {
            FeatureClass = "fas fa-star";
        }
        else
        {
            FeatureClass = "far fa-star";
        }
        if (isEdit)
        {
            FeatureClass += " edit-icon";
        }
        else
        {
            FeatureClass += " edit-icon disabled";
        }
    }
}
