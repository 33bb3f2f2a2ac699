// Stands in for the Syncfusion Blazor type Syncfusion.Blazor.Buttons.ChangeEventArgs<T>.
namespace Syncfusion.Blazor.Buttons
{
    public class ChangeEventArgs<T>
    {
        public T Checked { get; set; }
    }
}
