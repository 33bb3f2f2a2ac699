/*
 * One audit log entry for a change made to a risk matrix, recording the table, change type,
 * description, creation time and author.
 */
using Comet.Common.Constants;

namespace Comet.Model.RamAdminAuditLog
{
    public class RamAdminAuditLogModel
    {
        public Guid RamAdminAuditLogId { get; set; }

        public Guid RiskMatrixId { get; set; }

        public string TableModified { get; set; }

        public string ChangeType { get; set;}

        /// <summary>
        /// Not stored: on every read the ChangeType code is mapped to display text through
        /// AuditChangeTypeConstant.
        /// </summary>
        public string ChangeTypeDescription => AuditChangeTypeConstant.GetDescription(ChangeType);

        public string Description { get; set; }

        public DateTime Created { get; set; }

        public string CreatedBy { get; set; }

    }
}
