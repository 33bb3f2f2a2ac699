// Stands in for the Syncfusion Blazor link between a data-bound component and the SfDataManager placed inside it.
namespace Syncfusion.Blazor.Data
{
    /// <summary>Cascaded by a data-bound component (the grid) so that an SfDataManager inside it can attach itself.</summary>
    internal interface IDataManagerHost
    {
        void SetDataManager(SfDataManager dataManager);
    }
}
