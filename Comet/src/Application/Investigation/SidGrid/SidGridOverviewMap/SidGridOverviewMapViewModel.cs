using System.Reactive.Disposables;
using System.Security.Claims;
using System.Timers;
using Comet.Application.Investigation.Services.Interfaces;
using Comet.Model.Investigation;
using Comet.Model.InvestigationEvent;
using Comet.Model.Models.Interop;
using Comet.RestServices.Interfaces;
using Comet.Shared.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Grids;

namespace Comet.Application.Investigation.SidGrid.SidGridOverviewMap
{
    /// <summary>
    /// Represents the view model for the SID grid overview map.
    /// </summary>
    public class SidGridOverviewMapViewModel : ViewModelBase, IAsyncDisposable
    {
        private readonly IInvestigationStateUiService investigationStateUiService;
        private readonly IJSRuntime jSRuntime;
        private readonly System.Timers.Timer resizeTimer;
        /// <summary>
        /// Holds the investigation subscription made in Init; disposed together with the JS
        /// listeners in DisposeAsync.
        /// </summary>
        private CompositeDisposable subscriptionSink = new CompositeDisposable();
        /// <summary>
        /// Last measured bounding rectangle of the grid container; OnScroll does nothing while it
        /// is still null.
        /// </summary>
        private ElementBoundingRectangle? sidGridContainer;
        private ElementReference sidGridContainerRef;

        private double viewFrameWidth = 0;
        private double offsetView = 0;
        private bool isDown = false;
        private double initialMouseDownX = 0;
        private double mapWidth = 0;
        private List<InvestigationEventModel> investigationEvents = new();

        public readonly double TileWidth = 15;
        public readonly double TileColumnMarginRight = 4;
        /// <summary>
        /// Horizontal space one tile column takes in the map: 15 + 4 = 19 px.
        /// </summary>
        private double TileFullWidth => TileWidth + TileColumnMarginRight;
        /// <summary>
        /// Width of one grid column on screen; the view frame is scaled by TileFullWidth / this
        /// value, so 240 grid pixels map to 19 map pixels.
        /// </summary>
        private readonly double sidGridContainerTileWidth = 240;

        private bool isInitialized;

        private bool isEmpty;

        public SidGridOverviewMapViewModel(IInvestigationStateUiService investigationStateUiService, IJSRuntime jSRuntime)
        {
            this.investigationStateUiService = investigationStateUiService;
            this.jSRuntime = jSRuntime;
            // Resize events are throttled to at most one immediate re-measure per 100 ms; the
            // timer's Elapsed handler does a trailing re-measure.
            resizeTimer = new System.Timers.Timer(100);
            resizeTimer.Elapsed += (sender, elapsedEventArgs) => DimensionsChanged(sender, elapsedEventArgs);
        }

        public List<InvestigationEventModel> InvestigationEvents
        {
            get => investigationEvents;
            set => SetValue(ref investigationEvents, value, raisePropertyChanged: true);
        }

        public double ViewFrameWidth
        {
            get => viewFrameWidth;
            set => SetValue(ref viewFrameWidth, value);
        }

        public double MapWidth
        {
            // The map is never narrower than the view frame, so MaximumMapScrollWidth stays at
            // least -2 rather than dropping further.
            get => Math.Max(mapWidth, viewFrameWidth);
            set => SetValue(ref mapWidth, value);
        }

        public double OffsetViewFrame
        {
            get => offsetView;
            set => SetValue(ref offsetView, value);
        }

        public bool IsInitialized
        {
            get => isInitialized;
            set => SetValue(ref isInitialized, value);
        }

        public bool IsEmpty
        {
            get => isEmpty;
            set => SetValue(ref isEmpty, value);

        }

        /// <summary>
        /// Room the frame can travel inside the map; the 2 px subtracted pairs with the 2 px left
        /// offset added when the frame is rendered.
        /// </summary>
        public double MaximumMapScrollWidth => MapWidth - ViewFrameWidth - 2;

        public void Init(Guid investigationId)
        {
            subscriptionSink.Add(investigationStateUiService.CurrentInvestigation.Subscribe(OnNextInvestigation));
        }

