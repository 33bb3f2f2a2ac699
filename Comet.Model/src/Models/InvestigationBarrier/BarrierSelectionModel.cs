/*
 * Captures one barrier choice; the nullable Guid lets Required reject an empty selection with its
 * message.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.InvestigationBarrier
{
    public class BarrierSelectionModel
    {
        [Required(ErrorMessage = "Please select a barrier")]
        public Guid? InvestigationBarrierId { get; set; }
    }
}
