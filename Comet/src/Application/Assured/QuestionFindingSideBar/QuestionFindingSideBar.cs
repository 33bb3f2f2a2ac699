/*
 * Renders a right-hand overlay sidebar that lists the findings of the current investigation, one
 * tab per finding, all driven by an injected view model. On initialization the component
 * subscribes to the view model's PropertyChanged so that any property change triggers a re-render,
 * then calls Init; Dispose disposes the view model. The render tree is built by hand. The sidebar
 * exists only while the view model is visible and has findings, and its open state is two-way
 * bound to Visible. Inside it are a close button, a heading with the investigation name, and a tab
 * strip whose items come from the Findings list.
 */
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Navigations;

using TabItem = Syncfusion.Blazor.Navigations.TabItem;

namespace Comet.Application.Assured.QuestionFindingSideBar;

[Layout(typeof(MainLayout))]
public class QuestionFindingSidebar : ComponentBase, IDisposable
{
    [Inject]
    private QuestionFindingSideBarViewModel ViewModel { get; set; }

    private SfTab GridTab { get; set; }

    protected override void OnInitialized()
    {
        // InvokeAsync runs StateHasChanged on the component's renderer dispatcher, because
        // PropertyChanged may be raised outside it. Subscribing before Init means that changes
        // made during Init also cause a re-render.
        ViewModel.PropertyChanged += async (sender, e) => await InvokeAsync(StateHasChanged);
        ViewModel.Init();
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        ViewModel.Dispose();
    }

    /// <summary>
    /// Each literal integer passed to the builder is a sequence number that Blazor's diffing uses
    /// to match frames between renders. The numbers must stay fixed for their position and rise in
    /// source order, so added calls need new, unused numbers rather than shifting existing ones.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // When either value is false nothing is rendered, so the sidebar is removed from the tree
        // rather than just closed. For example, with Visible true but no findings, the page shows
        // no sidebar.
        if (ViewModel.Visible && ViewModel.HasFindings)
        {
            __builder.OpenComponent<Syncfusion.Blazor.Navigations.SfSidebar>(0);
            __builder.AddComponentParameter(1, "ID", "finding-side-bar");
            __builder.AddComponentParameter(2, "Type", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Navigations.SidebarType>(Syncfusion.Blazor.Navigations.SidebarType.Over));
            __builder.AddComponentParameter(3, "Width", "50%");
            __builder.AddComponentParameter(4, "EnableGestures", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(
                    false
            ));
            __builder.AddComponentParameter(5, "Position", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Navigations.SidebarPosition>(Syncfusion.Blazor.Navigations.SidebarPosition.Right));
            // Key/value pairs from ViewModel.HtmlAttributes are passed through to the sidebar as
            // extra attributes alongside the fixed parameters.
            __builder.AddMultipleAttributes(6, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, object>>>(
                   ViewModel.HtmlAttributes
            ));
            // IsOpen and IsOpenChanged form a two-way binding. When the sidebar closes itself, the
            // callback writes false into ViewModel.Visible, which on the next render also fails
            // the outer condition and drops the sidebar entirely.
            __builder.AddComponentParameter(7, "IsOpen", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(
                   ViewModel.Visible
            ));
            __builder.AddComponentParameter(8, "IsOpenChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<bool>>(
                EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => ViewModel.Visible = __value, ViewModel.Visible))
            ));
            __builder.AddAttribute(9, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                __builder2.OpenElement(10, "div");
                __builder2.AddAttribute(11, "class", "d-flex flex-column");
                __builder2.AddAttribute(12, "b-0up54p2xmh");
                __builder2.OpenElement(13, "div");
                __builder2.AddAttribute(14, "style", "font-size: 16px;");
                __builder2.AddAttribute(15, "b-0up54p2xmh");
                __builder2.OpenComponent<Syncfusion.Blazor.Buttons.SfButton>(16);
                // The close button calls ToggleFindingSidebar on the view model instead of setting
                // Visible directly.
                __builder2.AddComponentParameter(17, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                    ViewModel.ToggleFindingSidebar
                ));
                __builder2.AddComponentParameter(18, "CssClass", "e-link");
                __builder2.AddComponentParameter(19, "IconCss", "far fa-times");
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(20, "\r\n                ");
                __builder2.OpenElement(21, "h2");
                __builder2.AddAttribute(22, "class", "ml-2");
                __builder2.AddAttribute(23, "b-0up54p2xmh");
                __builder2.OpenElement(24, "span");
                __builder2.AddAttribute(25, "class", "primary-text");
                __builder2.AddAttribute(26, "b-0up54p2xmh");
                // The heading reads as the audit-findings resource string, then a dash, then the
                // investigation name.
                __builder2.AddContent(27, global::Comet.Resources.InvestigateModule.Investigation.Investigation.Investigation.AuditFindings);
                __builder2.CloseElement();
                __builder2.AddContent(28, " - ");
                __builder2.AddContent(29, 
                    ViewModel.InvestigationName
                );
                __builder2.CloseElement();
                __builder2.AddMarkupContent(30, "\r\n                ");
                __builder2.OpenComponent<Syncfusion.Blazor.Navigations.SfTab>(31);
                __builder2.AddComponentParameter(32, "CssClass", "ml-1 pt-1");
                __builder2.AddAttribute(33, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                {
                    // Both the next and previous tab transitions use SlideRight, so switching tabs
                    // animates in the same direction either way.
                    __builder3.OpenComponent<Syncfusion.Blazor.Navigations.TabAnimationSettings>(34);
                    __builder3.AddAttribute(35, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                    {
                        __builder4.OpenComponent<Syncfusion.Blazor.Navigations.TabAnimationNext>(36);
                        __builder4.AddComponentParameter(37, "Effect", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.AnimationEffect>(global::Syncfusion.Blazor.AnimationEffect.SlideRight));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(38, "\r\n                        ");
                        __builder4.OpenComponent<Syncfusion.Blazor.Navigations.TabAnimationPrevious>(39);
                        __builder4.AddComponentParameter(40, "Effect", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.AnimationEffect>(global::Syncfusion.Blazor.AnimationEffect.SlideRight));
                        __builder4.CloseComponent();
                    }
                    ));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(41, "\r\n                    ");
                    __builder3.OpenComponent<Syncfusion.Blazor.Navigations.TabItems>(42);
                    __builder3.AddAttribute(43, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                    {
                        // Renders one QuestionFindingTabItem per finding, in list order, and Index
                        // carries the zero-based position: the third finding gets Index 2.
                        // Repeating sequence number 44 inside the loop is allowed, because Blazor
                        // matches these repeated frames by their order.
                        for (int i = 0; i < ViewModel.Findings.Count; i++)
                        {
                            __builder4.OpenComponent<global::Comet.Application.Assured.QuestionFindingSideBar.QuestionFindingTabItem>(44);
                            __builder4.AddComponentParameter(45, "Finding", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Comet.Model.AuditSectionQuestionFinding.AuditSectionQuestionFindingModel>(
                                ViewModel.Findings[i]
                            ));
                            __builder4.AddComponentParameter(46, "Index", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(
                                i
                            ));
                            __builder4.CloseComponent();
                        }
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
        }
    }
}