        /// <summary>
        /// Initializes the SID grid map by setting up event listeners and storing a reference to the SID grid container element.
        /// </summary>
        /// <param name="sidGridContainerRef">The reference to the SID grid container element.</param>
        public async Task InitSidGridMap(ElementReference sidGridContainerRef)
        {
            // Only rebinds when a different element arrives, because this runs on every parameter
            // set and rebinding each time would repeat the JS calls.
            if (this.sidGridContainerRef.Id != sidGridContainerRef.Id)
            {
                // Old listeners are removed before new ones are added so the JS side never holds
                // handlers for two elements at once.
                await DisposeJsListeners(this.sidGridContainerRef);
                await InitJsListeners(sidGridContainerRef);

                this.sidGridContainerRef = sidGridContainerRef;
                // The frame width needs the new container reference, so it is measured after the
                // reference is stored and before the map is marked initialized.
                await SetViewFrameWidth();
                IsInitialized = true;
            }
        }

        private async Task InitJsListeners(ElementReference element)
        {
            var objectReference = DotNetObjectReference.Create(this);
            await jSRuntime.InvokeVoidAsync("setDotNetSidGridOverviewMapRef", objectReference);
            await jSRuntime.InvokeVoidAsync("listenToElementResize", element);
            await jSRuntime.InvokeVoidAsync("listenToElementScroll", element);
            await jSRuntime.InvokeVoidAsync("listenToMouseUp");
        }

        private async Task DisposeJsListeners(ElementReference element)
        {
            await jSRuntime.InvokeVoidAsync("removeMouseUpListener");
            await jSRuntime.InvokeVoidAsync("removeElementResizeListener", element);
            await jSRuntime.InvokeVoidAsync("removeElementScrollListener", element);
            await jSRuntime.InvokeVoidAsync("setDotNetSidGridOverviewMapRef", null);
        }

        /// <summary>
        /// Handles the subscription event when the next investigation is received.
        /// </summary>
        /// <param name="investigation">The investigation model received.</param>
        private void OnNextInvestigation(InvestigationModel investigation)
        {
            InvestigationEvents = investigation.InvestigationEvents;
            // One extra column is reserved for the add tile rendered after the events; for example
            // 10 events give (10 + 1) * 19 = 209 px.
            MapWidth = (InvestigationEvents.Count + 1) * TileFullWidth;
            IsEmpty = InvestigationEvents.Count ==0;
        }

        /// <summary>
        /// Handles the mouse down event for the SID Grid Overview Map View model.
        /// Updates the state of the view model based on the event.
        /// </summary>
        /// <param name="e">The mouse event arguments.</param>
        public void OnMouseDown(MouseEventArgs e)
        {
            isDown = true;
            initialMouseDownX = e.ClientX;
        }

