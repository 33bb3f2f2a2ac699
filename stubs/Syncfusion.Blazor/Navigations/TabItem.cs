// Stands in for the Syncfusion Blazor TabItem: one tab (header and content) that the SfTab around it shows.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Navigations
{
    public class TabItem : SfChildComponent<SfTab>
    {
        private bool shownVisible = true;
        private string shownCssClass;

        [Parameter]
        public RenderFragment HeaderTemplate { get; set; }

        [Parameter]
        public RenderFragment ContentTemplate { get; set; }

        [Parameter]
        public bool Visible { get; set; } = true;

        [Parameter]
        public string CssClass { get; set; }

        /// <summary>Attributes (class, style) for the tab's header.</summary>
        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object> AdditionalAttributes { get; set; }

        protected override void Register(SfTab parent)
        {
            this.shownVisible = this.Visible;
            this.shownCssClass = this.CssClass;
            parent.AddItem(this);
        }

        protected override void Unregister(SfTab parent) => parent.RemoveItem(this);

        // The tab draws the headers, so it redraws when what a header shows changes.
        protected override void OnParametersSet()
        {
            if (this.Parent == null || (this.Visible == this.shownVisible && this.CssClass == this.shownCssClass))
                return;
            this.shownVisible = this.Visible;
            this.shownCssClass = this.CssClass;
            this.Parent.Refresh();
        }
    }
}
