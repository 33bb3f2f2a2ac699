/*
 * Renders an investigation's events as card columns, each holding an event tile followed by its
 * data tiles, and picks one of three layouts from view-model state. OnInitialized hooks
 * re-rendering to the view model's PropertyChanged and then initialises it with the investigation
 * id. Renders are skipped unless a tracked property is dirty. After each render the dirty state is
 * reset and the outer container reference is passed to the parent. Editable state gives nested
 * sortable groups whose reorders go back to the view model. Evidence mode shows read-only tiles
 * with the current selection highlighted, under a fixed save/cancel toolbar. Closed, dragging,
 * deleted or archived state gives plain read-only tiles.
 */
using System;
using System.Threading.Tasks;
using BlazorSortableJS;
using BlazorSortableJS.Components;
using Comet.Model.InvestigationEvent;
using Comet.Model.InvestigationEventData;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Cards;
using Comet.Shared;
using CommonResources = Comet.Resources.Common.Common;
using SidGridResources = Comet.Resources.InvestigateModule.Investigation.SidGrid.SidGrid;
using EventTile = Comet.Application.Investigation.InvestigationEventTile.InvestigationEventTile;
using EventTileCreate = Comet.Application.Investigation.InvestigationEventTileCreate.InvestigationEventTileCreate;
using EventDataTile = Comet.Application.Investigation.InvestigationEventDataTile.InvestigationEventDataTile;
using EventDataTileCreate = Comet.Application.Investigation.InvestigationEventDataTileCreate.InvestigationEventDataTileCreate;

namespace Comet.Application.Investigation.InvestigationEvents
{
    [Layout(typeof(MainLayout))]
    public class InvestigationEvents : ComponentBase, IDisposable
    {
        [Parameter] public Guid InvestigationId { get; set; }
        /// <summary>
        /// Receives the scroll container element after every render, not only the first.
        /// </summary>
        [Parameter] public EventCallback<ElementReference> SidGridContainerCallback { get; set; }

        /// <summary>
        /// Filled by the element-reference capture in BuildRenderTree, so it is only valid once a
        /// render has completed.
        /// </summary>
        private ElementReference SidGridContainerRef { get; set; }

        [Inject] private InvestigationEventsViewModel ViewModel { get; set; }

        protected override void OnInitialized()
        {
            // Marshals StateHasChanged onto the renderer's dispatcher, since the property change
            // may be raised from a background continuation.
            ViewModel.PropertyChanged += async (sender, e) => { await this.InvokeAsync(StateHasChanged); };
            // Runs after the subscription so that changes raised during Init already trigger a
            // re-render.
            ViewModel.Init(InvestigationId);
        }

        public void Dispose()
        {
            ViewModel.Dispose();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        { 
            // Clearing dirty tracking after each render makes ShouldRender return false until
            // another tracked property changes.
            ViewModel?.ResetChanges();
            await SidGridContainerCallback.InvokeAsync(SidGridContainerRef);
        }

        protected override bool ShouldRender()
        {
            // Blazor always performs the first render regardless of this method, so the dirty
            // check only gates later renders.
            return base.ShouldRender() && ViewModel.IsAnyTrackedPropertyDirty();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed per call site, with each helper using its own range (10s,
            // 30s, 40s, 50s), so the diff matches elements correctly across layout switches.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "content-scrolling-container sid-grid-container");
            builder.AddElementReferenceCapture(2, value => SidGridContainerRef = value);

            if (ViewModel.EvidenceMode)
            {
                BuildEvidenceToolbar(builder);
            }

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "events-container");
            // Pushes the events below the fixed-position evidence toolbar, which would otherwise
            // overlap the first cards.
            builder.AddAttribute(5, "style", ViewModel.EvidenceMode ? "margin-top: 100px" : "");

            // With no events loaded yet, only the empty container is rendered.
            if (ViewModel.Events != null)
            {
                // Any of the four flags switches to the read-only layout, so sortable drag handles
                // are never shown while a drag is in progress or the investigation cannot be
                // edited.
                if (!ViewModel.IsClosed && !ViewModel.IsDragging && !ViewModel.IsDeleted && !ViewModel.IsArchived)
                {
                    if (!ViewModel.EvidenceMode)
                    {
                        BuildSortableEvents(builder);
                    }
                    else
                    {
                        BuildEvidenceEvents(builder);
                    }
                }
                else
                {
                    BuildReadOnlyEvents(builder);
                }
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildEvidenceToolbar(RenderTreeBuilder builder)
        {
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "style", "position: fixed;");

            builder.OpenElement(12, "div");
            builder.OpenElement(13, "h6");
            builder.AddAttribute(14, "class", "evidence-selected");
            // Renders as "<count> <localized text>", e.g. "3 " followed by the evidence-selected
            // label.
            builder.AddContent(15, ViewModel.EvidenceCount);
            builder.AddContent(16, " ");
            builder.AddContent(17, SidGridResources.EvidenceSelected);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenComponent<SfButton>(18);
            builder.AddComponentParameter(19, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.ApplyEvidence));
            builder.AddComponentParameter(20, "IsPrimary", true);
            builder.AddComponentParameter(21, "ChildContent",
                (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(0, CommonResources.Save)));
            builder.CloseComponent();

            builder.OpenComponent<SfButton>(22);
            builder.AddComponentParameter(23, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.SetEvidenceModeOff));
            builder.AddComponentParameter(24, "IsPrimary", false);
            builder.AddComponentParameter(25, "ChildContent",
                (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(0, CommonResources.Cancel)));
            builder.CloseComponent();

            builder.CloseElement();
        }

