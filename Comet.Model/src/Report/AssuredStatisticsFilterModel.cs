/*
 * Filter criteria for assured statistics. Nullable fields allow each criterion to be left unset. A
 * free-text non-conformance choice is turned into a tri-state bool.
 */
using Comet.Common.Attributes;

namespace Comet.Model.Report
{
    public class AssuredStatisticsFilterModel
    {
        public Guid[]? Locations { get; set; }

        /// <summary>
        /// Each date attribute names the other date property, so From and To are validated as a
        /// pair.
        /// </summary>
        [DateMoreThan(DateProperty = "To", Error = "Please ensure the To Date is not less than the From Date")]
        public DateTime? From { get; set; }

        [DateLessThan(DateProperty = "From", ErrorMessage = "Please ensure the From Date is not more than the To Date")]
        public DateTime? To { get; set; }

        public Guid? AuditTypeId { get; set; }
        public Guid? AuditCriteriaId { get; set; }

        public Guid? AuditFunctionId { get; set; }
        public Guid? AuditFindingTypeId { get; set; }
        public Guid? AuditVendorId { get; set; }
        public Guid? AuditTagId { get; set; }
        public string? AuditTemplateInspectionType { get; set; }

        /// <summary>
        /// Derived from NonConformanceString by exact, case-sensitive comparison. "Compliant" gives
        /// false, any other non-empty text (including "compliant") gives true, and null or empty
        /// gives null.
        /// </summary>
        public bool? AuditFindingNonConformance {
            get {
                if (!string.IsNullOrEmpty(this.NonConformanceString)) {
                    if (this.NonConformanceString == "Compliant") {
                        return false;
                    }
                    return true;
                }
                return null;
            }
        }

        public string NonConformanceString { get; set; }

        public string InvestigationActionStatus { get; set; }
        
        public Guid? UserId { get; set; }

        public bool ResetChartFilters { get; set; }
    }
}
