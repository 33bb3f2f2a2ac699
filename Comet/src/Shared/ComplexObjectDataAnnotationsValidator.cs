/*
 * Hooks the cascading EditContext. A full validation request clears every message and walks the
 * model recursively, while a field change rechecks only that property. All messages share one
 * store keyed by the owning object and member name. A cascading EditContext, as from EditForm, is
 * required, because OnInitialized uses it at once.
 */
using System.Collections;
using System.ComponentModel.DataAnnotations;
using Comet.Model.Validation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Comet.Shared
{
    /// <summary>
    /// Validates a form's model by its data annotations, as DataAnnotationsValidator does, and each object that a property marked
    /// ValidateComplexType (or ValidateComplexObject) holds, so that a message shows at the field of the object it is about.
    /// </summary>
    public class ComplexObjectDataAnnotationsValidator : ComponentBase, IDisposable
    {
        /// <summary>
        /// Clearing it removes only the messages this component added, not those of other
        /// validators.
        /// </summary>
        private ValidationMessageStore messages;

        [CascadingParameter]
        private EditContext EditContext { get; set; }

        protected override void OnInitialized()
        {
            this.messages = new ValidationMessageStore(this.EditContext);
            this.EditContext.OnValidationRequested += this.OnValidationRequested;
            this.EditContext.OnFieldChanged += this.OnFieldChanged;
        }

        public void Dispose()
        {
            this.EditContext.OnValidationRequested -= this.OnValidationRequested;
            this.EditContext.OnFieldChanged -= this.OnFieldChanged;
        }

        private void OnValidationRequested(object sender, ValidationRequestedEventArgs e)
        {
            // Cleared first so that errors fixed since the last request disappear.
            this.messages.Clear();
            this.Validate(this.EditContext.Model);
            this.EditContext.NotifyValidationStateChanged();
        }

        private void OnFieldChanged(object sender, FieldChangedEventArgs e)
        {
            var field = e.FieldIdentifier;
            // Looked up on the field's own model, so nested fields resolve on their object; names
            // with no public property are skipped.
            var property = field.Model.GetType().GetProperty(field.FieldName);
            if (property is null)
                return;
            var results = new List<ValidationResult>();
            // Runs only that property's attributes, not IValidatableObject or nested objects.
            Validator.TryValidateProperty(property.GetValue(field.Model), new ValidationContext(field.Model) { MemberName = field.FieldName }, results);
            // Only this field's messages are replaced; other fields keep theirs.
            this.messages.Clear(field);
            this.messages.Add(field, results.Select(r => r.ErrorMessage));
            this.EditContext.NotifyValidationStateChanged();
        }

        private void Validate(object model)
        {
            var results = new List<ValidationResult>();
            // Passing true runs every attribute, not just Required; IValidatableObject runs only
            // if all attributes pass.
            Validator.TryValidateObject(model, new ValidationContext(model), results, true);
            foreach (var result in results)
            {
                // A result with no member names adds no message.
                foreach (var member in result.MemberNames)
                    this.messages.Add(new FieldIdentifier(model, member), result.ErrorMessage);
            }

            foreach (var property in model.GetType().GetProperties().Where(p => p.IsDefined(typeof(ValidateComplexTypeAttribute), true)))
            {
                var value = property.GetValue(model);
                // A collection is walked item by item, and anything else becomes a one-item array.
                // A null property gives a one-item array holding null, which the check below
                // skips.
                foreach (var item in (value as IEnumerable)?.Cast<object>() ?? new[] { value })
                {
                    if (item != null)
                        this.Validate(item);
                }
            }
        }
    }
}
