/*
 * Contract for an investigation event: a key that can only be read, a description, and settable
 * lists of linked tasks, documents, current and old barriers, and changes.
 */
using Comet.Model.InvestigationBarrier;
using Comet.Model.InvestigationChange;
using Comet.Model.InvestigationDocument;
using Comet.Model.InvestigationTask;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Comet.Model.Interface;

public interface IInvestigationEventModel
{
    System.Guid PK { get; }
    string Description { get; set; }
    List<InvestigationTaskModel> InvestigationTasks { get; set; }
    List<InvestigationDocumentModel> InvestigationDocuments { get; set; }
    List<InvestigationBarrierModel> InvestigationBarriers { get; set; }
    List<InvestigationBarrierModel> InvestigationOldBarriers { get; set; }
    List<InvestigationChangeModel> InvestigationChanges { get; set; }
    /// <summary>
    /// Three of the factor flags are nullable and can be left unset, while IsCausal always holds
    /// true or false.
    /// </summary>
    bool? IsCometFactor { get; set; }
    bool IsCausal { get; set; }
    bool? IsHumanFactor { get; set; }
    bool? IsLatentFactor { get; set; }
}
