using System.ComponentModel.DataAnnotations;
using Comet.Model.Models.Attachment;

namespace Comet.Model.InvestigationDocument
{
    /// <summary>
    /// Defines the <see cref="InvestigationDocumentModel" />.
    /// </summary>
    public class InvestigationDocumentModel : AttachmentModelBase
    {
        /// <summary>
        /// Gets or sets the InvestigationDocumentId.
        /// </summary>
        [Key]
        public Guid InvestigationDocumentId { get; set; }

        /// <summary>
        /// Gets or sets the InvestigationId.
        /// </summary>
        public Guid InvestigationId { get; set; }

        /// <summary>
        /// Gets or sets the InvestigationEventId.
        /// </summary>
        public Guid? InvestigationEventId { get; set; }

        /// <summary>
        /// Gets or sets the InvestigationEventDataId.
        /// </summary>
        public Guid? InvestigationEventDataId { get; set; }

        /// <summary>
        /// Gets or sets the Order.
        /// </summary>
        public int? Order { get; set; }

        /// <summary>
        /// Place holder for Link to Document in reports.
        /// </summary>
        public string? ReportDocumentLink { get; set; }
    }
}
