// Stands in for the Syncfusion Blazor MultiSelectFieldSettings: names the item properties shown and bound by the multi-select around it.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.DropDowns
{
    public class MultiSelectFieldSettings : ComponentBase
    {
        [CascadingParameter]
        internal IDropDownFieldHost Host { get; set; }

        [Parameter]
        public string Text { get; set; }

        [Parameter]
        public string Value { get; set; }

        protected override void OnParametersSet()
        {
            if (this.Host != null)
                this.Host.Fields = new DropDownFields { Text = this.Text, Value = this.Value };
        }
    }
}
