/*
 * Builds its markup by hand through a RenderTreeBuilder: the spinner is rendered first and outside
 * the wrapper, then one outer div holds the toolbar, stepper, sidebar and body slots. The only
 * changing input is Body.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Comet.Application.Assured.AssuredLite.Toolbar;
using Comet.Application.Investigation.EeSidebar;
using Comet.Application.Investigation.Spinner;
namespace Comet.Application.Assured.AssuredLite
{
    /// <summary>
    /// Shell layout for the assured lite pages: a spinner, then the toolbar, the stepper header, the
    /// sidebar and the page body. It is itself nested in MainLayout.
    /// </summary>
    [Layout(typeof(Comet.Shared.MainLayout))]
    public class AssuredLiteLayout : LayoutComponentBase
    {
        /// <summary>
        /// Sequence numbers are literal and rise through the method. The gaps are harmless. Keep
        /// them constant between renders, because the diff matches frames by these numbers.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<InvestigationSpinner>(0);
            builder.CloseComponent();

            builder.OpenElement(2, "div");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "assured-lite-toolbar");
            builder.OpenComponent<AssuredLiteToolbar>(7);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "assured-lite-header");
            builder.OpenComponent<AssuredLiteStepper>(12);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenComponent<EESidebar>(15);
            builder.CloseComponent();

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "main");
            // Body is the routed page's content; the "main" div is the only slot for it.
            builder.AddContent(20, Body);
            builder.CloseElement();

            // Closes the outer div opened at sequence 2. Each OpenElement needs a matching
            // CloseElement.
            builder.CloseElement();
        }
    }
}
