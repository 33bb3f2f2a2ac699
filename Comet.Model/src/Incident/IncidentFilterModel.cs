/*
 * Collects optional incident search criteria: type code, place, date range, severity, risk,
 * category and tags. Each criterion is nullable, so an unset one can be told apart from a set one.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Incident
{
    public class IncidentFilterModel
    {
        /// <summary>
        /// A type code longer than three characters fails validation, while null passes.
        /// </summary>
        [StringLength(3)]
        public string? Type { get; set; }
        public Guid? RegionId { get; set; }
        public Guid? LocationId { get; set; }
        public Guid? SubLocationId { get; set; }
        public DateTime? From { get; set; }
        public DateTime? To { get; set; }
        public string? Severity { get; set; }
        public string? Risk { get; set; }
        public Guid? IncidentCategoryId { get; set; }
        public Guid? IncidentSubCategoryId { get; set; }
        public List<Guid>? IncidentTagIds { get; set; }
    }
}
