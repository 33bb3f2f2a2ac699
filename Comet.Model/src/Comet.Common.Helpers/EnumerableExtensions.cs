namespace Comet.Common.Helpers
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Position of the first element equal to item, or -1 when there is none.
        /// </summary>
        public static int IndexOf<T>(this IEnumerable<T> source, T item)
        {
            var index = 0;
            foreach (var element in source)
            {
                if (EqualityComparer<T>.Default.Equals(element, item))
                {
                    return index;
                }

                index++;
            }

            return -1;
        }
    }
}
