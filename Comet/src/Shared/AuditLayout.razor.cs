/*
 * Lays out audit pages within MainLayout: a spinner first, then one div holding the audit toolbar,
 * the audit stepper and, last, the routed page body.
 */
using Microsoft.AspNetCore.Components;

namespace Comet.Shared
{
    /// <summary>
    /// Nests this layout in MainLayout, whose markup wraps everything rendered here.
    /// </summary>
    [Layout(typeof(MainLayout))]
    public class AuditLayout : LayoutComponentBase
    {
        bool SidebarToggle;

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Comet.Application.Assured.AuditSpinner>(0);
            __builder.CloseComponent();
            __builder.AddMarkupContent(1, "\r\n\r\n");
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "b-89gbpmpcd8");
            __builder.OpenComponent<Comet.Application.Assured.AuditToolbar>(4);
            __builder.CloseComponent();
            __builder.AddMarkupContent(5, "\r\n    ");
            __builder.OpenComponent<Comet.Application.Assured.AuditStepper>(6);
            __builder.CloseComponent();
            __builder.AddMarkupContent(7, "\r\n    ");
            // Body is the page content handed to the layout; it renders after the stepper inside
            // the same div.
            __builder.AddContent(8, Body);
            __builder.CloseElement();
        }

        private void SidebarToggled()
        {
            SidebarToggle = !SidebarToggle;
        }
    } // class
} // namespace
