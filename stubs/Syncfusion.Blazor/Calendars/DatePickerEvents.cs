// Stands in for the Syncfusion Blazor DatePickerEvents: hands the date picker's callbacks to the SfDatePicker around it.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Calendars
{
    public class DatePickerEvents<TValue> : SfChildComponent<SfDatePicker<TValue>>
    {
        [Parameter]
        public EventCallback<ChangedEventArgs<TValue>> ValueChange { get; set; }

        [Parameter]
        public EventCallback<SelectedEventArgs<TValue>> Selected { get; set; }

        protected override void Register(SfDatePicker<TValue> parent) => parent.Events = this;

        protected override void Unregister(SfDatePicker<TValue> parent)
        {
            if (parent.Events == this)
                parent.Events = null;
        }
    }
}
