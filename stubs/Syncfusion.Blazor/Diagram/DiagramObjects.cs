// Stand-in for the diagram objects of Syncfusion.Blazor.Diagram: nodes, connectors and the selection.
namespace Syncfusion.Blazor.Diagram
{
    /// <summary>
    /// What nodes and connectors share.
    /// </summary>
    public abstract class NodeBase
    {
        public string ID { get; set; }

        public bool CanAutoLayout { get; set; }
    }

    /// <summary>
    /// A box whose centre is at OffsetX, OffsetY.
    /// </summary>
    public class Node : NodeBase
    {
        public double OffsetX { get; set; }

        public double OffsetY { get; set; }

        public double? Width { get; set; }

        public double? Height { get; set; }

        public FlowShape Shape { get; set; }

        /// <summary>
        /// Anything the caller keeps with the node; the node template is handed the node.
        /// </summary>
        public object Data { get; set; }

        public NodeConstraints Constraints { get; set; } = NodeConstraints.Default;

        /// <summary>
        /// The point of the node, as shares of its size, that zooming keeps in place.
        /// </summary>
        public DiagramPoint Pivot { get; set; } = new DiagramPoint { X = 0.5, Y = 0.5 };
    }

    /// <summary>
    /// A line from the node with SourceID to the node with TargetID.
    /// </summary>
    public class Connector : NodeBase
    {
        public string SourceID { get; set; }

        public string TargetID { get; set; }

        public DecoratorSettings SourceDecorator { get; set; }

        public DecoratorSettings TargetDecorator { get; set; }

        public ConnectorSegmentType Type { get; set; }

        public DiagramObjectCollection<PathAnnotation> Annotations { get; set; }

        public ShapeStyle Style { get; set; }

        /// <summary>
        /// A connector without Select can't be picked.
        /// </summary>
        public ConnectorConstraints Constraints { get; set; } = ConnectorConstraints.Select | ConnectorConstraints.InheritBridging;
    }

    /// <summary>
    /// The selected nodes (and connectors) of a diagram.
    /// </summary>
    public class DiagramSelectionSettings
    {
        public DiagramObjectCollection<Node> Nodes { get; set; } = new();

        public SelectorConstraints Constraints { get; set; }
    }
}
