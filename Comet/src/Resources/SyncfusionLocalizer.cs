using Syncfusion.Blazor;

namespace Comet.Resources
{
    /// <summary>
    /// Gives the Syncfusion components their texts from SfResources.
    /// </summary>
    public class SyncfusionLocalizer : ISyncfusionStringLocalizer
    {
        public string GetText(string key)
        {
            return SfResources.SfResources.ResourceManager.GetString(key);
        }
    }
}
