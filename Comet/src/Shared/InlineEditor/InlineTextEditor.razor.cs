/*
 * Inline text editor whose parameters are copied into its view model on every parameter update.
 * The editing state and the value each arrive with a change callback, so the view model can report
 * edits back to the parent.
 */
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;

namespace Comet.Shared.InlineEditor
{
    public partial class InlineTextEditor : ViewBase<InlineTextEditorViewModel>
    {
        [Parameter]
        public string Label { get; set; }

        [Parameter]
        public bool IsEditing { get; set; }

        [Parameter]
        public EventCallback<bool> IsEditingChanged { get; set; }

        [Parameter]
        public bool Required { get; set; }

        [Parameter]
        public bool Disabled { get; set; }
        
        [Parameter]
        public bool Multiline { get; set; }

        [Parameter]
        public string Value { get; set; }

        [Parameter]
        public EventCallback<string> ValueChanged { get; set; }

        protected override void OnParametersSet()
        {
            ViewModel.IsEditing = IsEditing;
            ViewModel.IsEditingChanged = IsEditingChanged;
            ViewModel.Label = Label;
            ViewModel.Required = Required;
            ViewModel.Disabled = Disabled;
            ViewModel.Value = Value;
            ViewModel.ValueChanged = ValueChanged;

            // This runs after all the assignments, so ParametersSet sees the values from the
            // current update together.
            ViewModel.ParametersSet();
        }
    }
}
