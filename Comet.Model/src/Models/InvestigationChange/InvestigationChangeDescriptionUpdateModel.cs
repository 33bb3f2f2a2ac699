/*
 * Carries a required new description for one change, identified by both the investigation Guid and
 * the change Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.InvestigationChange
{
    public class InvestigationChangeDescriptionUpdateModel
    {
        public Guid InvestigationId { get; set; }
        public Guid InvestigationChangeId { get; set; }

        [Required]
        public string Description { get; set; }
    }
}
