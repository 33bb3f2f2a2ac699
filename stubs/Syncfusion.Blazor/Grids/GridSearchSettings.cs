// Stands in for the Syncfusion Blazor GridSearchSettings component: the fields an SfGrid search looks in.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Grids
{
    public class GridSearchSettings : GridSettingComponent
    {
        /// <summary>Fields searched; null searches every column with a Field.</summary>
        [Parameter]
        public string[] Fields { get; set; }

        [Parameter]
        public bool IgnoreCase { get; set; }

        /// <summary>Accepted; the stand-in compares accented letters as they are.</summary>
        [Parameter]
        public bool IgnoreAccent { get; set; }

        protected override void Register(SfGridBase parent)
        {
            parent.SearchSettings = this;
            base.Register(parent);
        }
    }
}
