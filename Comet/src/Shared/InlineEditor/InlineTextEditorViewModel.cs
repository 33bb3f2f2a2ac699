/*
 * Holds the state and actions behind an inline text editor whose value and editing mode belong to
 * the parent. The parent reads changes back through the ValueChanged and IsEditingChanged
 * callbacks. ParametersSet has to run after parameters change, because it turns Disabled and
 * IsEditing into the visibility of the Edit, Save and Cancel buttons. Save goes through the
 * EditContext. Its validation handler adds or clears the required-field message before the value
 * is pushed out and editing ends.
 */
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Comet.Shared.InlineEditor;

public class InlineTextEditorViewModel : ViewModelBase
{
    private bool editVisible;
    private bool saveVisible;
    private bool cancelVisible;
    private readonly EditContext editContext;
    private readonly ValidationMessageStore validationMessageStore;

    public InlineTextEditorViewModel()
    {
        // The EditContext wraps this view model, so field identifiers such as Field(nameof(Value))
        // point at this object's Value property.
        editContext = new EditContext(this);
        editContext.OnValidationRequested += OnValidationRequested;

        validationMessageStore = new ValidationMessageStore(editContext);
    }

    public string Value { get; set; }

    public EventCallback<string> ValueChanged { get; set; }

    public bool IsEditing { get; set; }

    public EventCallback<bool> IsEditingChanged { get; set; }

    public bool Required { get; set; }

    public bool Disabled { get; set; }

    public string Label { get; set; }

    public bool EditVisible
    {
        get => editVisible;
        set => SetValue(ref editVisible, value);
    }

    public bool SaveVisible
    {
        get => saveVisible;
        set => SetValue(ref saveVisible, value);
    }

    public bool CancelVisible
    {
        get => cancelVisible;
        set => SetValue(ref cancelVisible, value);
    }

    public EditContext EditContext => editContext;

    public void ParametersSet()
    {
        // For example, Disabled false with IsEditing true hides Edit and shows Save and Cancel,
        // while Disabled true hides all three.
        EditVisible = !Disabled && !IsEditing;
        SaveVisible = !Disabled && IsEditing;
            CancelVisible = !Disabled && IsEditing;
    }

    public Task OnEditClicked()
    {
        if (!Disabled)
        {
            // Nothing changes locally here: editing mode starts only if the parent handles the
            // callback and passes IsEditing back as true.
            return IsEditingChanged.InvokeAsync(true);
        }
        return Task.CompletedTask;

    }

    public async Task OnSaveClicked()
    {
        // Validate raises OnValidationRequested, so the required check below runs here, and a
        // stored message makes this return before anything is sent.
        if (Disabled || !EditContext.Validate())
        {
            return;
        }
        
        // The new value goes to the parent before editing ends, so the parent already has it when
        // it leaves editing mode.
        await ValueChanged.InvokeAsync(Value);
        await IsEditingChanged.InvokeAsync(false);
    }

    public Task OnCancelClicked()
    {
        if (!Disabled)
        {
        return IsEditingChanged.InvokeAsync(false);
    }
        return Task.CompletedTask;
    }

    private void OnValidationRequested(object sender, ValidationRequestedEventArgs e)
    {
        // A null and an empty string both count as missing, but whitespace does not.
        if (Required && string.IsNullOrEmpty(Value))
        {
            var message = string.Format(Resources.Common.Common.FieldIsRequired, Label);
            validationMessageStore.Add(EditContext.Field(nameof(Value)), message);
        }
        else
        {
            // Clearing the field's message lets a value that was fixed after a failed save pass
            // the next Validate.
            validationMessageStore.Clear(EditContext.Field(nameof(Value)));
        }
    }
}
