/*
 * Action update fields extended with the case action, case and action entity ids.
 */
using Comet.Model.Action;
using System;

namespace Comet.Model.Models.CaseAction
{
    public class CaseActionUpdateModel : ActionUpdateModel
    {
        public Guid CaseActionId { get; set; }
        public Guid CaseId { get; set; }
        public Guid ActionEntityId { get; set; }
    }
}
