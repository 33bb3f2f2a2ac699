using System.Text.Json;
using System.Text.Json.Nodes;
using Comet.Tests.Infrastructure;
using Microsoft.Extensions.DependencyInjection;

namespace Comet.Tests.IncidentManagement
{
    /// <summary>
    /// The program's services over the API stand-in, signed in as the seed administrator, with the
    /// stand-in's records written and read the way the client's JSON carries them.
    /// </summary>
    public abstract class IncidentManagementTestContext : CometTestContext
    {
        protected static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

        protected IncidentManagementTestContext(ApiServer api) : base(api)
        {
        }

        protected T Service<T>() => this.Services.GetRequiredService<T>();

        /// <summary>
        /// A record only the server would hold (a case's risk matrix snapshot, a stored case).
        /// </summary>
        protected void Seed(string resource, Guid id, object model) =>
            this.Api.Store.Save(resource, (JsonObject)JsonSerializer.SerializeToNode(model, Json), id);

        protected List<JsonObject> Records(string resource) => this.Api.Store.All(resource);

        protected static string Text(JsonNode node, string path)
        {
            foreach (var name in path.Split('.'))
            {
                node = node is JsonObject o ? o.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).Value : null;
            }

            return node?.ToString();
        }
    }
}
