/*
 * Carries a list of items of type T alongside a Count value.
 */
using System.Collections.Generic;

namespace Comet.Model.Models.Paging
{
    public class PagedModel<T>
    {
        public int Count { get; set; }
        public List<T> Items { get; set; }
    }
}
