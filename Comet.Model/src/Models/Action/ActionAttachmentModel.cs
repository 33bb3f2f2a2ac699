/*
 * Attachment tied to an action; it takes name, type and the other attachment fields from the
 * shared base and adds its two keys.
 */
using Comet.Model.Models.Attachment;
using System;
using System.ComponentModel.DataAnnotations;

namespace Comet.Model.Models.Action;

public class ActionAttachmentModel : AttachmentModelBase
{
    public Guid ActionAttachmentId { get; set; }

    [Required]
    public Guid ActionEntityId { get; set; }
}
