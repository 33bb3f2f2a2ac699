/*
 * Declares UI-level operations that create investigation records: the default items for a new
 * investigation under a named consequence, a chart node, and supporting data attached to an
 * investigation event.
 */
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationEventData;
using Comet.Model.Investigation;
using Comet.Model.Models.SidChart;
using Comet.Shared.Abstractions;

namespace Comet.Reliability.Services.Interfaces;

public interface IReliabilityUiService : IUiService
{
   /// <summary>
   /// Creates the default items for a new investigation.
   /// </summary>
   Task<bool> CreateDefaultItemsForNewInvestigationAsync(InvestigationModel investigationModel, string consequenceName);

   /// <summary>
   /// Each node is placed both in the tree, through level, order and parentOrder, and on screen,
   /// through the X and Y offsets. parentId is nullable, so a node can be created without a parent.
   /// </summary>
   Task<SidChartNodeModel> CreateSidChartNodeAsync(Guid investigationId, Guid investigationItemId, Guid? parentId, int level, int order, int parentOrder, double offsetX, double offsetY);

   Task<InvestigationEventDataModel> CreateSupportingDataAsync(Guid investigationEventId, string description);
}
