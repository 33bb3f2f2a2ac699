/*
 * Renders an admin page, reachable at two routes, that places a Syncfusion card around a two-tab
 * control: the first tab hosts AuditTemplateTable and the second ArchivedAuditTemplateTable. The
 * page takes no parameters and holds no state of its own. Both table components are opened without
 * attributes, so whatever data they show is loaded inside them. The tab's Selecting event is
 * routed to a shared handler in SfUtility.
 */
using Comet.Common;
using Comet.Common.Permissions;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Cards;

namespace Comet.Application.Assured.Admin.AuditTemplates;

[Layout(typeof(MainLayout))]
[Route("/admin/audittemplates")]
[Route("/assured/admin/audittemplates")]
[HasPermission(AssuredPermissions.CanEditTemplate)]
public class AllAuditTemplates : ComponentBase
{
    /// <summary>
    /// The integer arguments are sequence numbers that Blazor's diff uses to match frames between
    /// renders, so each must stay unique and in ascending order within this method; renumbering or
    /// reusing one changes how updates are applied.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "content-scrolling-container");
        __builder.OpenComponent<Syncfusion.Blazor.Cards.SfCard>(2);
        // Child content is passed as a RenderFragment lambda, and each nesting level gets its own
        // builder variable (__builder2, __builder3 and so on); the lambdas run when the card
        // renders its content, not at this point.
        __builder.AddAttribute(3, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<global::Syncfusion.Blazor.Navigations.SfTab>(4);
            __builder2.AddAttribute(5, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenComponent<global::Syncfusion.Blazor.Navigations.TabEvents>(6);
                // Creating the callback with this as receiver means that after
                // SfUtility.DisableTabSwitchOnSwipe runs, Blazor re-renders this component,
                // because ComponentBase handles the event dispatch.
                __builder3.AddComponentParameter(7, "Selecting", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<global::Syncfusion.Blazor.Navigations.SelectingEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Syncfusion.Blazor.Navigations.SelectingEventArgs>(this, Comet.Utility.SfUtility.DisableTabSwitchOnSwipe)));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(8, "\r\n            ");
                __builder3.OpenComponent<global::Syncfusion.Blazor.Navigations.TabItems>(9);
                __builder3.AddAttribute(10, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.OpenComponent<global::Syncfusion.Blazor.Navigations.TabItem>(11);
                    // HeaderTemplate supplies the tab's title text, while ContentTemplate below
                    // supplies the body shown when that tab is active.
                    __builder4.AddAttribute(12, "HeaderTemplate", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                        __builder5.AddContent(13, "Audit Templates");
                    }
                    ));
                    __builder4.AddAttribute(14, "ContentTemplate", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                        __builder5.OpenComponent<Comet.Application.Assured.Admin.AuditTemplates.Table.AuditTemplateTable>(15);
                        __builder5.CloseComponent();
                    }
                    ));
                    __builder4.CloseComponent();
                    __builder4.AddMarkupContent(16, "\r\n                ");
                    __builder4.OpenComponent<global::Syncfusion.Blazor.Navigations.TabItem>(17);
                    __builder4.AddAttribute(18, "HeaderTemplate", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                        __builder5.AddContent(19, "Archived Audit Templates");
                    }
                    ));
                    __builder4.AddAttribute(20, "ContentTemplate", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                        __builder5.OpenComponent<Comet.Application.Assured.Admin.AuditTemplates.Table.ArchivedAuditTemplateTable>(21);
                        __builder5.CloseComponent();
                    }
                    ));
                    __builder4.CloseComponent();
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
        // Closes must mirror opens in reverse order, component before element here, or the render
        // tree is malformed.
        __builder.CloseElement();
    }
}
