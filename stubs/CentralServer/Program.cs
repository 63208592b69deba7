// Stand-in for the central server: one ASP.NET Core app on the framework's own web server (Kestrel),
// bound to 127.0.0.1, answering the calls that the app's clients make, from its own SQLite store.
using System;
using System.IO;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http.Json;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace CentralServer
{
    public static class Program
    {
        /// <summary>Member names as the app's classes declare them (the app reads with Newtonsoft.Json).</summary>
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions { PropertyNamingPolicy = null };

        public static void Main(string[] args)
        {
            Create(args).Run();
        }

        /// <summary>
        /// The server as Main runs it, on the given arguments (--urls, --Store:File=..., ...): its store
        /// opened and its routes mapped, not yet started. The store closes when the server stops.
        /// </summary>
        public static WebApplication Create(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            builder.Services.Configure<JsonOptions>(o => o.SerializerOptions.PropertyNamingPolicy = null);

            string storeFile = builder.Configuration["Store:File"];
            if (string.IsNullOrEmpty(storeFile))
                storeFile = Path.Combine(AppContext.BaseDirectory, "centralserver.db");
            string seedFile = builder.Configuration["Store:Seed"];
            if (string.IsNullOrEmpty(seedFile))
                seedFile = Path.Combine(AppContext.BaseDirectory, "seed.json");

            var store = new Store(storeFile, seedFile);
            WebApplication app = builder.Build();
            app.Lifetime.ApplicationStopped.Register(store.Dispose);
            AuthApi.Map(app, store);
            SyncApi.Map(app, store);
            FileApi.Map(app, store);
            ReportApi.Map(app, store);
            GameAnalysisApi.Map(app, store);
            MiscApi.Map(app, store);
            return app;
        }
    }
}
