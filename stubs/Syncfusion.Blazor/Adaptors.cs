// Stands in for the Syncfusion Blazor Adaptors enum (which data adaptor an SfDataManager uses).
namespace Syncfusion.Blazor
{
    public enum Adaptors
    {
        /// <summary>Every read goes to the DataAdaptor component placed inside the SfDataManager.</summary>
        CustomAdaptor,
    }
}
