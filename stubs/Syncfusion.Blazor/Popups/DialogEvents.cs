// Stands in for the Syncfusion Blazor DialogEvents component: the OnOpen and Closed events of an SfDialog.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Popups
{
    public class DialogEvents : SfChildComponent<SfDialog>
    {
        /// <summary>Raised when the dialog is being shown; setting Cancel keeps it closed.</summary>
        [Parameter]
        public EventCallback<BeforeOpenEventArgs> OnOpen { get; set; }

        /// <summary>Raised after the dialog has closed.</summary>
        [Parameter]
        public EventCallback<CloseEventArgs> Closed { get; set; }

        protected override void Register(SfDialog parent) => parent.Events = this;

        protected override void Unregister(SfDialog parent)
        {
            if (parent.Events == this)
            {
                parent.Events = null;
            }
        }
    }
}
