/*
 * An escalation group with its identifier, name, creation time and a format code of at most three
 * characters.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.EscalationGroup
{
    public class EscalationGroupModel
    {
        [Required]
        public Guid EscalationGroupId { get; set; }
        public string Name { get; set; }

        [StringLength(3)]
        public string Format { get; set; }

        public DateTime Created { get; set; }
    }
}
