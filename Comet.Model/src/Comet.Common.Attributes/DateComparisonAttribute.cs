using System.ComponentModel.DataAnnotations;

namespace Comet.Common.Attributes
{
    /// <summary>
    /// Compares the date it sits on with the date in DateProperty of the same object. A missing
    /// date on either side passes.
    /// </summary>
    public abstract class DateComparisonAttribute : ValidationAttribute
    {
        /// <summary>
        /// Name of the other date property on the validated object.
        /// </summary>
        public string DateProperty { get; set; }

        protected abstract bool IsInOrder(DateTime value, DateTime other);

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var property = validationContext.ObjectType.GetProperty(this.DateProperty)
                ?? throw new ArgumentException($"Unknown property {this.DateProperty}.", nameof(this.DateProperty));
            var other = property.GetValue(validationContext.ObjectInstance);

            if (value is DateTime date && other is DateTime otherDate && !this.IsInOrder(date, otherDate))
            {
                var memberNames = validationContext.MemberName == null ? null : new[] { validationContext.MemberName };
                return new ValidationResult(this.FormatErrorMessage(validationContext.DisplayName), memberNames);
            }

            return ValidationResult.Success;
        }
    }
}
