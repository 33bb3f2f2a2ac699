namespace Comet.Common.Constants
{
    /// <summary>
    /// One entry of a drop down built from a constant table: the stored value and its text.
    /// </summary>
    public class LookupItem<T>
    {
        public T Value { get; set; }
        public string Text { get; set; }
    }
}
