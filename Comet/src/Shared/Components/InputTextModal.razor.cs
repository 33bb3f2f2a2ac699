/*
 * Shows a Syncfusion modal dialog holding one text box that is bound two-way to Item, with a Save
 * and a Cancel button below it. Save runs OnOkAsync, which either closes the dialog through
 * ModalDialogReference with an Ok result carrying the current text, or sets invalid and leaves the
 * dialog open. BuildRenderTree and OnOkAsync share two pieces of state: Item, which the text box
 * updates, and invalid, which the handler sets. The next render reads invalid to add the error
 * class and the message. ModalDialogReference must be set before either button is pressed, because
 * both handlers call into it.
 */
using System;
using Comet.DialogSystem;
using Microsoft.AspNetCore.Components;

namespace Comet.Shared.Components;

/// <summary>
/// Modal dialog that asks for a text value and closes with it only when it is not null or empty.
/// Close icon and Escape are off, so the buttons are the only way out.
/// </summary>
public class InputTextModal : ComponentBase
{
    /// <summary>
    /// Set when Save is pressed with empty text. Nothing clears it, so the error styling stays
    /// until the dialog closes.
    /// </summary>
    private bool invalid;

    /// <summary>
    /// Close passes a result back through this reference and Cancel ends the dialog with no value.
    /// Neither handler checks it for null, so the code that opens the dialog has to supply it.
    /// </summary>
    [Parameter]
    public ModalDialogReference ModalDialogReference { get; set; }

    [Parameter]
    public string Title { get; set; } = "Confirm";

    [Parameter]
    public string SaveText { get; set; } = "Save";
        
    [Parameter]
    public string CancelText { get; set; } = "Cancel";

    /// <summary>
    /// Used both as the floating label of the text box and as the first word of the validation
    /// message, so changing it changes both.
    /// </summary>
    [Parameter]
    public string PlaceholderText { get; set; } = "Name";

    /// <summary>
    /// Starting text, then the live text, since the text box writes each edit back here through
    /// ValueChanged.
    /// </summary>
    [Parameter]
    public string Item { get; set; }

    /// <summary>
    /// Recomputed on every render. With the default placeholder it reads "Name cannot be empty.",
    /// which matches the only case OnOkAsync rejects.
    /// </summary>
    private string validationMessage =>
        PlaceholderText + " cannot be empty.";


