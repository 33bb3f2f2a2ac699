/*
 * Lays out the lite investigation pages: a spinner first, then one wrapper holding the toolbar, a
 * header with the stepper and an empty progress-chart placeholder, the sidebar, and the main area
 * where the routed page's Body is rendered. The layout itself sits inside the shared main layout.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Comet.Application.CometLite.CometLiteToolbar;
using Comet.Application.CometLite.CometLiteStepper;
using Comet.Application.Investigation.EeSidebar;
using Comet.Application.Investigation.Spinner;
namespace Comet.Application.CometLite
{
    [Layout(typeof(Comet.Shared.MainLayout))]
    public class CometLiteLayout : LayoutComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<InvestigationSpinner>(0);
            builder.CloseComponent();

            builder.OpenElement(2, "div");
            // The same bare attribute is put on every plain element here and is also written
            // inline in the raw markup below, so any stylesheet selector keyed on it matches all
            // of them.
            builder.AddAttribute(3, "b-b4yxkgbk2t");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "comet-lite-toolbar");
            builder.AddAttribute(6, "b-b4yxkgbk2t");
            builder.OpenComponent<CometLiteToolbar.CometLiteToolbar>(7);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "comet-lite-header");
            builder.AddAttribute(11, "b-b4yxkgbk2t");
            builder.OpenComponent<CometLiteStepper.CometLiteStepper>(12);
            builder.CloseComponent();
            builder.AddMarkupContent(13, "<div class=\"progress-chart\" b-b4yxkgbk2t></div>");
            builder.CloseElement();

            builder.OpenComponent<EESidebar>(15);
            builder.CloseComponent();

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "main");
            builder.AddAttribute(19, "b-b4yxkgbk2t");
            // Body is the content of the page that names this layout, such as the lite
            // review-and-approval pages.
            builder.AddContent(20, Body);
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