        private void BuildSortableEvents(RenderTreeBuilder builder)
        {
            // Outer sortable list of whole events; reordering columns reports through
            // UpdateEventsOrder.
            builder.OpenComponent<SortGroup<InvestigationEventModel>>(30);
            builder.AddComponentParameter(31, "Items", ViewModel.Events);
            builder.AddComponentParameter(32, "Class", "event-columns");
            builder.AddComponentParameter(33, "OnSort",
                EventCallback.Factory.Create<SortableEvent<InvestigationEventModel>>(this, ViewModel.UpdateEventsOrder));
            builder.AddComponentParameter(34, "Template",
                (RenderFragment<SortableJSSortItem<InvestigationEventModel>>)(item => EventCard(tiles =>
                {
                    tiles.OpenComponent<EventTile>(0);
                    tiles.AddComponentParameter(1, "Model", item.Data);
                    tiles.AddComponentParameter(2, "IsOnSidGrid", true);
                    tiles.CloseComponent();

                    tiles.OpenComponent<SortGroup<InvestigationEventDataModel>>(3);
                    // Every data column shares the group name "event-data", which lets SortableJS
                    // move data items between different events' columns, not just within one.
                    tiles.AddComponentParameter(4, "Items", item.Data.InvestigationEventDatas);
                    tiles.AddComponentParameter(5, "GroupName", "event-data");
                    // Each column's Id is built from its owning event's id with a "&" prefix,
                    // distinguishing the columns inside the shared group.
                    tiles.AddComponentParameter(6, "Id", "&" + item.Data.InvestigationEventId);
                    tiles.AddComponentParameter(7, "Class", "event-data-column");
                    // Reorders and cross-column moves of data items are reported to
                    // UpdateEventDataOrder.
                    tiles.AddComponentParameter(8, "OnSort",
                        EventCallback.Factory.Create<SortableEvent<InvestigationEventDataModel>>(this, ViewModel.UpdateEventDataOrder));
                    tiles.AddComponentParameter(9, "Template",
                        (RenderFragment<SortableJSSortItem<InvestigationEventDataModel>>)(dataItem => dataBuilder =>
                        {
                            dataBuilder.OpenElement(0, "div");
                            dataBuilder.OpenComponent<EventDataTile>(1);
                            dataBuilder.AddComponentParameter(2, "CssClass", "mt-2");
                            dataBuilder.AddComponentParameter(3, "IsOnSidGrid", true);
                            dataBuilder.AddComponentParameter(4, "Model", dataItem.Data);
                            dataBuilder.CloseComponent();
                            dataBuilder.CloseElement();
                        }));
                    tiles.CloseComponent();

                    // Each editable event column ends with a tile for adding new data to that
                    // event.
                    tiles.OpenComponent<EventDataTileCreate>(10);
                    tiles.AddComponentParameter(11, "InvestigationEventId", item.Data.InvestigationEventId);
                    tiles.CloseComponent();
                })));
            builder.CloseComponent();

            // Trailing tile for adding a new event to the investigation, placed after the sortable
            // list.
            builder.OpenComponent<EventTileCreate>(35);
            builder.AddComponentParameter(36, "InvestigationId", InvestigationId);
            builder.CloseComponent();
        }

