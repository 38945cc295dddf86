// Stands in for the insurer's backend API: the start of the stand-in server (http://localhost:5001 by default).
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace Calvovo.StubServer
{
    /// <summary>
    /// Builds the server. Run by itself (`dotnet run --project stubs/Server [--urls URL]`) or in process:
    /// `var app = ServerApp.Build(args, seedPath, url)` (or `Build(seedObject, url)`); `await app.StartAsync(); ... await app.StopAsync();`.
    /// With url "http://127.0.0.1:0" Kestrel picks a free port: read it from `app.Urls` after the start.
    /// The state is `app.Services.GetRequiredService&lt;Store&gt;()`.
    /// </summary>
    public static class ServerApp
    {
        public const string DefaultUrl = "http://localhost:5001";

        public static string DefaultSeedPath => Path.Combine(AppContext.BaseDirectory, "seed.json");

        public static void Main(string[] args)
        {
            var app = Build(args);
            app.Run();
        }

        /// <summary>Seeds from the file at seedPath (default: seed.json beside the assembly).</summary>
        public static WebApplication Build(string[] args, string seedPath = null, string url = null)
        {
            return Build(Store.LoadSeed(File.ReadAllText(seedPath ?? DefaultSeedPath)), url, args);
        }

        /// <summary>Seeds from a seed object shaped like seed.json.</summary>
        public static WebApplication Build(JObject seed, string url = null, string[] args = null)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = args ?? Array.Empty<string>(),
                ApplicationName = typeof(ServerApp).Assembly.GetName().Name,
                ContentRootPath = AppContext.BaseDirectory
            });
            // An explicit url wins, then --urls / ASPNETCORE_URLS, then the app's local environment.
            builder.WebHost.UseUrls(url ?? builder.Configuration["urls"] ?? DefaultUrl);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Logging.AddFilter("Microsoft.Hosting.Lifetime", LogLevel.Information);

            var store = new Store(seed);
            builder.Services.AddSingleton(store);

            var app = builder.Build();
            AuthEndpoints.Map(app, store);
            ClaimEndpoints.Map(app, store);
            AbsenceEndpoints.Map(app, store);
            MessageEndpoints.Map(app, store);
            FormEndpoints.Map(app, store);
            PreferenceEndpoints.Map(app, store);
            DocumentEndpoints.Map(app, store);
            return app;
        }
    }
}
