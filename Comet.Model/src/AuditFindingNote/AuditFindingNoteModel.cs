/*
 * Adds the note's own id to the update model's fields, so one type carries the full note row.
 */
using System;
using Comet.Common.Extensions;

namespace Comet.Model.AuditFindingNote
{
    public class AuditFindingNoteModel : AuditFindingNoteUpdateModel
    {
        #region Database Columns

        public Guid AuditFindingNoteId { get; set; }

        #endregion
    }
}
