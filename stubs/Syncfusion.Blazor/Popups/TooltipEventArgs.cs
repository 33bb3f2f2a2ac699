// Stands in for the Syncfusion Blazor TooltipEventArgs of SfTooltip.OnOpen.
namespace Syncfusion.Blazor.Popups
{
    public class TooltipEventArgs
    {
        /// <summary>True keeps the tooltip closed.</summary>
        public bool Cancel { get; set; }
    }
}
