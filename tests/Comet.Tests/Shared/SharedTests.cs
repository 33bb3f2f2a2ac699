using System.Net.Http.Json;
using System.Text.Json.Nodes;
using AngleSharp.Dom;
using Bunit;
using Xunit;
using Comet.Tests.Infrastructure;
using Microsoft.AspNetCore.Components;

namespace Comet.Tests.Shared
{
    /// <summary>
    /// The shared components as a user drives them: elements are found and acted on in one step on
    /// the renderer, because the view models re-render the components from the API's answers.
    /// </summary>
    public abstract class SharedTests : CometTestContext
    {
        protected static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        protected SharedTests(ApiServer api) : base(api)
        {
        }

        protected HttpClient Http => new HttpClient { BaseAddress = this.Api.BaseAddress };

        /// <summary>Acts on the first element the selector finds that passes the filter, once it is shown.</summary>
        protected static async Task ActAsync<T>(IRenderedComponent<T> root, string selector, Func<IElement, bool> filter, Action<IElement> act) where T : IComponent
        {
            root.WaitForAssertion(() => Assert.Contains(root.FindAll(selector), e => filter(e)), Wait);
            await root.InvokeAsync(() => act(root.FindAll(selector).First(filter)));
        }

        /// <summary>Clicks the button with the given text, within the grid row showing rowText when one is given.</summary>
        protected static Task ClickAsync<T>(IRenderedComponent<T> root, string text, string rowText = null) where T : IComponent =>
            ActAsync(root, rowText is null ? "button" : "tr button",
                b => b.TextContent.Trim() == text && (rowText is null || b.Closest("tr").TextContent.Contains(rowText)), b => b.Click());

        protected async Task<JsonObject> CreateAsync(string resource, object body)
        {
            var response = await this.Http.PostAsJsonAsync(resource, body);
            response.EnsureSuccessStatusCode();
            return (JsonObject)JsonNode.Parse(await response.Content.ReadAsStringAsync());
        }

        /// <summary>What the API stand-in holds of the resource (some are never listed by the client).</summary>
        protected Task<List<JsonObject>> ListAsync(string resource) => Task.FromResult(this.Api.Store.All(resource));

        /// <summary>Waits until the API stand-in holds what the condition asks of the resource's records.</summary>
        protected async Task WaitForApiAsync(string resource, Func<List<JsonObject>, bool> condition)
        {
            var until = DateTime.UtcNow + Wait;
            while (!condition(await this.ListAsync(resource)))
            {
                Assert.True(DateTime.UtcNow < until, $"The API stand-in's {resource} never met the condition.");
                await Task.Delay(50);
            }
        }

        protected static string Text(JsonObject record, string property) => record[property]?.ToString();
    }
}
