/*
 * Describes a page request: Skip and Take counts, filter and search conditions built from
 * FilterModel, and sort orders built from PageOrder.
 */
using System.Collections.Generic;

namespace Comet.Model.Models.Paging
{
    public class PagedRequestModel
    {
        public int Take { get; set; }
        public int Skip { get; set; }

        public List<FilterModel> Filters { get; set; }
        public List<PageOrder> Sorting { get; set; }
        public List<FilterModel> Search { get; set; }
    }
}
