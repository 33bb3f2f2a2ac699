/*
 * Renders a Syncfusion modal dialog that is always visible, taking its title, body and extra
 * buttons from parameters. Nested render fragments build the header and body templates, a button
 * row of optional Cancel, caller Buttons and optional Save, and a Closed event handler. Both the
 * Cancel button and any close of the dialog run CancelClicked, which cancels the cascaded
 * ModalDialogReference before invoking OnCancel, while Save only invokes OnSave.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Popups;

namespace Comet.Shared.Components;

public class CometDialog : ComponentBase
{
    /// <summary>
    /// This must be cascaded from an ancestor, since CancelClicked calls it unconditionally.
    /// </summary>
    [CascadingParameter]
    public Comet.DialogSystem.ModalDialogReference ModalDialogReference { get; set; }

    [Parameter]
    public string Title { get; set; }

    [Parameter]
    public EventCallback OnCancel { get; set; }
    
    [Parameter]
    public bool ShowSave { get; set; }
    
    [Parameter]
    public EventCallback OnSave { get; set; }

    [Parameter]
    public RenderFragment Content { get; set; }
    
    [Parameter]
    public RenderFragment Buttons { get; set; }
    
    /// <summary>
    /// Whether to show the cancel button or not
    /// </summary>
    [Parameter]
    public bool ShowCancel { get; set; } = true;

    /// <summary>
    /// Custom text to override the standard "cancel" text of the cancel button
    /// </summary>
    [Parameter]
    public string CancelText { get; set; } = Resources.Common.Common.Cancel;
    
    /// <summary>
    /// Custom text to override the standard "save" text of the save button
    /// </summary>
    [Parameter]
    public string SaveText { get; set; } = Resources.Common.Common.Save;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SfDialog>(0);
        builder.AddComponentParameter(1, "IsModal", true);
        // Visible is fixed at true, so the dialog shows whenever this component is rendered.
        builder.AddComponentParameter(2, "Visible", true);
        builder.AddComponentParameter(3, "Width", "800px");
        builder.AddComponentParameter(4, "AllowPrerender", false);
        builder.AddComponentParameter(5, "ShowCloseIcon", true);
        builder.AddComponentParameter(6, "CloseOnEscape", true);
        builder.AddComponentParameter(7, "AllowDragging", true);
        // Sequence numbers are constant literals, which Blazor's diff relies on, and each lambda
        // fragment starts its own numbering at 0.
        builder.AddAttribute(8, "ChildContent", (RenderFragment)BuildDialogContent);
        builder.CloseComponent();
    }

    private void BuildDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DialogTemplates>(0);
        builder.AddAttribute(1, "Header", (RenderFragment)(headerBuilder => headerBuilder.AddContent(0, Title)));
        builder.AddAttribute(2, "Content", (RenderFragment)(contentBuilder => contentBuilder.AddContent(0, Content)));
        builder.CloseComponent();

        builder.OpenComponent<DialogButtons>(3);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildButtons);
        builder.CloseComponent();

        builder.OpenComponent<DialogEvents>(5);
        // Closing through the close icon or Escape fires Closed, which takes the same path as the
        // Cancel button.
        builder.AddComponentParameter(6, "Closed", EventCallback.Factory.Create<CloseEventArgs>(this, CancelClicked));
        builder.CloseComponent();
    }

    private void BuildButtons(RenderTreeBuilder builder)
    {
        if (ShowCancel)
        {
            builder.OpenComponent<DialogButton>(0);
            builder.AddComponentParameter(1, "IsPrimary", false);
            builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CancelClicked));
            builder.AddComponentParameter(3, "Content", CancelText);
            builder.CloseComponent();
        }

        // Caller buttons sit between Cancel and Save, and a null Buttons adds nothing.
        builder.AddContent(4, Buttons);

        if (ShowSave)
        {
            builder.OpenComponent<DialogButton>(5);
            builder.AddComponentParameter(6, "IsPrimary", true);
            builder.AddComponentParameter(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveClicked));
            builder.AddComponentParameter(8, "Content", SaveText);
            builder.CloseComponent();
        }
    }

    private Task CancelClicked()
    {
        ModalDialogReference.Cancel();
        return OnCancel.InvokeAsync();
    }
    
    /// <summary>
    /// Unlike CancelClicked, this neither cancels nor closes ModalDialogReference.
    /// </summary>
    private Task SaveClicked()
    {
        return OnSave.InvokeAsync();
    }
}
