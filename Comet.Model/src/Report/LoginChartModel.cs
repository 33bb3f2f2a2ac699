/*
 * One point of a login chart: a category, a date and a count.
 */
namespace Comet.Model.Report
{
    public class LoginChartModel
    {
        public string Category { get; set; }
        public DateTime Date { get; set; }

        /// <summary>
        /// Day, abbreviated month name and four-digit year, with the month name taken from the
        /// current culture.
        /// </summary>
        public string DateString => this.Date.ToString("dd-MMM-yyyy");
        public int Count { get; set; }

    }
}
