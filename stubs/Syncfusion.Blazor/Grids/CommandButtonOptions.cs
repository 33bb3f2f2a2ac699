// Stands in for the Syncfusion Blazor Grids CommandButtonOptions (the look of a command column button).
namespace Syncfusion.Blazor.Grids
{
    public class CommandButtonOptions
    {
        public string IconCss { get; set; }

        public string CssClass { get; set; }

        public bool Disabled { get; set; }
    }
}
