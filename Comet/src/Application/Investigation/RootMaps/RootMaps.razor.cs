/*
 * Renders the root map page for one investigation from the view model, showing only a spinner
 * until the view model reports its state as loaded. Once loaded, it draws the category tabs, a
 * card with the current category title and gateway question and its No/Yes buttons, and a
 * collapsible list of sub-categories for the current tab. Below these it adds back and forward
 * navigation buttons chosen by the tab index. Every view model property change requests a
 * re-render, and disposing the page disposes the view model.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Spinner;
using System;
using System.Threading.Tasks;
using Comet.Model.InvestigationCometFactor;
using Comet.Model.Models.RootMap;
using Comet.Application.Investigation.RootMapSubCategory;
using Comet.Shared;
using Comet.Shared.Components;

namespace Comet.Application.Investigation.RootMaps
{
    [Layout(typeof(MainLayout))]
    public class RootMaps : ComponentBase, IDisposable
    {
        /// <summary>
        /// Yes and No swap between these two classes by CategoryChecked, so exactly one of them is
        /// styled as primary at any time.
        /// </summary>
        private const string PrimaryButtonClass = "ml-2 cf-primary-btn";
        private const string SecondaryButtonClass = "ml-2 cf-secondary-btn";

        [Parameter]
        public Guid InvestigationId { get; set; }

        [Inject]
        private RootMapsViewModel ViewModel { get; set; }

        /// <summary>
        /// Sequence numbers are fixed literals, as Blazor's diffing expects; each nested
        /// RenderFragment writes through its own builder, so its numbers only need to be unique
        /// inside that fragment.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (ViewModel.StateLoaded)
            {
                builder.OpenComponent<CometTabs>(0);
                builder.AddComponentParameter(1, "CurrentTab", ViewModel.CometTabIndex);
                // Tab clicks go straight to SelectCometTab, which also reloads the category,
                // question and sub-categories for the new tab.
                builder.AddComponentParameter(2, "TabSelected", EventCallback.Factory.Create<int>(this, ViewModel.SelectCometTab));
                builder.CloseComponent();

                builder.OpenComponent<SfCard>(3);
                builder.AddComponentParameter(4, "CssClass", "cfa-card mt-4 mb-4");
                builder.AddAttribute(5, "ChildContent", (RenderFragment)(cardBuilder =>
                {
                    cardBuilder.OpenComponent<CardHeader>(6);
                    cardBuilder.AddComponentParameter(7, "Title", ViewModel.RootMapCategory);
                    cardBuilder.CloseComponent();

                    cardBuilder.OpenComponent<CardContent>(9);
                    cardBuilder.AddAttribute(10, "ChildContent", (RenderFragment)(contentBuilder =>
                    {
                        contentBuilder.OpenElement(11, "p");
                        contentBuilder.AddContent(12, ViewModel.GatewayQuestion);
                        contentBuilder.CloseElement();
                    }));
                    cardBuilder.CloseComponent();

                    cardBuilder.OpenComponent<CardFooter>(14);
                    cardBuilder.AddAttribute(15, "ChildContent", (RenderFragment)(footerBuilder =>
                    {
                        footerBuilder.OpenElement(16, "div");
                        footerBuilder.AddAttribute(17, "class", "d-flex");
                        footerBuilder.OpenElement(18, "div");
                        footerBuilder.AddAttribute(19, "class", "d-flex ml-auto");

                        footerBuilder.OpenComponent<SfButton>(20);
                        // Both answer buttons are disabled while the investigation is read-only
                        // (closed, archived or deleted).
                        footerBuilder.AddComponentParameter(21, "Disabled", ViewModel.ReadOnly);
                        footerBuilder.AddComponentParameter(22, "Content", Comet.Resources.Common.Common.No);
                        // When CategoryChecked is false, No gets "ml-2 cf-primary-btn" and Yes
                        // gets "ml-2 cf-secondary-btn"; when it is true the classes are reversed.
                        footerBuilder.AddComponentParameter(23, "CssClass", !ViewModel.CategoryChecked ? PrimaryButtonClass : SecondaryButtonClass);
                        footerBuilder.AddComponentParameter(24, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.OnNoClick));
                        footerBuilder.CloseComponent();

                        footerBuilder.OpenComponent<SfButton>(26);
                        footerBuilder.AddComponentParameter(27, "Disabled", ViewModel.ReadOnly);
                        footerBuilder.AddComponentParameter(28, "Content", Comet.Resources.Common.Common.Yes);
                        footerBuilder.AddComponentParameter(29, "CssClass", ViewModel.CategoryChecked ? PrimaryButtonClass : SecondaryButtonClass);
                        footerBuilder.AddComponentParameter(30, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.OnYesClick));
                        footerBuilder.CloseComponent();

                        footerBuilder.CloseElement();
                        footerBuilder.CloseElement();
                    }));
                    cardBuilder.CloseComponent();
                }));
                builder.CloseComponent();

                builder.OpenElement(31, "div");
                builder.AddAttribute(32, "class", "dropdown-container");
                builder.OpenComponent<SfCard>(33);
                // The "expanded" class is added only when the category is checked, so
                // sub-categories are shown once the gateway question is answered Yes.
                builder.AddComponentParameter(34, "CssClass", ViewModel.CategoryChecked ? " sub-category-container expanded" : "sub-category-container");
                builder.AddAttribute(35, "ChildContent", (RenderFragment)(subCategoryBuilder =>
                {
                    // One RootMapSubCategory is emitted per entry of SelectedCategory; reusing
                    // sequence 36 inside the loop is the normal Blazor pattern for repeated
                    // content, and every entry receives the current comet factor's id.
                    foreach (var category in ViewModel.SelectedCategory)
                    {
                        subCategoryBuilder.OpenComponent<RootMapSubCategory.RootMapSubCategory>(36);
                        subCategoryBuilder.AddComponentParameter(37, "Category", category);
                        subCategoryBuilder.AddComponentParameter(38, "CometFactorId", ViewModel.CurrentCometFactorNav.InvestigationCometFactorId);
                        subCategoryBuilder.CloseComponent();
                    }
                }));
                builder.CloseComponent();
                builder.CloseElement();

                builder.OpenElement(39, "div");
                builder.AddAttribute(40, "class", "d-flex");
                builder.OpenElement(41, "div");
                builder.AddAttribute(42, "class", "d-flex ml-auto mt-4");

                // Back appears only above tab 0 and forward buttons only on tabs 0 to 3, which
                // keeps RootMapTabBack and RootMapTabForward within tabs 0 to 4.
                if (ViewModel.CometTabIndex > 0)
                {
                    // Starting sequences are spaced by five because AddNavigationButton uses
                    // sequence through sequence + 4; for example 43 covers 43–47 and the next
                    // block starts at 48.
                    AddNavigationButton(builder, 43, ViewModel.RootMapTabBack, "cf-outline-btn", Comet.Resources.Common.Common.Back);
                }

                if (ViewModel.CometTabIndex == 0)
                {
                    AddNavigationButton(builder, 48, ViewModel.RootMapTabForward, "cf-primary-btn",
                        Comet.Resources.InvestigateModule.Investigation.RootCauseAnalysis.RootCauseAnalysis.GoOperatingEnvironment);
                }

                if (ViewModel.CometTabIndex == 1)
                {
                    AddNavigationButton(builder, 53, ViewModel.RootMapTabForward, PrimaryButtonClass,
                        Comet.Resources.InvestigateModule.Investigation.RootCauseAnalysis.RootCauseAnalysis.GoManagement);
                }

                if (ViewModel.CometTabIndex == 2)
                {
                    AddNavigationButton(builder, 58, ViewModel.RootMapTabForward, PrimaryButtonClass,
                        Comet.Resources.InvestigateModule.Investigation.RootCauseAnalysis.RootCauseAnalysis.GoEquipment);
                }

                if (ViewModel.CometTabIndex == 3)
                {
                    AddNavigationButton(builder, 63, ViewModel.RootMapTabForward, PrimaryButtonClass,
                        Comet.Resources.InvestigateModule.Investigation.RootCauseAnalysis.RootCauseAnalysis.GoTraining);
                }

                // On the last tab the forward button either moves to the next comet factor or,
                // after the final factor, leads to the root cause review.
                if (ViewModel.CometTabIndex == 4)
                {
                    if (!ViewModel.AtFinalCometFactor())
                    {
                        // The lambda reads CometFactorIndex when clicked, not when rendered, and
                        // it is only built when the current factor is not the last one, so index +
                        // 1 stays inside CometFactors.
                        AddNavigationButton(builder, 68,
                            () => ViewModel.SelectCometFactor(ViewModel.CometFactors[ViewModel.CometFactorIndex + 1]),
                            PrimaryButtonClass,
                            Comet.Resources.InvestigateModule.Investigation.RootCauseAnalysis.RootCauseAnalysis.GoNextCometFactor);
                    }
                    else
                    {
                        AddNavigationButton(builder, 73, ViewModel.GotToRootCauseReview, PrimaryButtonClass,
                            Comet.Resources.InvestigateModule.Investigation.RootCauseAnalysis.RootCauseAnalysis.GoRootCauseReview);
                    }
                }

                builder.CloseElement();
                builder.CloseElement();
                return;
            }

            // Sequences start at 78, after the last navigation range 73–77.
            builder.OpenComponent<SfSpinner>(78);
            builder.AddComponentParameter(79, "Size", "60");
            builder.AddComponentParameter(80, "Visible", true);
            builder.AddComponentParameter(81, "CssClass", "e-spinner-overlay");
            builder.CloseComponent();
        }

        /// <summary>
        /// Uses five consecutive sequence numbers starting at sequence. onClick is wrapped as an
        /// EventCallback bound to this component, and text becomes the button's ChildContent.
        /// </summary>
        private void AddNavigationButton(RenderTreeBuilder builder, int sequence, System.Action onClick, string cssClass, string text)
        {
            builder.OpenComponent<SfButton>(sequence);
            builder.AddComponentParameter(sequence + 1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            builder.AddComponentParameter(sequence + 2, "CssClass", cssClass);
            builder.AddAttribute(sequence + 3, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(sequence + 4, text)));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            // The handler is attached before InitAsync, so every property set during
            // initialisation, including StateLoaded at its end, asks for a re-render. InvokeAsync
            // moves the re-render onto the renderer's context when a change is raised from
            // elsewhere.
            ViewModel.PropertyChanged += (sender, e) => InvokeAsync(StateHasChanged);
            await ViewModel.InitAsync(InvestigationId);
        }

        public void Dispose()
        {
            // Disposing the view model ends its stream subscriptions, so its handlers stop running
            // after the page is gone.
            ViewModel.Dispose();
        }
    }
}
