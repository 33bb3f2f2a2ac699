using System.ComponentModel.DataAnnotations;

namespace Comet.Common.Attributes
{
    /// <summary>
    /// A consequence is required when the SID type in SIDTypeProperty is "CRT" (a chart); under
    /// any other SID type none is needed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ConsequenceRequiredAttribute : ValidationAttribute
    {
        private const string ChartSidType = "CRT";

        /// <summary>
        /// Name of the SID type property on the validated object.
        /// </summary>
        public string SIDTypeProperty { get; set; }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var property = validationContext.ObjectType.GetProperty(this.SIDTypeProperty)
                ?? throw new ArgumentException($"Unknown property {this.SIDTypeProperty}.", nameof(this.SIDTypeProperty));
            var sidType = property.GetValue(validationContext.ObjectInstance) as string;

            if (sidType == ChartSidType && (value == null || value is Guid id && id == Guid.Empty))
            {
                var memberNames = validationContext.MemberName == null ? null : new[] { validationContext.MemberName };
                return new ValidationResult(this.FormatErrorMessage(validationContext.DisplayName), memberNames);
            }

            return ValidationResult.Success;
        }
    }
}
