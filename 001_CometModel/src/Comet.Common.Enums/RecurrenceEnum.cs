namespace Comet.Common.Enums
{
    public static class RecurrenceEnum
    {
        public enum Recurrence
        {
            None
        }
    }
}
