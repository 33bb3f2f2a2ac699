/*
 * Starts the Blazor WebAssembly client: mounts App and HeadOutlet, registers an HttpClient aimed
 * at the configured API, binds the CometSettings section, adds the application's services, then
 * builds and runs the host.
 */
using Comet.Common.Settings;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

namespace Comet
{
    public class Program
    {
        public static async Task Main(string[] args)
        {
            var builder = WebAssemblyHostBuilder.CreateDefault(args);
            builder.RootComponents.Add<App>("#app");
            builder.RootComponents.Add<HeadOutlet>("head::after");

            // A missing ApiUrl setting makes new Uri throw, so the client cannot start without it.
            builder.Services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(builder.Configuration["ApiUrl"]) });
            builder.Services.Configure<CometSettings>(builder.Configuration.GetSection(nameof(CometSettings)));
            // Local storage, authorization and the token-based authentication state come with the
            // application's own services.
            builder.Services.AddCometApplication();

            await builder.Build().RunAsync();
        }
    }
}
