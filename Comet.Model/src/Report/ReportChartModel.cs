/*
 * One chart slice holding a category label, a count, and an optional colour and description.
 */
namespace Comet.Model.Report
{
    public class ReportChartModel
    {
        public ReportChartModel(string category, int count, string? colour = null, string? description = null)
        {
            Category = category;
            Count = count;
            Colour = colour;
            Description = description;
        }

        public string? Category { get; set; }
        public string? Description { get; set; }
        public int Count { get; set; }
        public string? Colour { get; set; }

        /// <summary>
        /// Description first, then " : ", then Category. A null part is concatenated as empty, so a
        /// null Description yields " : " followed by the category.
        /// </summary>
        public string CategoryDesc => this.Description + " : " + this.Category;
    }
}
