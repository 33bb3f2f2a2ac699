/*
 * Renders an investigation "add event" tile by hand with a RenderTreeBuilder, showing either an
 * add button or, once the view model's IsAddingNew is true, nested cards around a multiline
 * textbox with a remaining-character label. The view model holds the state, and the component
 * redraws whenever the view model raises PropertyChanged. Typing updates the description through
 * ViewModel.OnDescriptionUpdate. Pressing Enter and losing focus both call ViewModel.Save, and the
 * Enter call passes true so the view model can skip the focus-out save that follows it. AddNew
 * switches the view model into adding mode and then calls a JavaScript "focus" function with the
 * input's id.
 */
using System;
using System.Threading.Tasks;
using Comet.Resources.InvestigateModule.Investigation.SidGrid;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Cards;
using Syncfusion.Blazor.Inputs;

namespace Comet.Application.Investigation.InvestigationEventTileCreate;

using SidGrid = Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid;

/// <summary>
/// When this component is reached as a routed page, MainLayout wraps it.
/// </summary>
[Layout(typeof(MainLayout))]
public class InvestigationEventTileCreate : ComponentBase, IDisposable
{
    #region Fields

    /// <summary>
    ///     The component reference used for static methods call.
    /// </summary>
    private DotNetObjectReference<InvestigationEventTileCreate> componentReference;

    #endregion

    #region Auto Properties

    /// <summary>
    /// Used only once, in OnInitialized, so a later change to this parameter is not passed on to
    /// the view model.
    /// </summary>
    [Parameter] public Guid InvestigationId { get; set; }

    [Inject] private IJSRuntime JSRuntime { get; set; }

    [Inject] private InvestigationEventTileCreateViewModel ViewModel { get; set; }

    #endregion

    #region Rendering

    /// <summary>
    /// Each branch uses its own fixed sequence numbers (2–4 and 5–10), so switching IsAddingNew
    /// replaces the whole subtree rather than patching one into the other.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "investigation-event-tile-create");

        if (ViewModel.IsAddingNew)
        {
            builder.OpenComponent<SfCard>(2);
            builder.AddComponentParameter(3, "CssClass", "event-column");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)RenderColumnContent);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<SfButton>(5);
            // The callback is created with this component as receiver, so after AddNew completes,
            // Blazor re-renders this component.
            builder.AddComponentParameter(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddNew));
            // The button label comes from the SidGrid resource class, brought in through the alias
            // above.
            builder.AddComponentParameter(7, "Content", SidGrid.AddNew);
            builder.AddComponentParameter(8, "IsPrimary", false);
            builder.AddComponentParameter(9, "CssClass", "add-button");
            builder.AddComponentParameter(10, "IconCss", "far fa-plus");
            builder.CloseComponent();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// The nesting runs outer SfCard, CardContent, inner SfCard "new-event", CardContent, then
    /// RenderInput, with each fragment numbering its own frames from 0.
    /// </summary>
    private void RenderColumnContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CardContent>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)RenderEventTile);
        builder.CloseComponent();
    }

    private void RenderEventTile(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SfCard>(0);
        builder.AddComponentParameter(1, "ID", "new-event");
        builder.AddComponentParameter(2, "CssClass", "event-tile");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)RenderEventTileContent);
        builder.CloseComponent();
    }

    private void RenderEventTileContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CardContent>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)RenderInput);
        builder.CloseComponent();
    }

    private void RenderInput(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");

        builder.OpenComponent<SfTextBox>(1);
        // This id must match the one Focus sends to JavaScript, or the focus call will not find
        // the textbox.
        builder.AddComponentParameter(2, "ID", ViewModel.InputId);
        builder.AddComponentParameter(3, "oninput",
            EventCallback.Factory.Create<ChangeEventArgs>(this, ViewModel.OnDescriptionUpdate));
        // Focus loss saves without the Enter flag; if Enter has just saved, this call only clears
        // the view model's flag and returns.
        builder.AddComponentParameter(4, "onfocusout",
            EventCallback.Factory.Create<FocusEventArgs>(this, OnFocusOut));
        builder.AddComponentParameter(5, "onkeypress",
            EventCallback.Factory.Create<KeyboardEventArgs>(this, OnInputUpdate));
        builder.AddComponentParameter(6, "Multiline", true);
        builder.AddComponentParameter(7, "CssClass", "event-textbox");
        builder.AddComponentParameter(8, "HtmlAttributes", ViewModel.TextBoxAtt);
        builder.CloseComponent();

        builder.OpenElement(9, "label");
        builder.AddAttribute(10, "style", "bottom: -5px; position: absolute; right: 5px; z-index: 10;");
        builder.AddAttribute(11, "class", "float-right;");
        // Shows the count the view model keeps for the remaining characters, placed at the
        // textbox's bottom-right corner.
        builder.AddContent(12, ViewModel.CharsLeft);
        builder.CloseElement();

        builder.CloseElement();
    }

    #endregion

    #region Public Methods

    protected override void OnInitialized()
    {
        // InvokeAsync moves StateHasChanged onto the renderer's context, because the view model
        // may raise PropertyChanged after an await on another thread.
        ViewModel.PropertyChanged += async (_, _) => { await InvokeAsync(StateHasChanged); };

        ViewModel.Init(InvestigationId);

        base.OnInitialized();
    }

    public async Task AddNew()
    {
        ViewModel.AddNew();
        // The input only exists once IsAddingNew is true; the JavaScript focus waits for the render
        // that draws it.
        await Focus();
    }

    #endregion

    #region Public Methods

    public async Task Focus()
    {
        // Needs a global JavaScript function named "focus" that accepts an element id.
        await JSRuntime.InvokeVoidAsync("focus", ViewModel.InputId);
    }

    #endregion

    #region Private Methods

    private async void OnInputUpdate(KeyboardEventArgs args)
    {
        // Every key other than Enter is ignored here; the text itself arrives through oninput.
        if (args.Key == "Enter")
        {
            await ViewModel.Save(true);
        }
    }

    #endregion

    #region IDisposable implementation

    public void Dispose()
    {
        GC.SuppressFinalize(this);

        // Always Release the component reference
        componentReference?.Dispose();

        // Let the View Model Clean Itself up as well
        ViewModel.Dispose();
    }

    #endregion

    #region Overrides

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        // The reference is created only once, on the first render, and Dispose releases it.
        if (firstRender)
        {
            //Creates a static reference to be used for static methods call.
            componentReference = DotNetObjectReference.Create(this);
        }
    }

    #endregion

    private async Task OnFocusOut(FocusEventArgs eventArgs)
    {
        await ViewModel.Save();
    }
}
