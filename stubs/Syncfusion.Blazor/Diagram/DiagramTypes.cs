// Stand-in for the value types and enums of Syncfusion.Blazor.Diagram: points, rectangles, collections, styles, decorators, annotations, shapes and constraint flags.
using System.Collections.ObjectModel;

namespace Syncfusion.Blazor.Diagram
{
    [Flags]
    public enum DiagramConstraints
    {
        UndoRedo = 1
    }

    public enum DiagramInteractions
    {
        Default,
        ZoomPan
    }

    [Flags]
    public enum SnapConstraints
    {
        None = 0
    }

    [Flags]
    public enum NodeConstraints
    {
        Default = 1
    }

    [Flags]
    public enum ConnectorConstraints
    {
        Select = 1,
        InheritBridging = 2
    }

    [Flags]
    public enum SelectorConstraints
    {
        UserHandle = 1
    }

    public enum ConnectorSegmentType
    {
        Orthogonal,
        Straight
    }

    public enum NodeShapes
    {
        Flow
    }

    /// <summary>
    /// The stand-in defines no custom-tool actions of its own.
    /// </summary>
    public enum DiagramElementAction
    {
    }

    public class DiagramPoint
    {
        public double X { get; set; }

        public double Y { get; set; }
    }

    public class DiagramRect
    {
        public DiagramRect(double? x, double? y, double? width, double? height)
        {
            Left = x ?? 0;
            Top = y ?? 0;
            Width = width ?? 0;
            Height = height ?? 0;
        }

        public double Left { get; }

        public double Top { get; }

        internal double Width { get; }

        internal double Height { get; }

        public double Right => Left + Width;

        public double Bottom => Top + Height;
    }

    /// <summary>
    /// A list of diagram objects; the diagram redraws when the list it was given changes.
    /// </summary>
    public class DiagramObjectCollection<T> : ObservableCollection<T>
    {
    }

    public class ShapeStyle
    {
        public double Opacity { get; set; } = 1;

        public string StrokeDashArray { get; set; }
    }

    /// <summary>
    /// The stand-in draws a plain arrow at each connector's target, so a decorator carries no settings.
    /// </summary>
    public class DecoratorSettings
    {
        public DecoratorSettings()
        {
        }

        public DecoratorSettings(DecoratorSettings source)
        {
        }
    }

    /// <summary>
    /// Text shown at the middle of a connector.
    /// </summary>
    public class PathAnnotation
    {
        public string Content { get; set; }
    }

    public class FlowShape
    {
        public NodeShapes Type { get; set; }
    }
}
