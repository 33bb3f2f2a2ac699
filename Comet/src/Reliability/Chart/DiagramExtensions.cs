/*
 * Extension methods for diagram nodes that build a node's bounding rectangle from its center
 * offset and test whether two nodes' rectangles intersect.
 */
using Syncfusion.Blazor.Diagram;

namespace Comet.Reliability.Chart
{
    public static class DiagramExtensions
    {
        public static DiagramRect GetDiagramRect(this Node node)
        {
            // The offset marks the node's center, so half the size is subtracted: OffsetX 100 with
            // Width 40 gives Left 80.
            double? Left = node?.OffsetX - (node.Width / 2);
            double? Top = node?.OffsetY - (node.Height / 2);
            return new DiagramRect(Left, Top, node.Width, node.Height);
        }

        public static bool IsOverLapping(this Node node, Node targetNode)
        {
            var targetRect = targetNode.GetDiagramRect();
            var sourceRect = node.GetDiagramRect();
            // The comparisons are inclusive, so rectangles that only share an edge still count as
            // overlapping.
            return (sourceRect.Left <= targetRect.Right
                && sourceRect.Right >= targetRect.Left
                && sourceRect.Top <= targetRect.Bottom
                && sourceRect.Bottom >= targetRect.Top) ;
        }
    }
}
