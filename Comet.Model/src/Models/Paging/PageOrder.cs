/*
 * One sort instruction: a field name and the OrderByDirection to sort it by.
 */
using Comet.Common.Constants;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.Paging
{
    public class PageOrder
    {
        public string FieldName { get; set; }
        public OrderByDirection Direction { get; set; }
    }
}
