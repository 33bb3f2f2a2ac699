using Microsoft.Extensions.DependencyInjection;
using Syncfusion.Blazor;
using Comet.Resources;

namespace Comet
{
    public static class ServiceCollectionExtensions
    {

        public static IServiceCollection AddCometApplication(this IServiceCollection serviceCollection)
        {
            // Registered as a singleton, so one localizer instance serves every Syncfusion grid
            // and input control for the life of the app.
            serviceCollection.AddSingleton<ISyncfusionStringLocalizer, SyncfusionLocalizer>();

            return serviceCollection;
        }

    }
}
