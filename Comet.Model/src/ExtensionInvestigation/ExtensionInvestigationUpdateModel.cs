/*
 * Editable extension and name for an extension investigation.
 */
using System;

namespace Comet.Model.ExtensionInvestigation
{
    public class ExtensionInvestigationUpdateModel
    {
        public Guid ExtensionId { get; set; }
        public string Name { get; set; }
    }
}
