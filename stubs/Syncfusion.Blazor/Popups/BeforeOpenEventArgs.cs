// Stands in for the Syncfusion Blazor BeforeOpenEventArgs of SfDialog.OnOpen.
namespace Syncfusion.Blazor.Popups
{
    public class BeforeOpenEventArgs
    {
        /// <summary>True keeps the dialog closed.</summary>
        public bool Cancel { get; set; }

        /// <summary>The dialog's maximum height; null removes the limit.</summary>
        public string MaxHeight { get; set; }
    }
}
