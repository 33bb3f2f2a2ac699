// Stands in for the Syncfusion Blazor DropDownButtonEvents: hands the ItemSelected callback to the SfDropDownButton around it.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.SplitButtons
{
    public class DropDownButtonEvents : SfChildComponent<SfDropDownButton>
    {
        [Parameter]
        public EventCallback<MenuEventArgs> ItemSelected { get; set; }

        protected override void Register(SfDropDownButton parent) => parent.Events = this;

        protected override void Unregister(SfDropDownButton parent)
        {
            if (parent.Events == this)
                parent.Events = null;
        }
    }
}
