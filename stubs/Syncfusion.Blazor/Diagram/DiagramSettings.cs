// Stand-in for the settings children of Syncfusion.Blazor.Diagram.SfDiagramComponent: scroll (starting zoom), snapping and node templates.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Diagram
{
    /// <summary>
    /// CurrentZoom is the zoom the diagram starts at.
    /// </summary>
    public class ScrollSettings : ComponentBase
    {
        [CascadingParameter]
        private SfDiagramComponent Diagram { get; set; }

        [Parameter]
        public double CurrentZoom { get; set; } = 1;

        protected override void OnInitialized() => Diagram?.SetZoom(CurrentZoom);
    }

    /// <summary>
    /// The stand-in never snaps, so the constraints are only kept.
    /// </summary>
    public class SnapSettings : ComponentBase
    {
        [Parameter]
        public SnapConstraints Constraints { get; set; }
    }

    /// <summary>
    /// NodeTemplate draws each node's content, handed the node.
    /// </summary>
    public class DiagramTemplates : ComponentBase
    {
        [CascadingParameter]
        private SfDiagramComponent Diagram { get; set; }

        [Parameter]
        public RenderFragment<Node> NodeTemplate { get; set; }

        protected override void OnInitialized()
        {
            if (Diagram != null)
            {
                Diagram.Templates = this;
                Diagram.Refresh();
            }
        }
    }
}
