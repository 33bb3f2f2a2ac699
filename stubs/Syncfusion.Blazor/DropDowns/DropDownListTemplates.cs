// Stands in for the Syncfusion Blazor DropDownListTemplates: item and value templates for the drop-down around it.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.DropDowns
{
    internal interface IDropDownTemplateHost<TItem>
    {
        DropDownListTemplates<TItem> Templates { get; set; }
    }

    public class DropDownListTemplates<TItem> : ComponentBase
    {
        [CascadingParameter]
        internal IDropDownTemplateHost<TItem> Host { get; set; }

        [Parameter]
        public RenderFragment<TItem> ItemTemplate { get; set; }

        [Parameter]
        public RenderFragment<TItem> ValueTemplate { get; set; }

        /// <summary>Extra attributes (a class) for the drop-down's popup.</summary>
        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object> AdditionalAttributes { get; set; }

        protected override void OnParametersSet()
        {
            if (this.Host != null)
                this.Host.Templates = this;
        }
    }
}
