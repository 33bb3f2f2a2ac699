/*
 * A question set: its name, active and deleted flags, report and incident type codes, category
 * Guids and its questions.
 */
using Comet.Common.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.QuestionSet
{
    public class QuestionSetModel
    {
        public Guid QuestionSetId { get; set; }

        [Required]
        public string Name { get; set; }

        public bool IsActive { get; set; }

        public bool IsDeleted { get; set; }

        [Display(Name = "Report Type")]
        public List<string> QuestionSetReportTypes { get; set; }

        public List<string> QuestionSetIncidentTypes { get; set; }
        public List<Guid> CategoryIds { get; set; }

        /// <summary>
        /// Questions starts as an empty list, so a new set can take questions without a null check.
        /// </summary>
        [ValidateComplexObject]
        public List<QuestionModel> Questions { get; set; } = new List<QuestionModel>();
    }
}
