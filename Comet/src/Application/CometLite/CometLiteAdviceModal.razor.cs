/*
 * Renders a modal advice dialog for the lite investigation flow, built with render-tree calls
 * instead of markup. The dialog shows as soon as the component renders. It has no close icon and
 * ignores Escape, so the only way out the code offers is the single primary OK button, which calls
 * Close on the supplied ModalDialogReference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Comet.DialogSystem;
using Comet.Shared;
using Syncfusion.Blazor.Popups;
using CommonResources = Comet.Resources.Common.Common;
using DiscoverAndAnalyseResources = Comet.Resources.InvestigateModule.Investigation.DiscoverAndAnalyse.DiscoverAndAnalyse;

namespace Comet.Application.CometLite
{
    [Layout(typeof(MainLayout))]


    public class CometLiteAdviceModal : ComponentBase
    {

        /// <summary>
        /// Supplied by whoever opens the dialog; the OK button dereferences it, so it must be set
        /// before the button is clicked.
        /// </summary>
        [Parameter] 
        public ModalDialogReference ModalDialogReference { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Each call site keeps a fixed sequence number so the renderer can match frames
            // between renders; numbers may skip, as 15 does here, but should keep their order when
            // the code is edited.
            builder.OpenComponent<SfDialog>(0);
            builder.AddComponentParameter(1, "IsModal", true);
            builder.AddComponentParameter(2, "Visible", true);
            builder.AddComponentParameter(3, "Width", "560px");
            builder.AddComponentParameter(4, "AllowPrerender", false);
            builder.AddComponentParameter(5, "ShowCloseIcon", false);
            builder.AddComponentParameter(6, "CloseOnEscape", false);
            builder.AddComponentParameter(7, "AllowDragging", true);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(dialogBuilder =>
            {
                // The template takes the header and body as separate fragments; the body wraps the
                // resource message in one paragraph element.
                dialogBuilder.OpenComponent<DialogTemplates>(9);
                dialogBuilder.AddAttribute(10, "Header", (RenderFragment)(headerBuilder =>
                {
                    headerBuilder.AddContent(11, DiscoverAndAnalyseResources.COMETLiteInvestigation);
                }));
                dialogBuilder.AddAttribute(12, "Content", (RenderFragment)(contentBuilder =>
                {
                    contentBuilder.OpenElement(13, "p");
                    contentBuilder.AddContent(14, DiscoverAndAnalyseResources.COMETLiteInvestigationMes);
                    contentBuilder.CloseElement();
                }));
                dialogBuilder.CloseComponent();

                dialogBuilder.OpenComponent<DialogButtons>(16);
                dialogBuilder.AddAttribute(17, "ChildContent", (RenderFragment)(buttonsBuilder =>
                {
                    buttonsBuilder.OpenComponent<DialogButton>(18);
                    buttonsBuilder.AddComponentParameter(19, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ModalDialogReference.Close()));
                    buttonsBuilder.AddComponentParameter(20, "IsPrimary", true);
                    buttonsBuilder.AddComponentParameter(21, "Content", CommonResources.OK);
                    buttonsBuilder.CloseComponent();
                }));
                dialogBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
        
    }
}
