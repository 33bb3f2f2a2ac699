/*
 * Links an action to an audit and to one audit finding under its own key; ActionEntity can carry
 * the linked action itself alongside ActionEntityId.
 */
using Comet.Model.Action;
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.AssuredAction
{
    public class AssuredActionModel
    {
        [Key]
        public Guid AssuredActionId { get; set; }

        public Guid ActionEntityId { get; set; }

        public ActionModel ActionEntity { get; set; }

        public Guid AuditId { get; set; }

        public Guid AuditSectionQuestionFindingId { get; set; }
    }
}
