/*
 * Builds the render tree by hand for a clickable card that shows one audit finding. Every value
 * shown is read from the injected view model, which OnInitialized fills once from the Model
 * parameter. A click anywhere on the outer div asks the view model to open the finding modal. The
 * attachment, score and notes icons appear only when the view model's matching value is set. Any
 * PropertyChanged event from the view model triggers a re-render.
 */
using System;
using Comet.Application.Assured.FindingModal;
using Comet.Application.Assured.Services.Interfaces;
using Comet.Helpers;
using Comet.Model.AuditSectionQuestionFinding;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Popups;
using RootCauseReviewResources = Comet.Resources.InvestigateModule.Investigation.RootCauseReview.RootCauseReview;

namespace Comet.Application.Assured.FindingTile
{
    [Layout(typeof(Comet.Shared.MainLayout))]
    public class AuditFindingTile : ComponentBase
    {
        [Parameter]
        public string CssClass { get; set; }
        [Parameter]
        public AuditSectionQuestionFindingModel Model { get; set; }

        [Inject]
        private AuditFindingTileViewModel ViewModel { get; set; }

        /// <summary>
        /// Sequence numbers are fixed literals so that Blazor's diffing can match frames between
        /// renders. Each one must stay unique and constant for its position, including the numbers
        /// used inside the nested fragments.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "investigation-event-tile " + CssClass);
            // The handler sits on the outer div, so a click on any part of the card, badges
            // included, opens the modal.
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ShowAuditFindingModal()));
            builder.OpenComponent<SfCard>(3);
            // The finding id is passed to the card as a string, which the view model converts in
            // Init.
            builder.AddComponentParameter(4, "ID", ViewModel.FindingId);
            builder.AddComponentParameter(5, "CssClass", "event-tile");
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<CardContent>(7);
                cardBuilder.AddAttribute(8, "ChildContent", (RenderFragment)(contentBuilder =>
                {
                    contentBuilder.OpenElement(9, "p");
                    contentBuilder.AddAttribute(10, "class", "event-description");
                    contentBuilder.AddContent(11, ViewModel.Name);
                    contentBuilder.CloseElement();

                    contentBuilder.OpenElement(12, "div");
                    contentBuilder.AddAttribute(13, "class", "event-icons");
                    // The event-icons div is always emitted. When there are no attachments, it is
                    // simply left empty.
                    if (ViewModel.HasAttachments)
                    {
                        contentBuilder.OpenComponent<SfTooltip>(14);
                        contentBuilder.AddComponentParameter(15, "Content", RootCauseReviewResources.Attachments);
                        contentBuilder.AddAttribute(16, "ChildContent", (RenderFragment)(tooltipBuilder =>
                        {
                            tooltipBuilder.AddMarkupContent(17, "<span class=\"far fa-paperclip\"></span>");
                        }));
                        contentBuilder.CloseComponent();
                    }
                    contentBuilder.CloseElement();

                    contentBuilder.OpenElement(18, "div");
                    contentBuilder.AddAttribute(19, "class", "finding-badges");
                    // The score badge depends only on ScoreColour being non-null. ScoreName is
                    // used as its tooltip text. HtmlAttributes.ScoreIcon supplies extra attributes
                    // for the span, built from that colour.
                    if (ViewModel.ScoreColour != null)
                    {
                        contentBuilder.OpenComponent<SfTooltip>(20);
                        contentBuilder.AddComponentParameter(21, "Content", ViewModel.ScoreName);
                        contentBuilder.AddAttribute(22, "ChildContent", (RenderFragment)(tooltipBuilder =>
                        {
                            tooltipBuilder.OpenElement(23, "span");
                            tooltipBuilder.AddAttribute(24, "class", "fas fa-circle");
                            tooltipBuilder.AddMultipleAttributes(25, HtmlAttributes.ScoreIcon(ViewModel.ScoreColour));
                            tooltipBuilder.CloseElement();
                        }));
                        contentBuilder.CloseComponent();
                    }
                    // The notes icon is added to the same finding-badges div, after the score
                    // badge when both are present.
                    if (ViewModel.HasNotes)
                    {
                        contentBuilder.OpenComponent<SfTooltip>(26);
                        contentBuilder.AddComponentParameter(27, "Content", RootCauseReviewResources.COMETNotepad);
                        contentBuilder.AddAttribute(28, "ChildContent", (RenderFragment)(tooltipBuilder =>
                        {
                            tooltipBuilder.AddMarkupContent(29, "<span class=\"fas fa-clipboard notes\"></span>");
                        }));
                        contentBuilder.CloseComponent();
                    }
                    contentBuilder.CloseElement();
                }));
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        protected override void OnInitialized()
        {
            // The handler is attached before Init, so the property changes made during Init also
            // ask for a re-render. InvokeAsync runs StateHasChanged on the renderer's dispatcher.
            ViewModel.PropertyChanged += async (s, a) => { await InvokeAsync(StateHasChanged); };
            // Model is copied into the view model only here, at first initialisation.
            ViewModel.Init(Model);
            base.OnInitialized();
        }
    }
}
