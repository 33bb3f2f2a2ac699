// Stands in for the Syncfusion Blazor TimePickerEvents: hands the time picker's callbacks to the SfTimePicker around it.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Calendars
{
    public class TimePickerEvents<TValue> : SfChildComponent<SfTimePicker<TValue>>
    {
        [Parameter]
        public EventCallback<ChangeEventArgs<TValue>> ValueChange { get; set; }

        protected override void Register(SfTimePicker<TValue> parent) => parent.Events = this;

        protected override void Unregister(SfTimePicker<TValue> parent)
        {
            if (parent.Events == this)
                parent.Events = null;
        }
    }
}
