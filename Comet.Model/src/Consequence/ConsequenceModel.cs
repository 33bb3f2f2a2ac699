/*
 * A consequence with its identifier and a required name.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Consequence
{
    public class ConsequenceModel
    {
        public Guid ConsequenceId { get; set; }

        [Required]
        public string Name { get; set; }
    }
}
