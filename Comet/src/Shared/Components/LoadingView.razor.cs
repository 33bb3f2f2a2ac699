using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Spinner;

namespace Comet.Shared.Components;

/// <summary>
/// Wraps content so a spinner replaces it while IsLoading is true.
/// </summary>
public class LoadingView : ComponentBase
{
    #region Parameters

    /// <summary>
    /// Whether the spinner is shown instead of the content
    /// </summary>
    [Parameter]
    public bool IsLoading { get; set; }

    /// <summary>
    /// The RenderFragment to display when done loading.
    /// </summary>
    [Parameter]
    public RenderFragment ChildContent { get; set; }

    #endregion

    /// <summary>
    /// Shows a spinner while loading, otherwise the child content
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (IsLoading)
        {
            builder.OpenComponent<SfSpinner>(0);
            builder.AddComponentParameter(1, "Size", "60");
            builder.AddComponentParameter(2, "Visible", true);
            builder.AddComponentParameter(3, "CssClass", "e-spinner-overlay");
            builder.CloseComponent();
            // Returning here means the child content is not rendered at all while loading, so its
            // components are removed and later rebuilt rather than hidden.
            return;
        }

        // A null ChildContent renders nothing.
        builder.AddContent(4, ChildContent);
    }
}
