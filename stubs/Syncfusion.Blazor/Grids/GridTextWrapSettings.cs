// Stands in for the Syncfusion Blazor GridTextWrapSettings component: which cells of an SfGrid wrap their text.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Grids
{
    public class GridTextWrapSettings : GridSettingComponent
    {
        [Parameter]
        public WrapMode WrapMode { get; set; }

        protected override void Register(SfGridBase parent)
        {
            parent.TextWrapSettings = this;
            base.Register(parent);
        }

        protected override string State() => this.WrapMode.ToString();
    }
}
