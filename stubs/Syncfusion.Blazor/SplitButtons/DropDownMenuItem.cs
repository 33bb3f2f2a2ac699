// Stands in for the Syncfusion Blazor DropDownMenuItem: one entry of the SfDropDownButton around it, and the item handed to ItemSelected.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.SplitButtons
{
    public class DropDownMenuItem : SfChildComponent<SfDropDownButton>
    {
        [Parameter]
        public string Id { get; set; }

        [Parameter]
        public string Text { get; set; }

        [Parameter]
        public string IconCss { get; set; }

        [Parameter]
        public bool Disabled { get; set; }

        protected override void Register(SfDropDownButton parent) => parent.AddItem(this);

        protected override void Unregister(SfDropDownButton parent) => parent.RemoveItem(this);
    }
}
