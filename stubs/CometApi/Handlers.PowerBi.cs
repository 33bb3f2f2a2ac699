// Stand-in for the COMET REST API server: the Power BI reports it embeds. Power BI is an outside service and is not rebuilt; a
// report's embed address is a plain page of the stand-in naming the report and workspace asked for.
using System.Net;
using System.Text.Json.Nodes;

namespace CometApi
{
    public static partial class Handlers
    {
        /// <summary>
        /// A token for the report of the workspace asked for (the report settings holding both ids): the report, named as its
        /// settings name it, with its embed address on the stand-in.
        /// </summary>
        private static Task<IResult> EmbedTokenAsync(HttpContext context, DocumentStore store, Route route, Guid id)
        {
            var report = Select(store, route.Store, Keys(context, route), route, context).FirstOrDefault();
            return Task.FromResult(report is null ? Results.NotFound() : Results.Json(new JsonObject
            {
                ["report"] = new JsonObject
                {
                    ["id"] = DocumentStore.Find(report, "reportId")?.DeepClone(),
                    ["name"] = DocumentStore.Find(report, "reportName")?.DeepClone(),
                    ["embedUrl"] = $"{context.Request.Scheme}://{context.Request.Host}/powerbi/embed{context.Request.QueryString}",
                },
                ["embedToken"] = new JsonObject { ["token"] = Guid.NewGuid().ToString("N"), ["tokenId"] = Guid.NewGuid(), ["expiration"] = DateTime.UtcNow.AddHours(1) },
            }, Json));
        }

        /// <summary>
        /// The embedded report's page: the report and workspace asked for, by name and id.
        /// </summary>
        private static Task<IResult> EmbedPageAsync(HttpContext context, DocumentStore store, Route route, Guid id)
        {
            var report = Select(store, route.Store, Keys(context, route), route, context).FirstOrDefault();
            return Task.FromResult(report is null ? Results.NotFound() : Results.Content(
                $"<!DOCTYPE html><html><body><h1>{WebUtility.HtmlEncode(DocumentStore.Find(report, "reportName")?.ToString())}</h1>"
                + $"<p>Power BI report {DocumentStore.Find(report, "reportId")} of workspace {DocumentStore.Find(report, "workspaceId")}.</p></body></html>", "text/html"));
        }
    }
}
