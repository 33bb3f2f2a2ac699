/*
 * Renders a card that lists investigation barriers and investigation changes as two bulleted
 * lists, each item showing two text spans. The component forwards its two parameter lists to the
 * injected view model once, in OnInitialized. It then renders from the view model's
 * FilteredBarriers and FilteredChanges rather than from the parameters directly. Any
 * PropertyChanged raised by the view model schedules a re-render through InvokeAsync.
 */
using Comet.Model.InvestigationBarrier;
using Comet.Model.InvestigationChange;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;
using Syncfusion.Blazor.RichTextEditor;
using System;
using System.Collections.Generic;

namespace Comet.Application.Investigation.BarriersAndChangesCard
{
    [Layout(typeof(MainLayout))]
    public class BarriersAndChangesCard : ComponentBase
    {
        /// <summary>
        /// This list is read only in OnInitialized, and there is no parameter-set override, so
        /// values supplied after initialization do not reach the view model.
        /// </summary>
        [Parameter]
        public List<InvestigationBarrierModel> InvestigationBarriers { get; set; }

        [Parameter]
        public List<InvestigationChangeModel> InvestigationChanges { get; set; }

        /// <summary>
        /// Injected view model that supplies the lists the markup enumerates.
        /// </summary>
        [Inject]
        private BarriersAndChangesCardViewModel ViewModel { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfCard>(0);
            builder.AddComponentParameter(1, "CssClass", "cfa-card");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<CardHeader>(3);
                card.AddAttribute(4, "ChildContent", (RenderFragment)(header =>
                {
                    // AddMarkupContent inserts the string as raw HTML rather than as escaped text.
                    header.AddMarkupContent(5, "<div class=\"e-card-header-title\">Barriers & changes</div>");
                }));
                card.CloseComponent();
                card.AddMarkupContent(6, "\r\n    ");
                card.OpenComponent<CardContent>(7);
                card.AddAttribute(8, "ChildContent", (RenderFragment)(outerContent =>
                {
                    outerContent.OpenComponent<CardContent>(9);
                    outerContent.AddAttribute(10, "ChildContent", (RenderFragment)(content =>
                    {
                        content.OpenElement(11, "section");
                        content.AddMarkupContent(12, "<p><b>Barriers:</b></p>\r\n                ");
                        content.OpenElement(13, "ul");
                        content.AddAttribute(14, "style", "margin-bottom:30px");
                        // Every item reuses sequence numbers 15 to 19. Blazor expects this because
                        // sequence numbers mark positions in the code rather than items; with no
                        // keys set, items are matched by their order.
                        foreach (InvestigationBarrierModel barrier in ViewModel.FilteredBarriers)
                        {
                            content.OpenElement(15, "li");
                            content.OpenElement(16, "span");
                            // AddContent renders the barrier text escaped, unlike the markup
                            // headers around the lists.
                            content.AddContent(17, barrier.Barrier);
                            content.CloseElement();
                            content.OpenElement(18, "span");
                            content.AddContent(19, barrier.StatusDescription);
                            content.CloseElement();
                            content.CloseElement();
                        }
                        content.CloseElement();
                        content.AddMarkupContent(20, "\r\n                ");
                        content.AddMarkupContent(21, "<p><b>Changes:</b></p>\r\n                ");
                        content.OpenElement(22, "ul");
                        content.AddAttribute(23, "style", "margin-bottom:10px");
                        // Same layout as the barrier list, showing each change's Change and
                        // Description in two spans.
                        foreach (InvestigationChangeModel change in ViewModel.FilteredChanges)
                        {
                            content.OpenElement(24, "li");
                            content.OpenElement(25, "span");
                            content.AddContent(26, change.Change);
                            content.CloseElement();
                            content.OpenElement(27, "span");
                            content.AddContent(28, change.Description);
                            content.CloseElement();
                            content.CloseElement();
                        }
                        content.CloseElement();
                        content.CloseElement();
                    }));
                    outerContent.CloseComponent();
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        protected override void OnInitialized()
        {
            // Registered before Init so that changes the view model raises while initializing
            // already cause a re-render; InvokeAsync places StateHasChanged on the renderer's
            // context.
            ViewModel.PropertyChanged += async (s, e) =>
            {
                await InvokeAsync(StateHasChanged);
            };
            // Init receives the parameter lists as they are at first initialization, passed
            // through unchanged, including when a list is null.
            ViewModel.Init(this.InvestigationBarriers, this.InvestigationChanges);
            base.OnInitialized();
        }
    }
}
