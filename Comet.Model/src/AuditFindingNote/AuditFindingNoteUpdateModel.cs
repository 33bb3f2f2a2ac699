/*
 * Holds the editable fields of a note attached to an audit finding.
 */
using System.ComponentModel.DataAnnotations;
using Comet.Common.Enums;

namespace Comet.Model.AuditFindingNote
{
    public class AuditFindingNoteUpdateModel
    {
        [Required]
        public System.Guid AuditSectionQuestionFindingId { get; set; }  

        #region Database Columns
        [Required]
        public InfluenceEnum.Influence Influence { get; set; }
        [StringLength(255)]
        public string Evidence { get; set; }
        [StringLength(255)]
        public string Questions { get; set; }
        /// <summary>
        /// Code is required and at most four characters; Required on the Guid and enum above always
        /// passes, since value types are never null.
        /// </summary>
        [Required]
        [StringLength(4)]
        public string Code { get; set; }

        #endregion
    }
}
