// Stands in for the Syncfusion Blazor base of the grid's nested setting tags.
namespace Syncfusion.Blazor.Grids
{
    /// <summary>A setting tag inside SfGrid: registers on first render and re-renders the grid when its values change.</summary>
    public abstract class GridSettingComponent : SfChildComponent<SfGridBase>
    {
        private string lastState;

        protected override void OnParametersSet()
        {
            var state = this.State();
            if (this.lastState != null && state != this.lastState)
            {
                this.Parent?.SettingsChanged();
            }

            this.lastState = state;
        }

        protected override void Register(SfGridBase parent) => parent.SettingsChanged();

        protected override void Unregister(SfGridBase parent) => parent.SettingsChanged();

        /// <summary>The plain values that the grid shows, to tell a real change from a repeat render.</summary>
        protected virtual string State() => string.Empty;
    }
}
