// Stand-in for Syncfusion.Blazor.Diagram.SfDiagramComponent: draws its nodes (through the node template) and connectors in HTML and SVG, lets nodes be picked and dragged or the view panned, and raises SelectionChanged and PositionChanged.
using System.Collections.Specialized;
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Syncfusion.Blazor.Diagram
{
    public class SfDiagramComponent : ComponentBase, IHandleEvent, IDisposable
    {
        // The stand-in does not know the size of its view, so fitting and centring aim at a view of this size.
        private const double ViewWidth = 1000;
        private const double ViewHeight = 600;
        private const double Margin = 20;

        private readonly string markerId = "e-diagram-arrow-" + Guid.NewGuid().ToString("N");
        private readonly DiagramSelectionSettings ownSelection = new();
        private readonly List<Connector> selectedConnectors = new();
        private DiagramObjectCollection<Node> watchedNodes;
        private DiagramObjectCollection<Connector> watchedConnectors;
        private DiagramSurface surface;
        private bool updating;
        private double zoom = 1;
        private double panX;
        private double panY;
        private bool pointerDown;
        private bool draggingNodes;
        private bool moved;
        private double lastX;
        private double lastY;

        [Parameter]
        public DiagramObjectCollection<Node> Nodes { get; set; }

        [Parameter]
        public DiagramObjectCollection<Connector> Connectors { get; set; }

        /// <summary>
        /// The stand-in keeps no undo history, so the constraints are only kept.
        /// </summary>
        [Parameter]
        public DiagramConstraints Constraints { get; set; }

        [Parameter]
        public string Height { get; set; }

        /// <summary>
        /// ZoomPan makes dragging move the view; Default makes it pick and move nodes.
        /// </summary>
        [Parameter]
        public DiagramInteractions InteractionController { get; set; }

        /// <summary>
        /// Holds the selected nodes; the diagram uses its own when none is given.
        /// </summary>
        [Parameter]
        public DiagramSelectionSettings SelectionSettings { get; set; }

        [Parameter]
        public EventCallback<PositionChangedEventArgs> PositionChanged { get; set; }

        [Parameter]
        public EventCallback<SelectionChangedEventArgs> SelectionChanged { get; set; }

        /// <summary>
        /// The stand-in draws no user handles, so it never asks for a custom tool; this is only kept.
        /// </summary>
        [Parameter]
        public Func<DiagramElementAction, string, InteractionControllerBase> GetCustomTool { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        internal DiagramTemplates Templates { get; set; }

        internal void SetZoom(double value)
        {
            this.zoom = Math.Clamp(value, 0.1, 5);
            Refresh();
        }

        internal void Refresh()
        {
            if (!this.updating)
            {
                this.surface?.Refresh();
            }
        }

        #region Methods called by the diagram's owner

        public void BeginUpdate()
        {
            this.updating = true;
        }

        public Task EndUpdate()
        {
            this.updating = false;
            Refresh();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Removes every node and connector, and the selection.
        /// </summary>
        public void Clear()
        {
            var updating = this.updating;
            this.updating = true;
            Nodes?.Clear();
            Connectors?.Clear();
            SelectionSettings.Nodes.Clear();
            this.selectedConnectors.Clear();
            this.updating = updating;
            Refresh();
        }

        public void ClearSelection()
        {
            SelectionSettings.Nodes.Clear();
            this.selectedConnectors.Clear();
            Refresh();
        }

        /// <summary>
        /// Multiplies the zoom by factor, keeping the given point of the view in place.
        /// </summary>
        public void Zoom(double factor, DiagramPoint focusPoint)
        {
            var newZoom = Math.Clamp(this.zoom * factor, 0.1, 5);
            var applied = newZoom / this.zoom;
            var x = focusPoint?.X ?? 0;
            var y = focusPoint?.Y ?? 0;
            this.panX = x - (x - this.panX) * applied;
            this.panY = y - (y - this.panY) * applied;
            this.zoom = newZoom;
            Refresh();
        }

        /// <summary>
        /// Zooms (never above 1) and moves the view so that every node shows.
        /// </summary>
        public void FitToPage()
        {
            if (Nodes == null || Nodes.Count == 0)
            {
                return;
            }

            var rects = Nodes.Select(Rect).ToList();
            var left = rects.Min(r => r.Left);
            var top = rects.Min(r => r.Top);
            var width = Math.Max(rects.Max(r => r.Right) - left, 1);
            var height = Math.Max(rects.Max(r => r.Bottom) - top, 1);
            this.zoom = Math.Clamp(Math.Min(1, Math.Min((ViewWidth - 2 * Margin) / width, (ViewHeight - 2 * Margin) / height)), 0.1, 5);
            this.panX = Margin - left * this.zoom;
            this.panY = Margin - top * this.zoom;
            Refresh();
        }

        /// <summary>
        /// Moves the view so that the rectangle shows at its top left.
        /// </summary>
        public void BringIntoView(DiagramRect rect)
        {
            this.panX = Margin - rect.Left * this.zoom;
            this.panY = Margin - rect.Top * this.zoom;
            Refresh();
        }

        /// <summary>
        /// Moves the view so that the rectangle shows in its middle.
        /// </summary>
        public void BringIntoCenter(DiagramRect rect)
        {
            this.panX = ViewWidth / 2 - (rect.Left + rect.Width / 2) * this.zoom;
            this.panY = ViewHeight / 2 - (rect.Top + rect.Height / 2) * this.zoom;
            Refresh();
        }

        #endregion

        /// <summary>
        /// Pointer events redraw only what they change (through Refresh), not the whole component.
        /// </summary>
        Task IHandleEvent.HandleEventAsync(EventCallbackWorkItem callback, object arg) => callback.InvokeAsync(arg);

        protected override void OnParametersSet()
        {
            SelectionSettings ??= this.ownSelection;
            Watch(ref this.watchedNodes, Nodes);
            Watch(ref this.watchedConnectors, Connectors);
        }

        private void Watch<T>(ref DiagramObjectCollection<T> watched, DiagramObjectCollection<T> given)
        {
            if (ReferenceEquals(watched, given))
            {
                return;
            }

            if (watched != null)
            {
                watched.CollectionChanged -= OnCollectionChanged;
            }

            watched = given;
            if (watched != null)
            {
                watched.CollectionChanged += OnCollectionChanged;
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Refresh();

        /// <summary>
        /// The box is centred on OffsetX and OffsetY in this stub, and the node's Pivot is ignored,
        /// unlike Syncfusion, which places the node by its Pivot.
        /// </summary>
        private static DiagramRect Rect(Node node) =>
            new(node.OffsetX - (node.Width ?? 0) / 2, node.OffsetY - (node.Height ?? 0) / 2, node.Width ?? 0, node.Height ?? 0);

        #region Pointer

        private async Task OnNodeDownAsync(MouseEventArgs args, Node node)
        {
            StartPointer(args);
            if (InteractionController == DiagramInteractions.ZoomPan)
            {
                return;
            }

            // Node constraints are never checked here, so any node can be selected and dragged;
            // Syncfusion honours NodeConstraints such as Select and Drag.
            this.draggingNodes = true;
            if (SelectionSettings.Nodes.Contains(node) && this.selectedConnectors.Count == 0)
            {
                return;
            }

            if (!args.CtrlKey && !args.ShiftKey)
            {
                SelectionSettings.Nodes.Clear();
            }

            this.selectedConnectors.Clear();
            SelectionSettings.Nodes.Add(node);
            await RaiseSelectionChangedAsync();
        }

        private async Task OnConnectorDownAsync(MouseEventArgs args, Connector connector)
        {
            StartPointer(args);
            if (InteractionController == DiagramInteractions.ZoomPan || !connector.Constraints.HasFlag(ConnectorConstraints.Select))
            {
                return;
            }

            SelectionSettings.Nodes.Clear();
            this.selectedConnectors.Clear();
            this.selectedConnectors.Add(connector);
            await RaiseSelectionChangedAsync();
        }

        private async Task OnBackgroundDownAsync(MouseEventArgs args)
        {
            StartPointer(args);
            if (InteractionController == DiagramInteractions.ZoomPan)
            {
                return;
            }

            if (SelectionSettings.Nodes.Count > 0 || this.selectedConnectors.Count > 0)
            {
                SelectionSettings.Nodes.Clear();
                this.selectedConnectors.Clear();
                await RaiseSelectionChangedAsync();
            }
        }

        private void StartPointer(MouseEventArgs args)
        {
            this.pointerDown = true;
            this.draggingNodes = false;
            this.moved = false;
            this.lastX = args.ClientX;
            this.lastY = args.ClientY;
        }

        private void OnPointerMove(MouseEventArgs args)
        {
            if (!this.pointerDown)
            {
                return;
            }

            var dx = args.ClientX - this.lastX;
            var dy = args.ClientY - this.lastY;
            this.lastX = args.ClientX;
            this.lastY = args.ClientY;
            if (dx == 0 && dy == 0)
            {
                return;
            }

            if (InteractionController == DiagramInteractions.ZoomPan)
            {
                this.panX += dx;
                this.panY += dy;
            }
            else if (this.draggingNodes)
            {
                foreach (var node in SelectionSettings.Nodes)
                {
                    node.OffsetX += dx / this.zoom;
                    node.OffsetY += dy / this.zoom;
                }

                this.moved = true;
            }

            Refresh();
        }

        private async Task OnPointerUpAsync(MouseEventArgs args)
        {
            if (!this.pointerDown)
            {
                return;
            }

            this.pointerDown = false;
            if (this.draggingNodes && this.moved)
            {
                await PositionChanged.InvokeAsync(new PositionChangedEventArgs { Element = SelectionSettings });
            }

            this.draggingNodes = false;
            this.moved = false;
        }

        private Task RaiseSelectionChangedAsync()
        {
            Refresh();
            var selected = SelectionSettings.Nodes.Cast<NodeBase>().Concat(this.selectedConnectors).ToList();
            return SelectionChanged.InvokeAsync(new SelectionChangedEventArgs { NewValue = selected });
        }

        #endregion

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "e-diagram");
            builder.AddAttribute(2, "style", $"position: relative; overflow: hidden; width: 100%; height: {Height ?? "100%"}; user-select: none; cursor: {(InteractionController == DiagramInteractions.ZoomPan ? "grab" : "default")};");
            builder.AddAttribute(3, "onmousedown", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackgroundDownAsync));
            builder.AddAttribute(4, "onmousemove", EventCallback.Factory.Create<MouseEventArgs>(this, OnPointerMove));
            builder.AddAttribute(5, "onmouseup", EventCallback.Factory.Create<MouseEventArgs>(this, OnPointerUpAsync));
            builder.AddAttribute(6, "onmouseleave", EventCallback.Factory.Create<MouseEventArgs>(this, OnPointerUpAsync));
            builder.OpenComponent<CascadingValue<SfDiagramComponent>>(7);
            builder.AddComponentParameter(8, "Value", this);
            builder.AddComponentParameter(9, "IsFixed", true);
            builder.AddComponentParameter(10, "ChildContent", ChildContent);
            builder.CloseComponent();
            builder.OpenComponent<DiagramSurface>(11);
            builder.AddComponentParameter(12, "Content", (RenderFragment)Draw);
            builder.AddComponentReferenceCapture(13, value => this.surface = (DiagramSurface)value);
            builder.CloseComponent();
            builder.CloseElement();
        }

        private static string N(double value) => value.ToString("0.##", CultureInfo.InvariantCulture);

        private void Draw(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", $"position: absolute; left: 0; top: 0; transform-origin: 0 0; transform: translate({N(this.panX)}px, {N(this.panY)}px) scale({N(this.zoom)});");

            builder.OpenElement(2, "svg");
            builder.AddAttribute(3, "width", "1");
            builder.AddAttribute(4, "height", "1");
            builder.AddAttribute(5, "style", "position: absolute; left: 0; top: 0; overflow: visible;");
            builder.AddMarkupContent(6, $"<defs><marker id=\"{this.markerId}\" viewBox=\"0 0 10 10\" refX=\"10\" refY=\"5\" markerWidth=\"6\" markerHeight=\"6\" orient=\"auto\"><path d=\"M 0 0 L 10 5 L 0 10 z\" fill=\"#555\" /></marker></defs>");
            var nodes = (Nodes ?? new DiagramObjectCollection<Node>()).Where(n => n.ID != null).GroupBy(n => n.ID).ToDictionary(g => g.Key, g => g.First());
            foreach (var connector in Connectors ?? new DiagramObjectCollection<Connector>())
            {
                // A connector without both a source and a target node is skipped in this stub,
                // unlike Syncfusion, which can also draw a connector between its SourcePoint and
                // TargetPoint.
                if (connector.SourceID == null || connector.TargetID == null
                    || !nodes.TryGetValue(connector.SourceID, out var source) || !nodes.TryGetValue(connector.TargetID, out var target))
                {
                    continue;
                }

                DrawConnector(builder, connector, source, target);
            }

            builder.CloseElement();

            foreach (var node in Nodes ?? new DiagramObjectCollection<Node>())
            {
                var rect = Rect(node);
                var selected = SelectionSettings?.Nodes.Contains(node) == true;
                builder.OpenElement(20, "div");
                builder.SetKey(node);
                builder.AddAttribute(21, "class", selected ? "e-diagram-node e-selected" : "e-diagram-node");
                builder.AddAttribute(22, "style", $"position: absolute; left: {N(rect.Left)}px; top: {N(rect.Top)}px; width: {N(rect.Width)}px; height: {N(rect.Height)}px; {(selected ? "outline: 2px dashed #1a73e8;" : string.Empty)}");
                builder.AddAttribute(23, "onmousedown", EventCallback.Factory.Create<MouseEventArgs>(this, args => OnNodeDownAsync(args, node)));
                builder.AddEventStopPropagationAttribute(24, "onmousedown", true);
                if (Templates?.NodeTemplate != null)
                {
                    builder.AddContent(25, Templates.NodeTemplate(node));
                }
                else
                {
                    // Without a node template, this stub shows only the node's ID as text, where
                    // Syncfusion draws the node's shape.
                    builder.AddContent(26, node.ID);
                }

                builder.CloseElement();
            }

            builder.CloseElement();
        }

        private void DrawConnector(RenderTreeBuilder builder, Connector connector, Node source, Node target)
        {
            var from = Rect(source);
            var to = Rect(target);
            string path;
            double labelX;
            double labelY;
            if (connector.Type == ConnectorSegmentType.Orthogonal)
            {
                // Down (or up) out of the source, across, then into the target.
                var downward = to.Top >= from.Bottom || target.OffsetY >= source.OffsetY;
                var startY = downward ? from.Bottom : from.Top;
                var endY = downward ? to.Top : to.Bottom;
                var middleY = (startY + endY) / 2;
                path = $"M {N(source.OffsetX)} {N(startY)} V {N(middleY)} H {N(target.OffsetX)} V {N(endY)}";
                labelX = (source.OffsetX + target.OffsetX) / 2;
                labelY = middleY;
            }
            else
            {
                // Every segment type other than Orthogonal, Bezier included, is drawn here as one
                // straight line between the two node boxes, unlike Syncfusion, which draws Bezier
                // connectors as curves.
                var (startX, startY) = Edge(source, from, target.OffsetX, target.OffsetY);
                var (endX, endY) = Edge(target, to, source.OffsetX, source.OffsetY);
                path = $"M {N(startX)} {N(startY)} L {N(endX)} {N(endY)}";
                labelX = (startX + endX) / 2;
                labelY = (startY + endY) / 2;
            }

            var selected = this.selectedConnectors.Contains(connector);
            builder.OpenElement(7, "g");
            builder.SetKey(connector);
            builder.AddAttribute(8, "opacity", N(connector.Style?.Opacity ?? 1));
            builder.OpenElement(9, "path");
            builder.AddAttribute(10, "d", path);
            builder.AddAttribute(11, "fill", "none");
            builder.AddAttribute(12, "stroke", selected ? "#1a73e8" : "#555");
            builder.AddAttribute(13, "stroke-width", selected ? "3" : "1.5");
            builder.AddAttribute(14, "stroke-dasharray", connector.Style?.StrokeDashArray);
            builder.AddAttribute(15, "marker-end", $"url(#{this.markerId})");
            builder.CloseElement();

            // A wide invisible copy of the line is what the pointer picks.
            builder.OpenElement(16, "path");
            builder.AddAttribute(17, "d", path);
            builder.AddAttribute(18, "fill", "none");
            builder.AddAttribute(19, "stroke", "transparent");
            builder.AddAttribute(20, "stroke-width", "10");
            builder.AddAttribute(21, "style", "pointer-events: stroke; cursor: pointer;");
            builder.AddAttribute(22, "onmousedown", EventCallback.Factory.Create<MouseEventArgs>(this, args => OnConnectorDownAsync(args, connector)));
            builder.AddEventStopPropagationAttribute(23, "onmousedown", true);
            builder.CloseElement();

            // Every annotation is put just above the middle of the line, so several annotations
            // overlap; Syncfusion instead places each one along the path by its Offset.
            foreach (var annotation in connector.Annotations ?? new DiagramObjectCollection<PathAnnotation>())
            {
                builder.OpenElement(24, "text");
                builder.AddAttribute(25, "x", N(labelX));
                builder.AddAttribute(26, "y", N(labelY - 4));
                builder.AddAttribute(27, "text-anchor", "middle");
                builder.AddAttribute(28, "font-size", "12");
                builder.AddContent(29, annotation.Content);
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Where the line from the node's centre towards (x, y) leaves the node's box.
        /// </summary>
        private static (double X, double Y) Edge(Node node, DiagramRect rect, double x, double y)
        {
            var dx = x - node.OffsetX;
            var dy = y - node.OffsetY;
            if (dx == 0 && dy == 0)
            {
                return (node.OffsetX, node.OffsetY);
            }

            var scale = Math.Min(dx == 0 ? double.MaxValue : rect.Width / 2 / Math.Abs(dx), dy == 0 ? double.MaxValue : rect.Height / 2 / Math.Abs(dy));
            scale = Math.Min(scale, 1);
            return (node.OffsetX + dx * scale, node.OffsetY + dy * scale);
        }

        public void Dispose()
        {
            Watch(ref this.watchedNodes, null);
            Watch(ref this.watchedConnectors, null);
        }
    }

    /// <summary>
    /// Holds the drawing of a diagram, so that it can be redrawn without re-rendering the settings children.
    /// </summary>
    internal sealed class DiagramSurface : ComponentBase
    {
        [Parameter]
        public RenderFragment Content { get; set; }

        public void Refresh() => _ = InvokeAsync(StateHasChanged);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, Content);
        }
    }
}
