/*
 * Renders one sidebar link as a list item that wraps a NavLink. Clicks go through a view model
 * injected into each component, which passes the link's address to the navigation service.
 * OnInitialized hooks the view model's change notifications to a re-render and only then hands it
 * the Href parameter. Level sets the indent, and an optional icon class is drawn before the label.
 */
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;

namespace Comet.Shared.Components.NavMenu;

public class NavMenuLinkViewModel(INavigationUiService NavigationUiService) : ViewModelBase
{
    /// <summary>
    /// Captured once by Init, so a later change to the component's Href parameter does not change
    /// where a click navigates.
    /// </summary>
    private string href;

    public void Init(string href)
    {
        this.href = href;
    }

    public void NavigateToPage()
    {
        NavigationUiService.NavigateToPage(href);
    }

}
    
public class NavMenuLink : ComponentBase
{
    [Parameter] public int Level { get; set; }

    [Parameter] public string Href { get; set; }

    [Parameter] public string Label { get; set; }

    [Parameter] public string IconClass { get; set; }

    public bool HasIcon => !string.IsNullOrEmpty(IconClass);

    /// <summary>
    /// The sequence numbers are fixed constants so that Blazor's diffing can match elements between
    /// renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "li");
        builder.AddAttribute(1, "class", "nav-item px-2");

        builder.OpenComponent<NavLink>(2);
        builder.AddAttribute(3, "class", "nav-link");
        // With NavLinkMatch.All, the link is styled active only when the whole current URL matches
        // its href, not just a prefix.
        builder.AddAttribute(4, nameof(NavLink.Match), NavLinkMatch.All);
        // A click goes through the view model's stored href rather than reading the Href parameter
        // directly.
        builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.NavigateToPage()));
        builder.AddAttribute(6, nameof(NavLink.ChildContent), (RenderFragment)(content =>
        {
            content.OpenElement(7, "span");
            // The indent grows by 2rem per level; for example, Level 2 gives "margin-left: 4rem".
            content.AddAttribute(8, "style", $"margin-left: {Level * 2}rem; display: flex; flex-direction: row; align-items:center");

            if (HasIcon)
            {
                content.OpenElement(9, "span");
                // The "far " prefix is added in front of the caller's class; for example,
                // IconClass "fa-user" becomes "far fa-user".
                content.AddAttribute(10, "class", "far " + IconClass);
                content.AddAttribute(11, "aria-hidden", "true");
                content.CloseElement();
            }

            content.AddContent(12, Label);
            content.CloseElement();
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        // InvokeAsync runs StateHasChanged on the component's renderer context, since the change
        // event may be raised elsewhere. The handler is attached before Init so that any
        // notification raised during Init is not missed.
        ViewModel.PropertyChanged += (sender, e) => InvokeAsync(StateHasChanged);

        ViewModel.Init(Href);
    }

    [Inject]
    private NavMenuLinkViewModel ViewModel { get; set; }
}
