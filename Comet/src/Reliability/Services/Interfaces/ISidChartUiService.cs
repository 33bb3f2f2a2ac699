/*
 * Declares the chart editing service. It exposes the chart's constraints, its nodes and the
 * focused node id as observable streams, and offers async operations that add, move, realign,
 * shuffle and delete nodes and constraints. The Load methods take an investigation id and fetch
 * that investigation's nodes or constraints. Init takes the vertical and horizontal spacing and
 * the tile height and width as integers, which are the only sizing inputs this interface declares.
 */
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationEventData;
using Comet.Model.Models.SidChart;
using Comet.Shared.Abstractions;

namespace Comet.Reliability.Services.Interfaces;

public interface ISidChartUiService : IUiService
{
   IObservable<List<SidChartConstraintModel>> ChartConstraints { get; }
   IObservable<List<SidChartNodeModel>> ChartNodes { get; }
   IObservable<Guid> FocusedNodeId { get; }

   /// <summary>
   /// AddChildAsync has two overloads. The new child under the given parent node can come from
   /// supporting data or from an event.
   /// </summary>
   Task AddChildAsync(InvestigationEventDataModel parentEventData, SidChartNodeModel parentSidChartNodeModel);
   Task AddChildAsync(InvestigationEventModel eventModel, SidChartNodeModel parentSidChartNodeModel);
   Task AddConstraintAsync(Guid investigationId, Guid sourceItemId, Guid targetItemId, string constraint);
   Task AddParentAsync(InvestigationEventDataModel eventDataModel, SidChartNodeModel sidChartNodeModel);
   Task AddSiblingLeftAsync(InvestigationEventDataModel eventDataModel, SidChartNodeModel sidChartNode);
   Task AddSiblingRightAsync(InvestigationEventDataModel eventDataModel, SidChartNodeModel sidChartNodeModel);
   /// <summary>
   /// The node being moved is passed as a model, but the new parent is passed only by its id.
   /// </summary>
   Task ChangeParentAsync(SidChartNodeModel sidChartNodeModel, Guid selectedParentId);
   Task DeleteNodeAsync(SidChartNodeModel sidChartNodeModel);
   Task LoadConstraintsForInvestigationAsync(Guid investigationId);
   Task LoadNodesForInvestigationAsync(Guid investigationId);
   void SetFocusedNodeId(Guid focusedNodeId);
   Task ShowEventDataEditor(InvestigationEventDataModel investigationEventDataModel);
   Task ShowEventEditor(InvestigationEventModel investigationEventModel);
   void Init(int verticalSpacing, int horizontalSpacing, int tileHeight, int tileWidth);
   Task UpdateNodes(List<SidChartNodeModel> sidChartNodeModels);
   Task AlignBranch(SidChartNodeModel rootSidChartNode);
   Task ShuffleRight(List<SidChartNodeModel> sidChartNodeModels);
   Task ShuffleLeft(List<SidChartNodeModel> sidChartNodeModels);
   /// <summary>
   /// A constraint is deleted by a string id, while AddConstraintAsync identifies one by an
   /// investigation id, source and target item Guids, and a constraint string.
   /// </summary>
   Task DeleteConstraintAsync(string constraintId);
}
