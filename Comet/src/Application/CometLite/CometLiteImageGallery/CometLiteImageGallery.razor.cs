/*
 * Shows the gallery view model's images as a header with a position counter and one of three
 * bodies: a main image with a clickable strip of previews, a loading spinner, or an empty-state
 * card. The component hooks the view model's PropertyChanged to re-render, initialises it once
 * with IsEdit, and asks it to load images each time parameters are set, including the first time.
 * Navigation, the light box and image selection are handed to view model methods bound as click
 * callbacks. Disposing the component disposes the view model.
 */
using Blazored.LocalStorage;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Spinner;
using DiscoverAndAnalyseResources = Comet.Resources.InvestigateModule.Investigation.DiscoverAndAnalyse.DiscoverAndAnalyse;

namespace Comet.Application.CometLite.CometLiteImageGallery
{
    [Layout(typeof(MainLayout))]
    public class CometLiteImageGallery : ComponentBase, IDisposable
    {
        #region Parameters

        [Inject] CometLiteImageGalleryViewModel ViewModel { get; set; }
        [Parameter] public bool IsEdit { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// IsEdit is passed only here, so a later change to the parameter does not reach the view
        /// model through Init.
        /// </summary>
        protected override void OnInitialized()
        {
            ViewModel.PropertyChanged += async (sender, e) => { await InvokeAsync(StateHasChanged); };
            ViewModel.Init(IsEdit);
        }

        /// <summary>
        /// Runs after OnInitialized on the first pass and again on every later parameter set, and
        /// each run triggers a fresh LoadImages.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            await ViewModel.LoadImages();
        }

        public void Dispose()
        {
            ViewModel.Dispose();
        }


        #endregion

        #region Rendering

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "header-container");
            builder.OpenElement(2, "h4");
            builder.AddAttribute(3, "class", "header-text");
            builder.AddContent(4, DiscoverAndAnalyseResources.Images);
            builder.CloseElement();
            // The counter shows only once images are loaded; with CurrentImagePosition 2 and
            // ImageCount 5 it reads (2/5).
            if (ViewModel.ImagesLoaded)
            {
                builder.OpenElement(5, "span");
                builder.AddAttribute(6, "class", "count");
                builder.AddContent(7, $"({ViewModel.CurrentImagePosition}/{ViewModel.ImageCount})");
                builder.CloseElement();
            }
            builder.CloseElement();

