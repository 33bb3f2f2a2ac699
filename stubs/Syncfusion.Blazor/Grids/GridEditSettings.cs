// Stands in for the Syncfusion Blazor GridEditSettings component: whether rows of an SfGrid may be edited and deleted.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Grids
{
    public class GridEditSettings : GridSettingComponent
    {
        /// <summary>An Edit command puts its row into edit mode (EditTemplate cells, Save and Cancel buttons).</summary>
        [Parameter]
        public bool AllowEditing { get; set; }

        [Parameter]
        public bool AllowDeleting { get; set; }

        protected override void Register(SfGridBase parent)
        {
            parent.EditSettings = this;
            base.Register(parent);
        }
    }
}
