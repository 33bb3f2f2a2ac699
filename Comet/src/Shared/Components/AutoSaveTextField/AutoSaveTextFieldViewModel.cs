/*
 * Tracks the saving state for an autosave text field and, in single-line mode, debounces edits so
 * that only the last value within 750 ms is saved. Init must run before ControlValueChanged or
 * Save. DisposeAsync waits for the latest scheduled save before releasing the cancellation source.
 */
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.RichTextEditor;
using Comet.Resources.Shared.AutoSaveTextField;
using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Shared.Components.AutoSaveTextField;

public class AutoSaveTextFieldViewModel(IToastUiService toastUiService) : ViewModelBase, IAsyncDisposable
{
    private CancellationTokenSource cts = new();
    private Func<string, Task<bool>> onSave;
    private EventCallback<string> onValueChanged;
    private bool? isSaving;
    private bool singleLine;
    private Task saveTask;

    public bool? IsSaving
    {
        get => isSaving;
        set => SetValue(ref isSaving, value);
    }

    public async ValueTask DisposeAsync()
    {
        if (saveTask != null)
        {
            await saveTask;
        }

        cts.Dispose();
    }

    public void Init(Func<string, Task<bool>> onSave, EventCallback<string> onValueChanged, bool singleLine)
    {
        this.onSave = onSave;
        this.onValueChanged = onValueChanged;
        this.singleLine = singleLine;
    }

    public async Task Save(string newValue)
    {
        this.IsSaving = true;
        var result = await onSave(newValue);
        // A false result from onSave leaves IsSaving null rather than false, so a failed save is
        // distinguished from a successful one.
        this.IsSaving = result ? false : null;
    }

    public async Task ControlValueChanged(string value)
    {
        await onValueChanged.InvokeAsync(value);
        // In multi-line mode the value is only forwarded and no save is scheduled.
        if (singleLine)
        {
            if (saveTask != null)
            {
                // Cancelling the previous token stops a pending save. For example, typing "a" then
                // "ab" 300 ms apart saves only "ab", 750 ms after the second edit.
                await cts.CancelAsync();
                cts.Dispose();
                cts = new();
            }

            saveTask = Task.Run(async () =>
            {
                await Task.Delay(750, cts.Token);
                // This catches a cancel that lands just as the delay completes.
                cts.Token.ThrowIfCancellationRequested();
                await Save(value);
            }, cts.Token);
        }
    }

    public void ImageDragHandler(BeforeImageDropEventArgs args)
    {
        toastUiService.ShowWarning(Comet.Resources.Shared.AutoSaveTextField.AutoSaveTextField.AttachmentUpload,
            Comet.Resources.Shared.AutoSaveTextField.AutoSaveTextField.AttachmentUploadNotAllowedMes);
        // Cancelling the event keeps the dropped image out of the editor.
        args.Cancel = true;
    }
}
