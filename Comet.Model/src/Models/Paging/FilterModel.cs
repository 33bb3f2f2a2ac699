/*
 * One filter condition: a field name, a FilterOperator and an untyped value to compare with.
 */
using Comet.Common.Constants;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.Paging
{
    public class FilterModel
    {
        public string FieldName { get; set; }
        public FilterOperator Operator { get; set; }
        public object Value { get; set; }
    }
}
