/*
 * Builds the render tree of a Blazor component that draws a miniature of the SID grid. It has one
 * column per investigation event, a trailing add column and a view frame the user drags with the
 * mouse, followed by a style block whose pixel sizes come from the view model. OnInitialized wires
 * the view model's PropertyChanged event to a re-render and calls Init. OnParametersSetAsync
 * passes the grid container reference to the view model, and DisposeAsync hands teardown to the
 * view model.
 */
using System.ComponentModel;
using System.Globalization;
using Comet.Model.Models.Interop;
using Comet.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Comet.Application.Investigation.SidGrid.SidGridOverviewMap
{
    [LayoutAttribute(typeof(MainLayout))]
    public class SidGridOverviewMap : ComponentBase, IAsyncDisposable
    {
        /// <summary>
        /// This name is added as a valueless attribute to every element this component emits,
        /// including the style element.
        /// </summary>
        private const string CssScope = "b-m88iluoqm6";

        [Parameter]
        public Guid InvestigationId { get; set; }

        [Parameter]
        public ElementReference SidGridContainerRef { get; set; }

        [Inject]
        private SidGridOverviewMapViewModel ViewModel { get; set; } = default!;

        /// <summary>
        /// Renders the tile columns of the map, the draggable view frame and the sizing styles.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The map body appears only once the view model has handled a container reference and
            // the investigation has events; the style block below is emitted in every case.
            if (ViewModel.IsInitialized && !ViewModel.IsEmpty)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "align-items-top d-flex sid-grid-map");
                builder.AddAttribute(2, CssScope);

                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "class", "view-frame");
                // Only mouse down and mouse move are bound here; mouse up is caught on the
                // JavaScript side through listenToMouseUp, which calls MouseUpEvent.
                builder.AddAttribute(5, "onmousedown", EventCallback.Factory.Create<MouseEventArgs>(this, e => ViewModel.OnMouseDown(e)));
                builder.AddAttribute(6, "onmousemove", EventCallback.Factory.Create<MouseEventArgs>(this, e => ViewModel.OnMouseMove(e)));
                builder.AddAttribute(7, CssScope);
                builder.CloseElement();

                // Each column holds one leading tile plus one tile per event data, so an event
                // with 3 data entries renders 4 tiles. Sequence numbers stay constant across
                // iterations, which is what Blazor's diffing expects inside loops.
                foreach (var investigationEvent in ViewModel.InvestigationEvents)
                {
                    builder.OpenElement(8, "div");
                    builder.AddAttribute(9, "class", "d-flex flex-column tile-column");
                    builder.AddAttribute(10, CssScope);
                    builder.AddMarkupContent(11, $"<div class=\"tile\" {CssScope}></div>");
                    foreach (var eventData in investigationEvent.InvestigationEventDatas)
                    {
                        builder.AddMarkupContent(12, $"<div class=\"tile\" {CssScope}></div>");
                    }
                    builder.CloseElement();
                }

                // The trailing add column sets margin 0 inline, which overrides the tile-column
                // margin-right from the style block.
                builder.AddMarkupContent(13, $"<div style=\"margin: 0;\" class=\"d-flex flex-column tile-column\" {CssScope}><div class=\"add-tile\" {CssScope}></div></div>");
                builder.CloseElement();
            }

            builder.OpenElement(14, "style");
            builder.AddAttribute(15, CssScope);
            builder.AddMarkupContent(16, "\n    .tile {\n        width: ");
            builder.AddContent(17, ViewModel.TileWidth.ToString(CultureInfo.InvariantCulture) + "px");
            builder.AddMarkupContent(18, ";\n    }\n\n    .sid-grid-map {\n        min-width: ");
            builder.AddContent(19, ViewModel.ViewFrameWidth.ToString(CultureInfo.InvariantCulture) + "px");
            builder.AddMarkupContent(20, ";\n    }\n\n    .view-frame {\n        width: ");
            builder.AddContent(21, ViewModel.ViewFrameWidth.ToString(CultureInfo.InvariantCulture) + "px");
            builder.AddMarkupContent(22, ";\n        left: ");
            // The offset is shifted by 2 px and given two decimals, so an offset of 10.456 renders
            // as "left: 12.46px". The invariant culture keeps a period as the decimal separator,
            // which CSS requires.
            builder.AddContent(23, (ViewModel.OffsetViewFrame + 2).ToString("F2", CultureInfo.InvariantCulture) + "px");
            builder.AddMarkupContent(24, ";\n    }\n\n    .tile-column {\n        margin-right: ");
            builder.AddContent(25, ViewModel.TileColumnMarginRight.ToString(CultureInfo.InvariantCulture) + "px");
            builder.AddMarkupContent(26, ";\n     }\n");
            builder.CloseElement();
        }

        /// <summary>
        /// Once the component has initialized, binds the property changed event and inits the investigation id.
        /// </summary>
        protected override void OnInitialized()
        {
            // PropertyChanged can be raised off the render thread, for example by the resize timer
            // through Task.Run, so InvokeAsync dispatches StateHasChanged back onto the renderer.
            ViewModel.PropertyChanged += async (object? sender, PropertyChangedEventArgs e) => await InvokeAsync(StateHasChanged);
            ViewModel.Init(InvestigationId);
        }

        /// <summary>
        /// Asynchronously sets the parameters for the SID Grid Overview Map.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            // This runs on every parameter update, but the view model only rebinds its listeners
            // when the reference Id differs from the one it has stored.
            await ViewModel.InitSidGridMap(SidGridContainerRef);
        }

        /// <summary>
        /// Disposes the resources used by the SidGridOverviewMap component asynchronously.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            if(ViewModel is not null)
            {
                await ViewModel.DisposeAsync();
            }
        }
    }
}
