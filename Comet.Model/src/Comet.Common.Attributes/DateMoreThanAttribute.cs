namespace Comet.Common.Attributes
{
    /// <summary>
    /// Fails when the date is more than (later than) the date in DateProperty.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DateMoreThanAttribute : DateComparisonAttribute
    {
        /// <summary>
        /// The error message; another name for ErrorMessage.
        /// </summary>
        public string Error
        {
            get => this.ErrorMessage;
            set => this.ErrorMessage = value;
        }

        protected override bool IsInOrder(DateTime value, DateTime other) => value <= other;
    }
}
