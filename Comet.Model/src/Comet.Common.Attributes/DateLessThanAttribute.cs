namespace Comet.Common.Attributes
{
    /// <summary>
    /// Fails when the date is less than (earlier than) the date in DateProperty.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DateLessThanAttribute : DateComparisonAttribute
    {
        protected override bool IsInOrder(DateTime value, DateTime other) => value >= other;
    }
}
