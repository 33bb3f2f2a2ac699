// Stand-in for the COMET REST API server, started in-process on a free 127.0.0.1 port for the page tests.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Comet.Tests.Infrastructure
{
    /// <summary>
    /// Class fixture: Kestrel picks the port (":0"), and BaseAddress is what it bound, for the
    /// client's HttpClient.
    /// </summary>
    public sealed class ApiServer : IAsyncLifetime
    {
        private WebApplication app;

        public Uri BaseAddress { get; private set; }

        /// <summary>
        /// The stand-in's records, for what only the server writes: the client never sends them.
        /// </summary>
        public CometApi.DocumentStore Store => this.app.Services.GetRequiredService<CometApi.DocumentStore>();

        public async Task InitializeAsync()
        {
            this.app = CometApi.Program.Build("http://127.0.0.1:0");
            await this.app.StartAsync();
            var address = this.app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            this.BaseAddress = new Uri(address.TrimEnd('/') + "/");
        }

        public async Task DisposeAsync()
        {
            await this.app.StopAsync();
            await this.app.DisposeAsync();
        }
    }
}
