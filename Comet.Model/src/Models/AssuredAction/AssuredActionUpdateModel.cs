/*
 * Update input for an assured action: the inherited action update fields plus the assured action
 * key and its audit and finding keys.
 */
using Comet.Model.Action;
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.AssuredAction;

public class AssuredActionUpdateModel : ActionUpdateModel
{
    [Key]
    public Guid AssuredActionId { get; set; }

    public Guid AuditId { get; set; }

    public Guid AuditSectionQuestionFindingId { get; set; }
}
