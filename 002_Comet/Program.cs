using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

namespace Comet
{
    public class Program
    {
        public static async Task Main(string[] args)
        {
            var builder = WebAssemblyHostBuilder.CreateDefault(args);
            builder.Services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(builder.Configuration["ApiUrl"] ?? builder.HostEnvironment.BaseAddress) });
            await builder.Build().RunAsync();
        }
    }
}
