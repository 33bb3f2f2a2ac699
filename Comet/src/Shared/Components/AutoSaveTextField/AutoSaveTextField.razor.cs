/*
 * Blazor code-behind for a text field that forwards edits and saves through an injected view
 * model. Parameters are handed to the view model once, the component re-renders whenever the view
 * model raises PropertyChanged, and the view model is disposed with the component.
 */
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.RichTextEditor;
using Comet.Helpers;

namespace Comet.Shared.Components.AutoSaveTextField;

public partial class AutoSaveTextField : IAsyncDisposable
{
    /// <summary>
    /// A single static toolbar command set, shared by every instance.
    /// </summary>
    private static readonly List<ToolbarItemModel> Tools =
    [
        new ToolbarItemModel { Command = ToolbarCommand.Bold },
        new ToolbarItemModel { Command = ToolbarCommand.Italic },
        new ToolbarItemModel { Command = ToolbarCommand.Underline },
        new ToolbarItemModel { Command = ToolbarCommand.StrikeThrough },
        new ToolbarItemModel { Command = ToolbarCommand.OrderedList },
        new ToolbarItemModel { Command = ToolbarCommand.UnorderedList },
        new ToolbarItemModel { Command = ToolbarCommand.Outdent },
    ];

    [Parameter]
    public Func<string, Task<bool>> OnSave { get; set; }

    [Parameter]
    public string Value { get; set; }

    [Parameter]
    public EventCallback<string> ValueChanged { get; set; }

    [Parameter]
    public bool Readonly { get; set; }

    [Parameter]
    public bool RichTextEditor { get; set; }

    [Parameter]
    public bool Inline { get; set; }

    [Parameter]
    public bool SingleLine { get; set; }

    [Parameter]
    public string Placeholder { get; set; }

    [Inject]
    private AutoSaveTextFieldViewModel ViewModel { get; set; }

    protected override void OnInitialized()
    {
        // Saves run inside Task.Run, so change notifications can arrive off the render thread;
        // InvokeAsync marshals StateHasChanged back onto it.
        ViewModel.PropertyChanged += (sender, e) => InvokeAsync(StateHasChanged);
        // Parameters are copied only here, so later changes to OnSave, ValueChanged or SingleLine
        // do not reach the view model.
        ViewModel.Init(OnSave, ValueChanged, SingleLine);
    }

    public ValueTask DisposeAsync() => ViewModel.DisposeAsync();
}
