// Stand-in for the COMET REST API server: builds the minimal API on the address its settings give.
namespace CometApi
{
    public class Program
    {
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        /// <summary>
        /// Builds the stand-in; an "--urls" argument (or a url given by the tests) overrides the address
        /// of appsettings.json.
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = args,
                ContentRootPath = AppContext.BaseDirectory,
                ApplicationName = typeof(Program).Assembly.GetName().Name,
            });
            builder.Services.AddSingleton<DocumentStore>();
            builder.Services.AddHttpContextAccessor();
            builder.Services.AddCors(options => options.AddDefaultPolicy(policy => policy
                .WithOrigins(builder.Configuration.GetSection("ClientOrigins").Get<string[]>() ?? Array.Empty<string>())
                .AllowAnyHeader()
                .AllowAnyMethod()));

            var app = builder.Build();
            // The records a first start of the server already holds: the company info, the built-in role, the release note of
            // the client's version, the one risk matrix, the affected parties, the root-map and notepad libraries, the
            // performance influencing factors, the Expert Extensions, one pdf setting per report type and the Power BI reports' settings.
            var seed = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")),
                documentOptions: new System.Text.Json.JsonDocumentOptions { CommentHandling = System.Text.Json.JsonCommentHandling.Skip });
            foreach (var records in seed["records"]?.AsObject() ?? new System.Text.Json.Nodes.JsonObject())
            {
                foreach (var record in records.Value.AsArray().OfType<System.Text.Json.Nodes.JsonObject>())
                {
                    app.Services.GetRequiredService<DocumentStore>().Save(records.Key, record);
                }
            }

            // The seed users are users of the server too, without their passwords.
            foreach (var user in seed["users"].AsArray().OfType<System.Text.Json.Nodes.JsonObject>())
            {
                var record = (System.Text.Json.Nodes.JsonObject)user.DeepClone();
                record.Remove("password");
                record.Remove("permissions");
                app.Services.GetRequiredService<DocumentStore>().Save("user", record);
            }

            app.UseCors();
            app.MapAuth();
            app.MapRouteTable();
            app.LogChanges();
            return app;
        }

        public static WebApplication Build(string url) => Build(new[] { "--urls", url });
    }
}
