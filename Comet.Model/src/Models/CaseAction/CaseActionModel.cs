/*
 * Links a case to one action, carrying the due date, assignee and display status alongside the
 * full ActionModel.
 */
using Comet.Model.Action;
using System;

namespace Comet.Model.Models.CaseAction
{
    public class CaseActionModel
    {
        public Guid CaseId { get; set; }
        public Guid ActionId { get; set; }
        public string Action { get; set; }
        public DateTime DueDate { get; set; }
        public Guid AssigneeId { get; set; }
        public string DisplayStatus { get; set; }
        public ActionModel ActionEntity { get; set; }
    }
}