        /// <summary>
        /// Handles the mouse move event and updates the scroll position accordingly.
        /// </summary>
        /// <param name="e">The mouse event arguments.</param>
        public async Task OnMouseMove(MouseEventArgs e)
        {
            if (isDown)
            {

                // Drag distance is measured from the previous move event, not from the mouse down,
                // because the anchor is reset below; each move scrolls only by its own delta.
                var distanceMoved = e.ClientX - initialMouseDownX;

                int scrollDirection = distanceMoved < 0 ? -1 : 1;

                initialMouseDownX = e.ClientX;

                var elementScrollSize = await GetElementScrollSize(sidGridContainerRef);
                if(MaximumMapScrollWidth > 0)
                {
                    // Converts map pixels into a fraction of the frame's travel, then scales it to
                    // the grid's scroll range. With 100 px of travel and a MaxScrollLeft of 2000,
                    // a 5 px drag scrolls the grid 100 px.
                    var scrollAmount = Math.Abs(distanceMoved) / MaximumMapScrollWidth;
                    // A zero-length move gives zero here and issues no scroll call.
                    if (scrollAmount > 0)
                    {
                        await ScrollElementBy(sidGridContainerRef, elementScrollSize.MaxScrollLeft * scrollAmount * scrollDirection);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the scroll event of the SID Grid Overview Map.
        /// </summary>
        /// <param name="e">The scroll event arguments.</param>
        public async Task OnScroll(ScrollEvent e)
        {
            if(sidGridContainer != null)
            {
                double maxScrollLeft = (await GetElementScrollSize(sidGridContainerRef)).MaxScrollLeft;
                if (maxScrollLeft > 0)
                {
                    // Mirrors the grid's scroll fraction onto the frame; a scroll of 500 out of
                    // 2000 places the frame a quarter of the way along its travel.
                    var scrollAmount = e.ScrollLeft / maxScrollLeft;
                    OffsetViewFrame = MaximumMapScrollWidth * scrollAmount;
                }
                else
                {
                    // When the grid cannot scroll, the frame is pinned to the left edge.
                    OffsetViewFrame = 0;
                }
                
            }
        }

        /// <summary>
        /// Sets the width of the view frame for the SID grid overview map.
        /// </summary>
        public async Task SetViewFrameWidth()
        {
            var boundingRectangle = await GetElementBoundingRectangleAsync(sidGridContainerRef);
            sidGridContainer = boundingRectangle;
            if(sidGridContainer != null)
            {
                // The visible grid width counted in grid columns; a 960 px container gives 4
                // columns and a 76 px frame.
                var widthFraction = sidGridContainer.Width / sidGridContainerTileWidth;
                ViewFrameWidth = widthFraction * TileFullWidth;

                // A wider frame can overrun the map's right edge, so it is pulled back to the end
                // of its travel.
                if(OffsetViewFrame + ViewFrameWidth > MapWidth)
                {
                    OffsetViewFrame = MaximumMapScrollWidth;
                }
            }
        }

        /// <summary>
        /// Retrieves the bounding rectangle of the specified element asynchronously.
        /// </summary>
        /// <param name="element">The element reference.</param>
        /// <returns>A task representing the asynchronous operation. The task result contains the bounding rectangle of the element.</returns>
        public async ValueTask<ElementBoundingRectangle?> GetElementBoundingRectangleAsync(ElementReference element)
        {
            return await jSRuntime.InvokeAsync<ElementBoundingRectangle?>("getBoundingRectangle", element);
        }

        /// <summary>
        /// Retrieves the scroll size of an element asynchronously.
        /// </summary>
        /// <param name="element">The element to retrieve the scroll size from.</param>
        /// <returns>A task representing the asynchronous operation. The task result is the scroll size of the element.</returns>
        public async ValueTask<ScrollSize?> GetElementScrollSize(ElementReference element)
        {
            return await jSRuntime.InvokeAsync<ScrollSize?>("getElementScrollSize", element);
        }

        /// <summary>
        /// Scrolls an element by the specified scroll distance.
        /// </summary>
        /// <param name="element">The element to scroll.</param>
        /// <param name="scrollLeft">The scroll distance to the left.</param>
        /// <returns>A ValueTask representing the asynchronous operation.</returns>
        public async ValueTask ScrollElementBy(ElementReference element, double scrollLeft)
        {
            await jSRuntime.InvokeVoidAsync("scrollElementBy", element, scrollLeft);
        }

        /// <summary>
        /// This method is called when the element is resized.
        /// </summary>
        [JSInvokable]
        public async ValueTask ElementResizeEvent()
        {
            await DebounceResizeEvent();
        }

        /// <summary>
        /// Invoked when the element is scrolled.
        /// </summary>
        /// <param name="e">The scroll event arguments.</param>
        [JSInvokable]
        public async ValueTask ElementScrollEvent(ScrollEvent e)
        {
            await OnScroll(e);
        }

        /// <summary>
        /// Handles the mouse up event.
        /// </summary>
        [JSInvokable]
        public ValueTask MouseUpEvent()
        {
            isDown = false;
            return ValueTask.CompletedTask;
            
        }

        /// <summary>
        /// Debounces the resize event using the resize timer.
        /// </summary>
        private async Task DebounceResizeEvent()
        {
            // The first resize in a burst re-measures at once and starts the timer; resizes
            // arriving while the timer runs are dropped until it elapses.
            if (!resizeTimer.Enabled)
            {
                await SetViewFrameWidth();
                resizeTimer.Stop();
                resizeTimer.Start();
            }
        }

        private void DimensionsChanged(object sender, ElapsedEventArgs e)
        {
            resizeTimer.Stop();
            // Elapsed fires on a thread-pool thread; the re-measure runs there as a
            // fire-and-forget task, so any exception it throws is not observed.
            Task.Run(SetViewFrameWidth);
        }

        public async ValueTask DisposeAsync()
        {
            subscriptionSink?.Dispose();
            await DisposeJsListeners(sidGridContainerRef);
        }
    }
}
