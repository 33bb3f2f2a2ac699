// Stands in for the Syncfusion Blazor GridEvents<TValue> component: the events an SfGrid raises.
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Navigations;

namespace Syncfusion.Blazor.Grids
{
    public class GridEvents<TValue> : SfChildComponent<SfGrid<TValue>>
    {
        /// <summary>An item of the grid's own toolbar was clicked; a toolbar in its ToolbarTemplate raises only its own Clicked.</summary>
        [Parameter]
        public EventCallback<ClickEventArgs> OnToolbarClick { get; set; }

        /// <summary>A command button of a row was clicked.</summary>
        [Parameter]
        public EventCallback<CommandClickEventArgs<TValue>> CommandClicked { get; set; }

        /// <summary>A row was dragged onto another row.</summary>
        [Parameter]
        public EventCallback<RowDroppedEventArgs<TValue>> RowDropped { get; set; }

        /// <summary>A row was clicked and selected.</summary>
        [Parameter]
        public EventCallback<RowSelectEventArgs<TValue>> RowSelected { get; set; }

        /// <summary>A row's detail was opened.</summary>
        [Parameter]
        public EventCallback<DetailsExpandedEventArgs<TValue>> DetailsExpanded { get; set; }

        /// <summary>Accepted from markup (Context="..."); GridEvents has no template that would use it.</summary>
        [Parameter]
        public string Context { get; set; }

        protected override void Register(SfGrid<TValue> parent) => parent.Events = this;

        protected override void Unregister(SfGrid<TValue> parent)
        {
            if (parent.Events == this)
            {
                parent.Events = null;
            }
        }
    }
}