            // ImagesLoaded is checked before IsLoading, so loaded images stay shown even while
            // IsLoading is also set; the empty card shows only when neither flag is set.
            if (ViewModel.ImagesLoaded)
                RenderGallery(builder);
            else if (ViewModel.IsLoading)
                RenderSpinner(builder);
            else
                RenderEmptyGallery(builder);
        }

        /// <summary>
        /// Each render method uses its own range of sequence numbers, so frames from different
        /// branches are not matched against each other when the displayed state changes.
        /// </summary>
        private void RenderGallery(RenderTreeBuilder builder)
        {
            builder.OpenElement(10, "div");
            builder.OpenComponent<SfCard>(11);
            builder.AddAttribute(12, "CssClass", "comet-lite-image-gallery-card");
            builder.AddAttribute(13, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<CardContent>(14);
                cardBuilder.AddAttribute(15, "ChildContent", (RenderFragment)(contentBuilder =>
                {
                    contentBuilder.OpenElement(16, "div");
                    contentBuilder.AddAttribute(17, "class", "comet-lite-image-gallery-container");

                    contentBuilder.OpenElement(18, "div");
                    contentBuilder.AddAttribute(19, "class", "main-image-container");
                    contentBuilder.OpenElement(20, "img");
                    contentBuilder.AddAttribute(21, "class", "main-image");
                    contentBuilder.AddAttribute(22, "src", ViewModel.CurrentImage);
                    contentBuilder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.OpenLightBox));
                    contentBuilder.CloseElement();
                    contentBuilder.CloseElement();

                    contentBuilder.OpenElement(24, "div");
                    contentBuilder.AddAttribute(25, "class", "preview-container");

                    contentBuilder.OpenElement(26, "span");
                    // The arrows only call PreviousSlide and NextSlide; any wrapping or stopping
                    // at the ends happens inside the view model.
                    contentBuilder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.PreviousSlide));
                    contentBuilder.AddAttribute(28, "class", "left-arrow");
                    contentBuilder.AddMarkupContent(29, "<i class=\"fa fa-chevron-left\"></i>");
                    contentBuilder.CloseElement();

                    contentBuilder.OpenElement(30, "div");
                    contentBuilder.AddAttribute(31, "class", "slideshow-container");
                    // Every preview reuses the same sequence numbers because they come from one
                    // code position; previews carry no key, so they are matched by position
                    // between renders.
                    foreach (var image in ViewModel.PreviewImages)
                    {
                        contentBuilder.OpenElement(32, "div");
                        contentBuilder.AddAttribute(33, "class", "preview-image-container");
                        // The foreach variable is scoped per iteration, so each click lambda
                        // selects its own image's Order; Order.Value requires every preview to
                        // have an Order.
                        contentBuilder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.SetCurrentImage(image.Order.Value)));
                        contentBuilder.OpenElement(35, "img");
                        contentBuilder.AddAttribute(36, "src", image.Image);
                        // Only the preview whose Order equals CurrentIndex gets selected-image;
                        // the trailing space keeps the two class names apart.
                        contentBuilder.AddAttribute(37, "class", "preview-image " + (image.Order == ViewModel.CurrentIndex ? "selected-image" : ""));
                        contentBuilder.CloseElement();
                        contentBuilder.CloseElement();
                    }
                    contentBuilder.CloseElement();

                    contentBuilder.OpenElement(38, "span");
                    contentBuilder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NextSlide));
                    contentBuilder.AddAttribute(40, "class", "right-arrow");
                    contentBuilder.AddMarkupContent(41, "<i class=\"fa fa-chevron-right\"></i>");
                    contentBuilder.CloseElement();

                    contentBuilder.CloseElement();
                    contentBuilder.CloseElement();
                }));
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Visible is bound to IsLoading, which is true whenever this branch is chosen.
        /// </summary>
        private void RenderSpinner(RenderTreeBuilder builder)
        {
            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "comet-lite-image-gallery-container spinner-container");
            builder.OpenComponent<SfSpinner>(52);
            builder.AddAttribute(53, "Size", "60");
            builder.AddAttribute(54, "Visible", ViewModel.IsLoading);
            builder.AddAttribute(55, "CssClass", "e-spinner-overlay");
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Shown when images are neither loaded nor loading; it uses the gallery's card class with
        /// a placeholder icon and the NoImages text.
        /// </summary>
        private void RenderEmptyGallery(RenderTreeBuilder builder)
        {
            builder.OpenElement(60, "div");
            builder.OpenComponent<SfCard>(61);
            builder.AddAttribute(62, "CssClass", "comet-lite-image-gallery-card");
            builder.AddAttribute(63, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<CardContent>(64);
                cardBuilder.AddAttribute(65, "ChildContent", (RenderFragment)(contentBuilder =>
                {
                    contentBuilder.OpenElement(66, "div");
                    contentBuilder.AddAttribute(67, "class", "comet-lite-image-gallery-container");
                    contentBuilder.OpenElement(68, "div");
                    contentBuilder.AddAttribute(69, "class", "main-image-container-empty");
                    contentBuilder.AddMarkupContent(70, "<i class=\"fa fa-image empty-image\"></i>");
                    contentBuilder.OpenElement(71, "p");
                    contentBuilder.AddContent(72, DiscoverAndAnalyseResources.NoImages);
                    contentBuilder.CloseElement();
                    contentBuilder.CloseElement();
                    contentBuilder.CloseElement();
                }));
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        #endregion
    }
}
