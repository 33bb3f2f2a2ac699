/*
 * Shared scheduling fields for audits: planned dates are required and actual dates are optional.
 * Display properties prefer the actual date when present and fall back to the planned one, and are
 * offered as DateTime, as nullable DateTime for grids, and as text formatted with
 * FormatConstants.DateFormat in the current UI culture.
 */
using Comet.Common.Constants;
using Comet.Common.Enums;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Comet.Model.Models.Audit
{
    public abstract class AuditModelBase
    {
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }

        [Required]
        public DateTime PlannedStartDate { get; set; }
        /// <summary>
        /// The Grid variants only widen the value to nullable; they are never null.
        /// </summary>
        public DateTime? PlannedStartDateGrid => PlannedStartDate;

        [Required]
        public DateTime PlannedEndDate { get; set; }
        public AuditStatusEnum.Status Status { get; set; }

        /// <summary>
        /// Left out of System.Text.Json output, unlike Status.
        /// </summary>
        [JsonIgnore]
        public AuditStatusEnum.Status DisplayStatus { get; set; }

        public DateTime DisplayStartDate
        {
            get
            {
                // For example, with no StartDate the planned start is shown; once StartDate is set
                // it takes over.
                return StartDate ?? PlannedStartDate;
            }
        }

        public DateTime? DisplayStartDateGrid
        {
            get
            {
                return DisplayStartDate;
            }
        }

        public DateTime DisplayEndDate
        {
            get
            {
                return EndDate ?? PlannedEndDate;
            }
        }

        public DateTime? DisplayEndDateGrid
        {
            get
            {
                return DisplayEndDate;
            }
        }

        public string StartDateString
        {
            get
            {
                return StartDate.HasValue ? StartDate.Value.ToString(FormatConstants.DateFormat, System.Globalization.CultureInfo.CurrentUICulture) : PlannedStartDate.ToString(FormatConstants.DateFormat, System.Globalization.CultureInfo.CurrentUICulture);
            }
        }

        public string EndDateString
        {
            get
            {
                // The same fallback as DisplayEndDate, formatted as text.
                return EndDate.HasValue ? EndDate.Value.ToString(FormatConstants.DateFormat, System.Globalization.CultureInfo.CurrentUICulture) : PlannedEndDate.ToString(FormatConstants.DateFormat, System.Globalization.CultureInfo.CurrentUICulture); ;
            }
        }

        public string PlannedStartDateString
        {
            get
            {
                return PlannedStartDate.ToString(FormatConstants.DateFormat, System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
    }
}
