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
            builder.Services.AddCors(options => options.AddDefaultPolicy(policy => policy
                .WithOrigins(builder.Configuration.GetSection("ClientOrigins").Get<string[]>() ?? Array.Empty<string>())
                .AllowAnyHeader()
                .AllowAnyMethod()));

            var app = builder.Build();
            app.UseCors();
            app.MapAuth();
            app.MapRouteTable();
            return app;
        }

        public static WebApplication Build(string url) => Build(new[] { "--urls", url });
    }
}
