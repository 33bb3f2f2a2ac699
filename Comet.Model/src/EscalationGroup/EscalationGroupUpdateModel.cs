/*
 * Editable escalation group name and format; the format is capped at three characters.
 */
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.EscalationGroup
{
    public class EscalationGroupUpdateModel
    {
        public string Name { get; set; }

        [StringLength(3)]
        public string Format { get; set; }
    }
}
