/*
 * Optional date range with From and To bounds.
 */
namespace Comet.Model.Report
{
    public class DateFilterModel
    {
        public DateTime? To { get; set; }
        public DateTime? From { get; set; }
    }
}
