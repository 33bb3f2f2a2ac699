using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Comet.Application.Assured.QuestionFindingSideBar;
using Comet.Application.Investigation.EeSidebar;
using Comet.Application.Investigation.Spinner;
using Comet.Shared;
namespace Comet.Application.Investigation.InvestigationLayout
{
    /// <summary>
    /// Shell layout for the investigation pages: a spinner, then the investigation toolbar, the
    /// stepper header, the sidebars (expert extensions, audit findings) and the page body. It is
    /// itself nested in MainLayout.
    /// </summary>
    [Layout(typeof(MainLayout))]
    public class InvestigationLayout : LayoutComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<InvestigationSpinner>(0);
            builder.CloseComponent();

            builder.OpenElement(1, "div");

            builder.OpenComponent<InvestigationToolbar>(2);
            builder.CloseComponent();

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "investigation-header");
            builder.OpenComponent<InvestigationStepper>(5);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenComponent<EESidebar>(6);
            builder.CloseComponent();

            builder.OpenComponent<QuestionFindingSidebar>(7);
            builder.CloseComponent();

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "main");
            builder.AddContent(10, Body);
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