        private void BuildEvidenceEvents(RenderTreeBuilder builder)
        {
            // Each event gets its own wrapping div here, unlike the read-only layout, which emits
            // the cards directly.
            foreach (var investigationEvent in ViewModel.Events)
            {
                builder.OpenElement(40, "div");
                builder.AddAttribute(41, "class", "event-columns");
                builder.AddContent(42, EventCard(tiles =>
                {
                    tiles.OpenComponent<EventTile>(0);
                    // Highlights the tile whose id matches the view model's currently selected
                    // event; with no selection, every tile gets an empty class.
                    tiles.AddComponentParameter(1, "CssClass",
                        ViewModel.Event != null && ViewModel.Event.InvestigationEventId == investigationEvent.InvestigationEventId
                            ? "selected-event"
                            : "");
                    tiles.AddComponentParameter(2, "Model", investigationEvent);
                    tiles.AddComponentParameter(3, "IsOnSidGrid", true);
                    tiles.AddComponentParameter(4, "ReadOnlyMode", true);
                    tiles.CloseComponent();

                    foreach (var eventData in investigationEvent.InvestigationEventDatas)
                    {
                        tiles.OpenComponent<EventDataTile>(5);
                        // Same id-based highlight for data tiles, keeping the mt-2 spacing in both
                        // cases.
                        tiles.AddComponentParameter(6, "CssClass",
                            ViewModel.EventData != null && ViewModel.EventData.InvestigationEventDataId == eventData.InvestigationEventDataId
                                ? "selected-event mt-2"
                                : "mt-2");
                        tiles.AddComponentParameter(7, "Model", eventData);
                        tiles.AddComponentParameter(8, "IsOnSidGrid", true);
                        tiles.AddComponentParameter(9, "ReadOnlyMode", true);
                        tiles.CloseComponent();
                    }
                }));
                builder.CloseElement();
            }
        }

        private void BuildReadOnlyEvents(RenderTreeBuilder builder)
        {
            foreach (var investigationEvent in ViewModel.Events)
            {
                // The same sequence number repeats for every loop iteration; Blazor accepts this
                // for content emitted in a loop.
                builder.AddContent(50, EventCard(tiles =>
                {
                    tiles.OpenComponent<EventTile>(0);
                    tiles.AddComponentParameter(1, "Model", investigationEvent);
                    tiles.AddComponentParameter(2, "ReadOnlyMode", true);
                    tiles.AddComponentParameter(3, "IsOnSidGrid", true);
                    tiles.CloseComponent();

                    foreach (var eventData in investigationEvent.InvestigationEventDatas)
                    {
                        tiles.OpenComponent<EventDataTile>(4);
                        tiles.AddComponentParameter(5, "CssClass", "mt-2");
                        tiles.AddComponentParameter(6, "Model", eventData);
                        tiles.AddComponentParameter(7, "ReadOnlyMode", true);
                        tiles.AddComponentParameter(8, "IsOnSidGrid", true);
                        tiles.CloseComponent();
                    }

                    // While dragging, the create tiles are still emitted so the column structure
                    // matches the sortable layout.
                    if (ViewModel.IsDragging)
                    {
                        tiles.OpenComponent<EventDataTileCreate>(9);
                        tiles.AddComponentParameter(10, "InvestigationEventId", investigationEvent.InvestigationEventId);
                        tiles.CloseComponent();
                    }
                }));
            }

            // Likewise keeps the add-event tile at the end during a drag.
            if (ViewModel.IsDragging)
            {
                builder.OpenComponent<EventTileCreate>(51);
                builder.AddComponentParameter(52, "InvestigationId", InvestigationId);
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Shared by all three layouts: wraps the given body in an SfCard with CardContent.
        /// Sequence numbers restart at 0 because each RenderFragment is built with its own builder.
        /// </summary>
        private static RenderFragment EventCard(RenderFragment body) => builder =>
        {
            builder.OpenComponent<SfCard>(0);
            builder.AddComponentParameter(1, "CssClass", "event-column");
            builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<CardContent>(0);
                cardBuilder.AddComponentParameter(1, "ChildContent", body);
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        };
    }
}
