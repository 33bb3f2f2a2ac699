/*
 * An extension investigation with its extension, name, creation time and user identifier.
 */
using System;

namespace Comet.Model.ExtensionInvestigation
{
    public class ExtensionInvestigationModel
    {
        public Guid ExtensionInvestigationId { get; set; }
        public Guid ExtensionId { get; set; }
        public string Name { get; set; }
        public DateTime Created { get; set; }
        public Guid UserId { get; set; }
    }
}
