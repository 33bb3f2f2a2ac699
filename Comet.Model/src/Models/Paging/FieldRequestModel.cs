/*
 * Names one field, a list of filters and a Take count.
 */
using System.Collections.Generic;

namespace Comet.Model.Models.Paging
{
    public class FieldRequestModel
    {
        public string FieldName { get; set; }
        public List<FilterModel> Filters { get; set; }
        public int Take { get; set; }
    }
}
