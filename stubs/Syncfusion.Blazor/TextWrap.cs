// Stands in for the Syncfusion Blazor TextWrap enum.
namespace Syncfusion.Blazor
{
    public enum TextWrap
    {
        Wrap,
    }
}