    /// <summary>
    /// Builds the dialog: a header with Title, content holding the text box and an optional
    /// message, then the two buttons. Each sequence number is fixed to its position so Blazor can
    /// diff one render against the next.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Syncfusion.Blazor.Popups.SfDialog>(0);
        __builder.AddComponentParameter(1, nameof(Syncfusion.Blazor.Popups.SfDialog.IsModal), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>( true));
        // Visible is fixed at true, so the dialog shows for as long as this component is in the
        // render tree.
        __builder.AddComponentParameter(2, nameof(Syncfusion.Blazor.Popups.SfDialog.Visible), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>( true));
        __builder.AddComponentParameter(3, nameof(Syncfusion.Blazor.Popups.SfDialog.Width), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>( "800px"));
        __builder.AddComponentParameter(4, nameof(Syncfusion.Blazor.Popups.SfDialog.MinHeight), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>( "250px"));
        __builder.AddComponentParameter(5, nameof(Syncfusion.Blazor.Popups.SfDialog.AllowPrerender), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>( false));
        __builder.AddComponentParameter(6, nameof(Syncfusion.Blazor.Popups.SfDialog.ShowCloseIcon), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>( false));
        __builder.AddComponentParameter(7, nameof(Syncfusion.Blazor.Popups.SfDialog.CloseOnEscape), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>( false));
        // Dragging is the one interaction enabled here beyond the buttons and the text box.
        __builder.AddComponentParameter(8, nameof(Syncfusion.Blazor.Popups.SfDialog.AllowDragging), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>( true));
        __builder.AddAttribute(9, nameof(Syncfusion.Blazor.Popups.SfDialog.ChildContent), (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<Syncfusion.Blazor.Popups.DialogTemplates>(10);
            __builder2.AddAttribute(11, nameof(Syncfusion.Blazor.Popups.DialogTemplates.Header), (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.AddContent(12, Title);
            }
            ));
            __builder2.AddAttribute(13, nameof(Syncfusion.Blazor.Popups.DialogTemplates.Content), (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenElement(14, "div");
                __builder3.AddAttribute(15, "class", "col");
                __builder3.OpenComponent<Syncfusion.Blazor.Inputs.SfTextBox>(16);
                // "e-error" gives the box its error styling once a save has been rejected.
                __builder3.AddComponentParameter(17, nameof(Syncfusion.Blazor.Inputs.SfTextBox.CssClass), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>( invalid ? "e-error" : ""));
                __builder3.AddComponentParameter(18, nameof(Syncfusion.Blazor.Inputs.SfTextBox.Placeholder), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>( PlaceholderText));
                // Always keeps the placeholder shown as a label above the box, even when the box
                // holds text.
                __builder3.AddComponentParameter(19, nameof(Syncfusion.Blazor.Inputs.SfTextBox.FloatLabelType), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Inputs.FloatLabelType>( Syncfusion.Blazor.Inputs.FloatLabelType.Always));
                // Value, ValueChanged and ValueExpression together form a two-way binding to Item.
                __builder3.AddComponentParameter(20, nameof(Syncfusion.Blazor.Inputs.SfTextBox.Value), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>( Item));
                // The callback is created with this component as its receiver, so each value the
                // box reports is assigned to Item and this component re-renders.
                __builder3.AddComponentParameter(21, nameof(Syncfusion.Blazor.Inputs.SfTextBox.ValueChanged), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.String>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
                __value => Item = __value, Item))));
                __builder3.AddComponentParameter(22, nameof(Syncfusion.Blazor.Inputs.SfTextBox.ValueExpression), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>( () => Item));
                __builder3.CloseComponent();
                // The message is rendered only after a rejected save, not while the user is
                // typing.
                if (invalid)
                {
                    __builder3.OpenElement(23, "p");
                    __builder3.AddAttribute(24, "class", "invalid-text");
                    __builder3.AddContent(25, validationMessage);
                    __builder3.CloseElement();
                }
                // Closes the "col" div, which holds both the box and the message.
                __builder3.CloseElement();
            }
            ));
            __builder2.CloseComponent();
            // Keeps the whitespace that separated the templates from the buttons in the markup. It
            // has no effect on behaviour.
            __builder2.AddMarkupContent(26, "\r\n    ");
            __builder2.OpenComponent<Syncfusion.Blazor.Popups.DialogButtons>(27);
            __builder2.AddAttribute(28, nameof(Syncfusion.Blazor.Popups.DialogButtons.ChildContent), (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenComponent<Syncfusion.Blazor.Popups.DialogButton>(29);
                __builder3.AddComponentParameter(30, nameof(Syncfusion.Blazor.Popups.DialogButton.IsPrimary), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>( true));
                // Save is the primary button. Its callback has this component as receiver, so
                // Blazor re-renders after OnOkAsync returns, which is how a newly set invalid
                // becomes visible.
                __builder3.AddComponentParameter(31, nameof(Syncfusion.Blazor.Popups.DialogButton.OnClick), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnOkAsync)));
                __builder3.AddComponentParameter(32, nameof(Syncfusion.Blazor.Popups.DialogButton.Content), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>( SaveText));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(33, "\r\n        ");
                __builder3.OpenComponent<Syncfusion.Blazor.Popups.DialogButton>(34);
                __builder3.AddComponentParameter(35, nameof(Syncfusion.Blazor.Popups.DialogButton.IsPrimary), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>( false));
                // Cancel goes straight to OnCancelAsync without reading Item or invalid, so it
                // works even while the error is shown.
                __builder3.AddComponentParameter(36, nameof(Syncfusion.Blazor.Popups.DialogButton.OnClick), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnCancelAsync)));
                __builder3.AddComponentParameter(37, nameof(Syncfusion.Blazor.Popups.DialogButton.Content), Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>( CancelText));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
    }

    /// <summary>
    /// Only null and "" are rejected; whitespace-only text such as "  " passes and is returned as
    /// entered.
    /// </summary>
    public void OnOkAsync()
    {
        // For example, "abc" closes the dialog with Ok("abc"). Both null, for a box never typed in
        // with no starting Item, and "", for text that was cleared, fall through and set invalid.
        if (!string.IsNullOrEmpty(Item))
        {
            // The typed Ok result wraps whatever Item holds at this moment, which is the last
            // value the text box wrote back.
            ModalDialogReference.Close(ModalDialogResult.Ok<string>(Item));
            // Returning here keeps a successful save from falling through and setting invalid
            // after the dialog has closed.
            return;
        }
        // The check above never reads invalid, so a later Save with non-empty text still closes
        // the dialog even though the flag stays true.
        invalid = true;
    }

    /// <summary>
    /// Closes without a value.
    /// </summary>
    public void OnCancelAsync()
    {
        // Ends the dialog with no value, whatever text has been entered and whether or not a save
        // was rejected.
        ModalDialogReference.Cancel();
    }
}
