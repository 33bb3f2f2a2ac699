// Stands in for the Syncfusion Blazor GridCommandColumn component: one command button shown in each row of its column.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Grids
{
    public class GridCommandColumn : SfChildComponent<GridColumn>
    {
        /// <summary>Edit and None show on rows not being edited, Save and Cancel on the row being edited.</summary>
        [Parameter]
        public CommandButtonType Type { get; set; }

        [Parameter]
        public CommandButtonOptions ButtonOption { get; set; }

        [Parameter]
        public string Title { get; set; }

        protected override void Register(GridColumn parent)
        {
            if (!parent.Commands.Contains(this))
            {
                parent.Commands.Add(this);
            }

            parent.Parent?.SettingsChanged();
        }

        protected override void Unregister(GridColumn parent)
        {
            parent.Commands.Remove(this);
            parent.Parent?.SettingsChanged();
        }
    }
}
