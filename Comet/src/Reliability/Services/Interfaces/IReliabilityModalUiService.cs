/*
 * Declares asynchronous calls that open modals. Only the new supporting data modal returns a
 * value, a string; the other modals return no result.
 */
using Comet.Model.Models.SidChart;
using Comet.Shared.Abstractions;

namespace Comet.Reliability.Services.Interfaces;

public interface IReliabilityModalUiService : IScopedService
{
   Task<string> ShowNewSupportingDataModal();
   Task ShowAddConstraintModal(Guid investigationId, Guid sourceItemId);
   Task ShowChangeParentModal(SidChartNodeModel targetNodeModel);
   Task ShowAddConsequenceModal();
   Task ShowEditConsequenceModal(Guid consequenceId);
}
