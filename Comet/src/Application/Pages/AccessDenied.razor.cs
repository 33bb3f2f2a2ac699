/*
 * Renders the access-denied page with a warning image, the view model's title and description, and
 * a primary button. The button's click runs the view model's NavigateToDashboard. OnInitialized
 * subscribes to the view model's PropertyChanged so that any later change to the title or
 * description re-renders the page. The subscription is made through InvokeAsync, because Blazor
 * only accepts StateHasChanged on the renderer's dispatcher.
 */
using Syncfusion.Blazor.Buttons;
using Comet.Application.ViewModels;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Comet.Application.Pages;

[Route("/accessDenied"), Layout(typeof(MainLayout))]
public class AccessDenied : ComponentBase
{
    [Inject]
    private AccessDeniedViewModel ViewModel { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals rather than computed values, so Blazor's diff can
        // match each frame to the same frame on the next render.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "access-denied");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "style", "max-width: 500px; text-align:center;");
        builder.AddMarkupContent(4, "<img src=\"_content/Comet.Application/images/warning.png\" class=\"mb-3\" height=\"128\">\r\n        ");

        builder.OpenElement(5, "h1");
        builder.AddAttribute(6, "class", "text-center h5");
        builder.AddContent(7, ViewModel.Title);
        builder.CloseElement();

        builder.OpenElement(8, "p");
        builder.AddAttribute(9, "class", "text-center text-muted");
        builder.AddContent(10, ViewModel.Description);
        builder.CloseElement();

        builder.OpenComponent<SfButton>(11);
        builder.AddComponentParameter(12, "IsPrimary", true);
        builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NavigateToDashboard));
        builder.AddAttribute(14, "ChildContent", (RenderFragment)(button =>
        {
            button.AddContent(15, "Go to Dashboard");
        }));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        // InvokeAsync marshals the re-render onto the renderer's dispatcher, so the handler works
        // even when the view model raises PropertyChanged from another thread.
        ViewModel.PropertyChanged += async (_, _) => { await InvokeAsync(StateHasChanged); };
    }
}
