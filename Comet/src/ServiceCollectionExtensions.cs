using Microsoft.Extensions.DependencyInjection;
using Syncfusion.Blazor;
using Comet.Resources;
using Comet.Security;
using Comet.Shared.Abstractions;
using Comet.Utility;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Authorization;

namespace Comet
{
    public static class ServiceCollectionExtensions
    {

        public static IServiceCollection AddCometApplication(this IServiceCollection serviceCollection)
        {
            // Registered as a singleton, so one localizer instance serves every Syncfusion grid
            // and input control for the life of the app.
            serviceCollection.AddSingleton<ISyncfusionStringLocalizer, SyncfusionLocalizer>();

            serviceCollection.AddBlazoredLocalStorage();
            serviceCollection.AddAuthorizationCore();
            serviceCollection.AddSingleton<IAuthorizationPolicyProvider, PermissionPolicyProvider>();
            serviceCollection.AddScoped<ClaimsUtility>();
            serviceCollection.AddScoped<TokenParser>();
            serviceCollection.AddScoped<ApiAuthenticationStateProvider>();
            serviceCollection.AddScoped<AuthenticationStateProvider>(provider => provider.GetRequiredService<ApiAuthenticationStateProvider>());

            AddMarkedServices(serviceCollection);
            AddViewModels(serviceCollection);

            return serviceCollection;
        }

        /// <summary>
        /// A class marked ITransientService, IScopedService or IUiService (directly or through one
        /// of its interfaces) is registered for each of its other interfaces with that lifetime;
        /// IUiService classes are scoped.
        /// </summary>
        private static void AddMarkedServices(IServiceCollection serviceCollection)
        {
            var markers = new[] { typeof(ITransientService), typeof(IScopedService), typeof(IUiService) };

            foreach (var type in GetConcreteTypes())
            {
                ServiceLifetime lifetime;
                if (typeof(ITransientService).IsAssignableFrom(type))
                {
                    lifetime = ServiceLifetime.Transient;
                }
                else if (typeof(IScopedService).IsAssignableFrom(type) || typeof(IUiService).IsAssignableFrom(type))
                {
                    lifetime = ServiceLifetime.Scoped;
                }
                else
                {
                    continue;
                }

                // The class itself is registered too, for the few injected by class (PageDataTransfer);
                // a scoped class's interfaces resolve to that one instance, so they share its state.
                serviceCollection.Add(new ServiceDescriptor(type, type, lifetime));
                foreach (var serviceType in type.GetInterfaces().Where(i => !markers.Contains(i) && !IsSystemInterface(i)))
                {
                    if (lifetime == ServiceLifetime.Transient)
                    {
                        serviceCollection.Add(new ServiceDescriptor(serviceType, type, lifetime));
                    }
                    else
                    {
                        serviceCollection.Add(new ServiceDescriptor(serviceType, provider => provider.GetRequiredService(type), lifetime));
                    }
                }
            }
        }

        /// <summary>
        /// Every view model is registered as itself and as each interface it implements, transient.
        /// </summary>
        private static void AddViewModels(IServiceCollection serviceCollection)
        {
            foreach (var type in GetConcreteTypes().Where(t => typeof(ViewModelBase).IsAssignableFrom(t)))
            {
                serviceCollection.AddTransient(type);
                foreach (var serviceType in type.GetInterfaces().Where(i => !IsSystemInterface(i)))
                {
                    serviceCollection.AddTransient(serviceType, type);
                }
            }

            // An open generic view model (ReviewAndApprovalViewModel<TModel>) is built for the model
            // type that its component is given.
            foreach (var type in typeof(ServiceCollectionExtensions).Assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && t.IsGenericTypeDefinition && typeof(ViewModelBase).IsAssignableFrom(t)))
            {
                serviceCollection.AddTransient(type);
            }
        }

        /// <summary>
        /// IDisposable, INotifyPropertyChanged and the like are not services.
        /// </summary>
        private static bool IsSystemInterface(Type type)
        {
            return type.Namespace?.StartsWith("System", StringComparison.Ordinal) == true;
        }

        private static IEnumerable<Type> GetConcreteTypes()
        {
            // Open generic classes can't be built from their interface alone, so they are left out.
            return typeof(ServiceCollectionExtensions).Assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition);
        }

    }
}
