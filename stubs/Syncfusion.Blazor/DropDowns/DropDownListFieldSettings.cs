// Stands in for the Syncfusion Blazor DropDownListFieldSettings: names the item properties shown and bound by the drop-down around it.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.DropDowns
{
    public class DropDownListFieldSettings : ComponentBase
    {
        [CascadingParameter]
        internal IDropDownFieldHost Host { get; set; }

        [Parameter]
        public string Text { get; set; }

        [Parameter]
        public string Value { get; set; }

        [Parameter]
        public string GroupBy { get; set; }

        protected override void OnParametersSet()
        {
            if (this.Host != null)
                this.Host.Fields = new DropDownFields { Text = this.Text, Value = this.Value, GroupBy = this.GroupBy };
        }
    }
}
