/*
 * Drives a diagram view of an investigation's event chart and keeps it in sync with the chart and
 * investigation-state services. Init stores the diagram component and subscribes to node,
 * constraint, focus and evidence streams. Data then flows as a chain: the investigation triggers a
 * node load, nodes trigger a constraint load, and each constraint list redraws the whole diagram
 * from the incident event downward. Toolbar and selection handlers change zoom, pan and node
 * placement and push moved or shuffled nodes back to the chart service. Selecting a constraint
 * connector arms a custom tool that deletes it. In evidence mode, events and event data listed as
 * evidence by the selected event or event data are flagged and registered with the state service.
 */
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Application.ViewModels;
using Comet.Model;
using Comet.Model.Investigation;
using Comet.Model.Models.SidChart;
using Comet.Reliability.Services.Interfaces;
using Comet.Services.Interface;
using Syncfusion.Blazor.Diagram;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Comet.Reliability.Chart.InvestigationChart
{
    public class InvestigationChartViewModel : InvestigationEventsViewModelBase
    {
        #region Public Classes

        /// <summary>
        /// Interaction controller returned by GetCustomTool; any mouse press while it is active
        /// asks the owning view model to delete whatever constraint it last remembered.
        /// </summary>
        public class DeleteConstraintTool : InteractionControllerBase
        {
            private readonly InvestigationChartViewModel viewModel;

            public DeleteConstraintTool(SfDiagramComponent diagram, InvestigationChartViewModel viewModel) : base(diagram)
            {
                this.viewModel = viewModel;
            }

            public override async void OnMouseDown(DiagramMouseEventArgs args)
            {
                // The view model decides whether anything is selected, so pressing with no
                // remembered constraint does nothing.
                await viewModel.DeleteSelectedConstraint();
            }
        }

        #endregion Public Classes

        #region Private Fields

        /// <summary>
        /// Tile size is used for every rendered node and is also handed to the chart service in
        /// Init, so layout and drawing agree.
        /// </summary>
        private const int TileWidth = 189;

        private const int TileHeight = 180;

        private const int ConnectorEndSize = 5;

        private const string TrashCanIcon = "M 7.04 22.13 L 92.95 22.13 L 92.95 88.8 C 92.95 91.92 91.55 94.58 88.76 96.74 C 85.97 98.91 82.55 100 78.52 100 L 21.48 100 C 17.45 100 14.03 98.91 11.24 96.74 C 8.45 94.58 7.04 91.92 7.04 88.8 z M 32.22 0 L 67.78 0 L 75.17 5.47 L 100 5.47 L 100 16.67 L 0 16.67 L 0 5.47 L 24.83 5.47 z";

        /// <summary>
        /// Matched against the tool id in GetCustomTool; any other id gets no custom tool.
        /// </summary>
        private const string DeleteConstraintToolId = "deleteConstraint";

        /// <summary>
        /// Copied into fresh DecoratorSettings for both ends of every constraint connector, so each
        /// connector owns its own decorator objects.
        /// </summary>
        private readonly DecoratorSettings constraintDecoratorSettingsTemplate;

        /// <summary>
        /// Same copying role as the constraint template, but for parent-child connectors, so the
        /// two kinds can be styled apart.
        /// </summary>
        private readonly DecoratorSettings nodeDecoratorSettingsTemplate;

        private readonly ISidChartUiService sidChartUiService;

        private readonly IToastUiService toastUiService;

        private readonly IInvestigationStateUiService investigationStateUiService;

        private readonly IInvestigationEventUiService eventUiService;

        private readonly IInvestigationEventDataUiService eventDataUiService;

        #endregion Private Fields

        #region Private Fields

        /// <summary>
        /// Latest constraint list; null until the first OnNextConstraints, after which null input
        /// is replaced by an empty list.
        /// </summary>
        private List<SidChartConstraintModel> constraints;
        /// <summary>
        /// Latest chart nodes; null until OnNextNodes runs, and the render and lookup helpers read
        /// it without a null check.
        /// </summary>
        private List<SidChartNodeModel> eventNodes;
        /// <summary>
        /// Set by the chart service and consumed once, after the next render, by
        /// EnsureFocusedNodeIsInView.
        /// </summary>
        private Guid? focusedNodeId;
        private bool hasSelection;
        private bool hasSingleSelectedNode;
        private int horizontalSpacing;
        /// <summary>
        /// Root of the drawing, taken from the first investigation event in RenderNodes.
        /// </summary>
        private Comet.Model.InvestigationEvent.InvestigationEventModel incidentEvent;
        /// <summary>
        /// Stored by OnNextInvestigation; OnNextNodes and RenderNodes both read it, so it must
        /// arrive before any nodes do.
        /// </summary>
        private InvestigationModel investigation;
        private int verticalSpacing;
        /// <summary>
        /// Constraint connector remembered by OnSelectionChanged; it stays set until
        /// DeleteSelectedConstraint clears it.
        /// </summary>
        private Connector selectedConstraint;

        #endregion Private Fields

        #region Construction

        /// <summary>
        /// The state and event services go to the base class and are also kept here. The diagram
        /// collections are created empty so the view can bind to them before Init.
        /// </summary>
        public InvestigationChartViewModel(
            ISidChartUiService sidChartUiService,
            IToastUiService toastUiService,
            IInvestigationStateUiService investigationStateUiService,
            IInvestigationEventUiService eventUiService,
            IInvestigationEventDataUiService eventDataUiService)
            : base(investigationStateUiService, eventUiService, eventDataUiService)
        {
            this.sidChartUiService = sidChartUiService;
            this.toastUiService = toastUiService;
            this.investigationStateUiService = investigationStateUiService;
            this.eventUiService = eventUiService;
            this.eventDataUiService = eventDataUiService;

            Nodes = new DiagramObjectCollection<Node>();
            Connectors = new DiagramObjectCollection<Connector>();
            SelectionSettings = new DiagramSelectionSettings();
            nodeDecoratorSettingsTemplate = new DecoratorSettings();
            constraintDecoratorSettingsTemplate = new DecoratorSettings();
        }

        #endregion Construction

        #region Public Properties

        /// <summary>
        /// Bound to the diagram's interaction mode; OnPanClick sets ZoomPan and ResetDiagramTool
        /// sets Default.
        /// </summary>
        public DiagramInteractions DiagramTool { get; set; }

        public DiagramObjectCollection<Connector> Connectors { get; }

        public SfDiagramComponent Diagram { get; private set; }

        private bool isEvidenceMode;
        private Comet.Model.InvestigationEventData.InvestigationEventDataModel eventData;
        private int evidenceCount;

        /// <summary>
        /// Bitwise complement yields every diagram constraint flag except UndoRedo, so the diagram
        /// keeps no undo history.
        /// </summary>
        public DiagramConstraints DiagramConstraints => ~DiagramConstraints.UndoRedo;

        /// <summary>
        /// True when at least one selected item is a node, even if connectors are selected too.
        /// </summary>
        public bool HasSelection
        {
            get => hasSelection;
            set => SetValue(ref hasSelection, value);
        }

        /// <summary>
        /// True only for a selection of exactly one item that is a node.
        /// </summary>
        public bool HasSingleSelectedNode
        {
            get => hasSingleSelectedNode;
            set => SetValue(ref hasSingleSelectedNode, value);
        }

        public int HorizontalSpacing
        {
            get => horizontalSpacing;
            set => SetValue(ref horizontalSpacing, value);
        }

        public bool IsEvidenceMode
        {
            get => isEvidenceMode;
            set => SetValue(ref isEvidenceMode, value);
        }

        public Comet.Model.InvestigationEventData.InvestigationEventDataModel EventData
        {
            get => eventData;
            set => SetValue(ref eventData, value);
        }

        public int EvidenceCount
        {
            get => evidenceCount;
            set => SetValue(ref evidenceCount, value);
        }

        public DiagramObjectCollection<Node> Nodes { get; }

        public DiagramSelectionSettings SelectionSettings { get; set; }

        public int VerticalSpacing
        {
            get => verticalSpacing;
            set => SetValue(ref verticalSpacing, value);
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Needs at least one selected node, because First throws on an empty selection; only the
        /// first selected node's branch is aligned.
        /// </summary>
        public async Task AlignBranch()
        {
            var node = GetSelectedChartNodes().First();
            await sidChartUiService.AlignBranch(node);
        }

        /// <summary>
        /// The connector ID is the constraint's SidChartConstraintId (see RenderConstraint), so it
        /// can be passed straight to the service.
        /// </summary>
        public async Task DeleteSelectedConstraint()
        {
            if (selectedConstraint == null)
                return;

            await sidChartUiService.DeleteConstraintAsync(selectedConstraint.ID);
            // Cleared before the refresh, so a second press of the delete tool has nothing to
            // delete.
            selectedConstraint = null;
            await InvestigationStateUiService.RefreshInvestigationAsync();
        }

        /// <summary>
        /// A new tool instance is built per request; null for any other id.
        /// </summary>
        public InteractionControllerBase GetCustomTool(DiagramElementAction action, string toolId)
        {
            if (toolId == DeleteConstraintToolId)
            {
                return new DeleteConstraintTool(Diagram, this);
            }

            return null;
        }

        /// <summary>
        /// Must run once the diagram component exists, because rendering and all toolbar handlers
        /// use Diagram.
        /// </summary>
        public void Init(Guid investigationId, SfDiagramComponent sfDiagramComponent)
        {
            Diagram = sfDiagramComponent;

            // Spacing is set before the service Init call so the service lays out nodes with 50
            // vertical and 75 horizontal.
            VerticalSpacing = 50;
            HorizontalSpacing = 75;

            sidChartUiService.Init(VerticalSpacing, HorizontalSpacing, TileHeight, TileWidth);

            SubscriptionSink.Add(sidChartUiService.ChartNodes.Subscribe(OnNextNodes));
            SubscriptionSink.Add(sidChartUiService.ChartConstraints.Subscribe(OnNextConstraints));
            SubscriptionSink.Add(sidChartUiService.FocusedNodeId.Subscribe(OnNextFocusedNodeId));
            SubscriptionSink.Add(InvestigationStateUiService.EvidenceCount.Subscribe(OnNextEvidenceCount));
            SubscriptionSink.Add(InvestigationStateUiService.IsEvidenceMode.Subscribe(OnNextEvidenceMode));
            SubscriptionSink.Add(InvestigationStateUiService.SelectedEvent.Subscribe(OnNextSelectedEvent));
            SubscriptionSink.Add(InvestigationStateUiService.SelectedEventData.Subscribe(OnNextSelectedEventData));
            // Subscribed last: the investigation it replays starts the node load, and the chart
            // subjects do not replay, so a load that answers at once must find OnNextNodes listening.
            base.Init(investigationId);
            // Applies evidence flags for whatever selected event, event data and mode the replayed
            // subscriptions have already delivered.
            CheckEvidence();
        }

        /// <summary>
        /// Acts on the first selected node only and does nothing when no node is selected;
        /// OnBringIntoViewClick follows the same rule.
        /// </summary>
        public void OnBringIntoCenterClick()
        {
            if (Diagram.SelectionSettings.Nodes.Count <= 0) return;
            var drect = Diagram.SelectionSettings.Nodes[0].GetDiagramRect();
            Diagram.BringIntoCenter(drect);
        }

        public void OnBringIntoViewClick()
        {
            if (Diagram.SelectionSettings.Nodes.Count <= 0) return;
            var drect = Diagram.SelectionSettings.Nodes[0].GetDiagramRect();
            Diagram.BringIntoView(drect);
        }

        public void OnFitToPageClick()
        {
            Diagram.FitToPage();
        }

        /// <summary>
        /// Reacts only when the moved element is the selection itself with at least one node in it.
        /// Offsets are copied into the matching chart models in place and those models are sent to
        /// the service. Nodes are matched by ID, which equals InvestigationItemId as text, so a
        /// diagram node with no chart model is skipped.
        /// </summary>
        public async Task OnNodePositionChanged(PositionChangedEventArgs eventArgs)
        {
            if (eventArgs.Element is not DiagramSelectionSettings selectionSettings || !selectionSettings.Nodes.Any())
                return;

            var chartNodes = new List<SidChartNodeModel>();

            foreach (var node in selectionSettings.Nodes)
            {
                var eventNode = eventNodes.FirstOrDefault(n => n.InvestigationItemId.ToString() == node.ID);

                if (eventNode == null)
                    continue;

                eventNode.OffsetX = node.OffsetX;
                eventNode.OffsetY = node.OffsetY;

                chartNodes.Add(eventNode);
            }

            await sidChartUiService.UpdateNodes(chartNodes);
        }

        public void OnPanClick()
        {
            DiagramTool = DiagramInteractions.ZoomPan;
        }

        public void OnPointerClick()
        {
            ResetDiagramTool();
        }

        /// <summary>
        /// Clearing only the UserHandle bit leaves every other selector flag as it was, which hides
        /// the delete handle.
        /// </summary>
        private void ResetDiagramTool()
        {
            DiagramTool = DiagramInteractions.Default;
            SelectionSettings.Constraints &= ~SelectorConstraints.UserHandle;
        }

        /// <summary>
        /// Selecting exactly one constraint connector remembers it as the constraint to delete and shows the
        /// user handle that launches the delete tool; any other selection hides the handle and
        /// returns to the pointer tool.
        /// </summary>
        public void OnSelectionChanged(SelectionChangedEventArgs eventArgs)
        {
            // Example: one node plus one connector selected gives HasSelection true and
            // HasSingleSelectedNode false.
            HasSelection = eventArgs.NewValue.Any(s => s is Node);
            HasSingleSelectedNode = eventArgs.NewValue.Count == 1 && eventArgs.NewValue[0] is Node;

            // Only connectors drawn for constraints are stored here; parent-child connectors are
            // treated like any other selection.
            if (eventArgs.NewValue.Count == 1 && eventArgs.NewValue[0] is Connector connector
                && constraints?.Any(c => $"{c.SidChartConstraintId}" == connector.ID) == true)
            {
                selectedConstraint = connector;
                SelectionSettings.Constraints |= SelectorConstraints.UserHandle;
                // Returning skips ResetDiagramTool, which would immediately clear the handle just
                // shown.
                return;
            }

            ResetDiagramTool();
        }

        public void OnZoomInClick()
        {
            const double increment = 0.2;
            // Rounded to two places, this gives a factor of 1.2 around the point (100, 100).
            var factor = Math.Round(1 + increment, 2);
            Diagram.Zoom(factor, new DiagramPoint { X = 100, Y = 100 });
        }

        public void OnZoomOutClick()
        {
            const double increment = 0.2;
            // 1 / 1.2 ≈ 0.833, the exact inverse of the zoom-in factor, so one zoom in followed by
            // one zoom out restores the scale.
            var factor = 1 / (1 + increment);
            Diagram.Zoom(factor, new DiagramPoint { X = 100, Y = 100 });
        }

        /// <summary>
        /// The selected nodes are read once, shuffled through the service, then each of their
        /// branches is realigned in turn. ShuffleRight follows the same order.
        /// </summary>
        public async Task ShuffleLeft()
        {
            var selectedChartNodes = GetSelectedChartNodes();

            await sidChartUiService.ShuffleLeft(selectedChartNodes);

            await AlignBranches(selectedChartNodes);
        }

        /// <summary>
        /// Returns at once outside evidence mode. Items are flagged and registered only when the
        /// selected event data, and then the selected event, are COMET factors with an evidence
        /// list. The two lists are applied to every event and each of its event data.
        /// </summary>
        public void CheckEvidence()
        {
            if (!IsEvidenceMode)
            {
                return;
            }

            if (EventData?.IsCometFactor == true && EventData.EvidenceIds != null)
            {
                foreach (var evt in Events)
                {
                    if (EventData.EvidenceIds.Contains(evt.InvestigationEventId))
                    {
                        evt.IsSelectedEvidence = true;
                        InvestigationStateUiService.AddEvidence(evt.InvestigationEventId);
                    }
                    else
                    {
                        evt.IsSelectedEvidence = false;
                    }

                    foreach (var eventData in evt.InvestigationEventDatas)
                    {
                        if (EventData.EvidenceIds.Contains(eventData.InvestigationEventDataId))
                        {
                            eventData.IsSelectedEvidence = true;
                            InvestigationStateUiService.AddEvidence(eventData.InvestigationEventDataId);
                        }
                        else
                        {
                            eventData.IsSelectedEvidence = false;
                        }
                    }
                }
            }

            // When both an event and event data are selected, this pass runs last, so its flags
            // are the ones left on each item. Any matches from the first pass have already been
            // registered with AddEvidence.
            if (Event?.IsCometFactor == true && Event.EvidenceIds != null)
            {
                foreach (var evt in Events)
                {
                    if (Event.EvidenceIds.Contains(evt.InvestigationEventId))
                    {
                        evt.IsSelectedEvidence = true;
                        InvestigationStateUiService.AddEvidence(evt.InvestigationEventId);
                    }
                    else
                    {
                        evt.IsSelectedEvidence = false;
                    }

                    foreach (var eventData in evt.InvestigationEventDatas)
                    {
                        if (Event.EvidenceIds.Contains(eventData.InvestigationEventDataId))
                        {
                            eventData.IsSelectedEvidence = true;
                            InvestigationStateUiService.AddEvidence(eventData.InvestigationEventDataId);
                        }
                        else
                        {
                            eventData.IsSelectedEvidence = false;
                        }
                    }
                }
            }
        }

        #endregion Public Methods

        /// <summary>
        /// Branches are aligned one after another, each await finishing before the next node
        /// starts.
        /// </summary>
        private async Task AlignBranches(List<SidChartNodeModel> selectedChartNodes)
        {
            foreach (var node in selectedChartNodes)
            {
                await sidChartUiService.AlignBranch(node);
            }
        }

        public async Task ShuffleRight()
        {
            var selectedChartNodes = GetSelectedChartNodes();

            await sidChartUiService.ShuffleRight(selectedChartNodes);

            await AlignBranches(selectedChartNodes);
        }

        /// <summary>
        /// Only asks the state service to turn the mode off; IsEvidenceMode itself changes when the
        /// service publishes back through OnNextEvidenceMode.
        /// </summary>
        public void SetEvidenceModeOff()
        {
            investigationStateUiService.SetEvidenceMode(false);
        }

        /// <summary>
        /// Evidence is committed in the state service first. Then the selected event is saved if
        /// there is one, otherwise the selected event data, and the mode is turned off last.
        /// </summary>
        public async Task ApplyEvidence()
        {
            InvestigationStateUiService.ApplyEvidence();

            if (Event != null)
            {
                await eventUiService.SaveAsync(Event);
            }
            else
            {
                await eventDataUiService.SaveAsync(EventData);
            }

            SetEvidenceModeOff();
        }

        /// <summary>
        /// The investigation is stored before anything else because OnNextNodes, reached through
        /// the load started below, reads its InvestigationId.
        /// </summary>
        protected override void OnNextInvestigation(InvestigationModel investigation)
        {
            this.investigation = investigation;

            base.OnNextInvestigation(investigation);

            sidChartUiService.LoadNodesForInvestigationAsync(investigation.InvestigationId);
        }

        /// <summary>
        /// Calls Zoom with factor 1 at the focused node's pivot. The request is cleared whether or
        /// not a node with that ID was rendered.
        /// </summary>
        private void EnsureFocusedNodeIsInView()
        {
            if (!focusedNodeId.HasValue)
            {
                return;
            }

            var focusedNode = Nodes.FirstOrDefault(n => n.ID == focusedNodeId.Value.ToString());

            if (focusedNode != null)
                Diagram.Zoom(1, focusedNode.Pivot);

            focusedNodeId = null;
        }

        /// <summary>
        /// Direct children only; the recursion in RenderConnections reaches deeper descendants.
        /// </summary>
        private List<SidChartNodeModel> GetChildNodes(Guid investigationItemId)
        {
            return eventNodes.Where(n => n.ParentId.HasValue && n.ParentId.Value == investigationItemId).ToList();
        }

        /// <summary>
        /// Sorted by ParentOrder first, so all children of an earlier parent come before those of a
        /// later one, and by Order within each parent.
        /// </summary>
        private List<SidChartNodeModel> GetLevelNodes(int level)
        {
            var childNodes = eventNodes.Where(n => n.Level == level)
                                       .OrderBy(n => n.ParentOrder)
                                       .ThenBy(n => n.Order)
                                       .ToList();

            return childNodes;
        }

        /// <summary>
        /// Every node rendered here carries a ChartNodeData, which the cast relies on.
        /// </summary>
        private List<SidChartNodeModel> GetSelectedChartNodes()
        {
            return Diagram.SelectionSettings.Nodes.Select(n => ((ChartNodeData)n.Data).SidChartNode).ToList();
        }

        /// <summary>
        /// The only caller of RenderDiagram, so the diagram redraws when constraints arrive, never
        /// on nodes alone.
        /// </summary>
        private void OnNextConstraints(List<SidChartConstraintModel> constraints)
        {
            this.constraints = constraints ?? new List<SidChartConstraintModel>();

            RenderDiagram();
        }

        private void OnNextFocusedNodeId(Guid focusedNodeId)
        {
            this.focusedNodeId = focusedNodeId;
        }

        /// <summary>
        /// Nodes are stored but not drawn; requesting constraints next makes the render wait until
        /// both lists belong to the same load.
        /// </summary>
        private void OnNextNodes(List<SidChartNodeModel> nodes)
        {
            eventNodes = nodes ?? new List<SidChartNodeModel>();

            sidChartUiService.LoadConstraintsForInvestigationAsync(investigation.InvestigationId);
        }

        /// <summary>
        /// Walks depth first from the given parent, drawing each child's connector before its
        /// subtree. It expects ParentId links to form a tree rooted at the incident event; nodes
        /// outside that tree get no connector.
        /// </summary>
        private void RenderConnections(Guid parentNodeId)
        {
            var childNodes = GetChildNodes(parentNodeId);

            foreach (var childNode in childNodes)
            {
                RenderConnector(parentNodeId, childNode.InvestigationItemId);
                RenderConnections(childNode.InvestigationItemId);
            }
        }

        /// <summary>
        /// The "parent-child" ID form never equals a bare constraint ID, which lets
        /// OnSelectionChanged tell the two connector kinds apart.
        /// </summary>
        private void RenderConnector(Guid parentNodeId, Guid childNodeId)
        {
            var connector = new Connector
            {
                ID = $"{parentNodeId}-{childNodeId}",
                CanAutoLayout = false,
                SourceID = parentNodeId.ToString(),
                TargetID = childNodeId.ToString(),
                SourceDecorator = new DecoratorSettings(nodeDecoratorSettingsTemplate),
                TargetDecorator = new DecoratorSettings(nodeDecoratorSettingsTemplate),
                Type = ConnectorSegmentType.Orthogonal
            };

            Connectors.Add(connector);
        }

        /// <summary>
        /// The ID is the constraint's own ID so it can be deleted by ID later. The line is
        /// straight, dashed and 25% opaque and labelled with the constraint text. Its flags are
        /// only Select and InheritBridging, which leaves out other default connector behaviour such
        /// as dragging.
        /// </summary>
        private void RenderConstraint(SidChartConstraintModel sidChartConstraintModel)
        {
            var sourceNodeId = sidChartConstraintModel.SourceItemId;
            var targetNodeId = sidChartConstraintModel.TargetItemId;
            var connector = new Connector
            {
                ID = $"{sidChartConstraintModel.SidChartConstraintId}",
                CanAutoLayout = false,
                SourceID = sourceNodeId.ToString(),
                TargetID = targetNodeId.ToString(),
                SourceDecorator = new DecoratorSettings(constraintDecoratorSettingsTemplate),
                TargetDecorator = new DecoratorSettings(constraintDecoratorSettingsTemplate),
                Type = ConnectorSegmentType.Straight,
                Annotations = new DiagramObjectCollection<PathAnnotation>
                {
                    new PathAnnotation
                    {
                        Content = sidChartConstraintModel.Constraint
                    }
                },
                Style = new ShapeStyle
                {
                    Opacity = 0.25,
                    StrokeDashArray = "5,10"
                },
                Constraints =
                    ConnectorConstraints.Select
                    | ConnectorConstraints.InheritBridging
            };

            Connectors.Add(connector);
        }

        /// <summary>
        /// Returns on an empty list. RenderDiagram is only reached from OnNextConstraints, which
        /// has already replaced null with an empty list.
        /// </summary>
        private void RenderConstraints()
        {
            if (constraints?.Any() == false)
            {
                return;
            }

            foreach (var constraint in constraints)
            {
                RenderConstraint(constraint);
            }
        }

        /// <summary>
        /// The tile is placed at the chart node's saved offsets. Nodes with no matching event data
        /// under the incident event are not drawn.
        /// </summary>
        private void RenderDataNode(SidChartNodeModel sidChartNode, int level, int index, int nodeCount)
        {
            var data = incidentEvent.InvestigationEventDatas.FirstOrDefault(e => e.InvestigationEventDataId == sidChartNode.InvestigationItemId);

            if (data == null)
                return;

            var id = sidChartNode.InvestigationItemId.ToString();
            var node = new Node()
            {
                ID = id,
                Width = TileWidth,
                Height = TileHeight,
                OffsetX = sidChartNode.OffsetX,
                OffsetY = sidChartNode.OffsetY,
                Shape = new FlowShape
                {
                    Type = NodeShapes.Flow
                },
                Data = new ChartNodeData
                {
                    Data = data,
                    SidChartNode = sidChartNode
                },
                Constraints = NodeConstraints.Default,
                CanAutoLayout = true
            };

            Nodes.Add(node);
        }

        /// <summary>
        /// Does nothing before Init has set Diagram. The diagram is cleared and rebuilt in full
        /// inside BeginUpdate/EndUpdate. Focus and selection reset run only after EndUpdate.
        /// </summary>
        private async void RenderDiagram()
        {
            if (Diagram == null)
            {
                return;
            }

            Diagram.Clear();

            Diagram.BeginUpdate();

            RenderNodes();

            if (incidentEvent != null)
            {
                RenderConnections(incidentEvent.InvestigationEventId);
            }
            else
            {
                // Without an incident event no connectors or constraints are drawn and the user is
                // warned instead.
                toastUiService.ShowError("Warning", "This 'SID CHART' investigation does not have an Incident Event, please contact COMET support or create a new investigation.");
                return;
            }

            RenderConstraints();

            await Diagram.EndUpdate();

            EnsureFocusedNodeIsInView();

            // Every redraw drops the selection, and the flags are reset with it so the toolbar
            // state matches.
            ClearSelection();
        }

        private void ClearSelection()
        {
            Diagram.ClearSelection();
            HasSingleSelectedNode = false;
            HasSelection = false;
        }

        /// <summary>
        /// Root tile whose data is the incident event itself, not event data. It expects eventNodes
        /// to hold a chart node for that event, since its offsets are read directly.
        /// </summary>
        private void RenderIncidentNode()
        {
            var sidChartNode = eventNodes.FirstOrDefault(n => n.InvestigationItemId == incidentEvent.InvestigationEventId);
            var id = incidentEvent.InvestigationEventId.ToString();
            var node = new Node()
            {
                ID = id,
                Width = TileWidth,
                Height = TileHeight,
                OffsetX = sidChartNode.OffsetX,
                OffsetY = sidChartNode.OffsetY,
                Shape = new FlowShape
                {
                    Type = NodeShapes.Flow
                },
                Data = new ChartNodeData
                {
                    Data = incidentEvent,
                    SidChartNode = sidChartNode
                },
                Constraints = NodeConstraints.Default,
                CanAutoLayout = true
            };

            Nodes.Add(node);
        }

        /// <summary>
        /// Renders one level, then recurses to the next, stopping at the first empty level.
        /// Example: if levels 1, 2 and 4 have nodes, level 4 is never drawn.
        /// </summary>
        private void RenderLevel(int level)
        {
            var childNodes = GetLevelNodes(level);

            if (!childNodes.Any())
            {
                return;
            }

            var nodeCount = childNodes.Count;

            for (var i = 0; i < nodeCount; i++)
            {
                var childNode = childNodes[i];
                RenderDataNode(childNode, level, i, nodeCount);
            }

            RenderLevel(level + 1);
        }

        /// <summary>
        /// No investigation events means nothing is drawn and incidentEvent keeps whatever value it
        /// had.
        /// </summary>
        private void RenderNodes()
        {
            if (investigation.InvestigationEvents?.Any() != true)
            {
                return;
            }

            incidentEvent = investigation.InvestigationEvents[0];
            RenderIncidentNode();
            RenderLevel(1);

            // Evidence flags are reapplied after each rebuild of the node tiles.
            CheckEvidence();
        }

        private void OnNextEvidenceCount(int count)
        {
            EvidenceCount = count;
        }

        /// <summary>
        /// Entering evidence mode applies the flags right away; leaving it makes CheckEvidence
        /// return without touching them.
        /// </summary>
        private void OnNextEvidenceMode(bool evidenceMode)
        {
            IsEvidenceMode = evidenceMode;
            CheckEvidence();
        }

        /// <summary>
        /// Only stores the value; flags are not recomputed until the next CheckEvidence call, and
        /// the same holds for OnNextSelectedEvent.
        /// </summary>
        private void OnNextSelectedEventData(Comet.Model.InvestigationEventData.InvestigationEventDataModel eventDataModel)
        {
            EventData = eventDataModel;
        }

        private void OnNextSelectedEvent(Comet.Model.InvestigationEvent.InvestigationEventModel investigationEventModel)
        {
            Event = investigationEventModel;
        }
    }
}
