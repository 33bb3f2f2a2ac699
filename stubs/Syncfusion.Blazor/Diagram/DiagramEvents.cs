// Stand-in for the event args and custom tools of Syncfusion.Blazor.Diagram: position and selection changes, mouse args and the base of interaction tools.
namespace Syncfusion.Blazor.Diagram
{
    /// <summary>
    /// Raised after nodes were dragged; Element is the diagram's selection holding the moved nodes.
    /// </summary>
    public class PositionChangedEventArgs
    {
        public object Element { get; set; }
    }

    /// <summary>
    /// NewValue holds the nodes and connectors selected now.
    /// </summary>
    public class SelectionChangedEventArgs
    {
        public List<NodeBase> NewValue { get; set; } = new();
    }

    public class DiagramMouseEventArgs
    {
    }

    /// <summary>
    /// Base of a tool that a diagram hands mouse presses to.
    /// </summary>
    public class InteractionControllerBase
    {
        public InteractionControllerBase(SfDiagramComponent diagram)
        {
        }

        public virtual void OnMouseDown(DiagramMouseEventArgs args)
        {
        }
    }
}
