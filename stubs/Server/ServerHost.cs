// Stand-in for the app's backend (which can't be had): builds and starts the server on 127.0.0.1 (also used in-process by the tests).
using System;
using System.IO;
using System.Linq;
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Server
{
    public static class ServerHost
    {
        // The client's REST base is http://127.0.0.1:PORT/api/v2
        public const string ApiPrefix = "/api/v2";

        public static string DefaultSeedPath => Path.Combine(AppContext.BaseDirectory, "seed.json");

        // Loads the seed (default: seed.json beside the assembly) and starts listening on 127.0.0.1:port (0 = any free port,
        // see Port(app)). The caller stops it with StopAsync/DisposeAsync.
        public static WebApplication Start(int port, string seedPath = null)
        {
            var store = Store.Load(seedPath ?? DefaultSeedPath);
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = Array.Empty<string>(),
                ContentRootPath = AppContext.BaseDirectory,
            });
            builder.Logging.ClearProviders();
            builder.Logging.AddSimpleConsole();
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseKestrel(k => k.Listen(IPAddress.Loopback, port));
            builder.Services.AddSingleton(store);
            // Property names are written as declared (osr_usa_id_ref, IsError, ...), not camel-cased.
            builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);

            var app = builder.Build();
            var api = app.MapGroup(ApiPrefix);
            AuthEndpoints.Map(api);
            // Everything else under /api/v2 needs the access token of a user (HttpContext.CurrentUser()).
            var user = app.MapGroup(ApiPrefix).RequireUser();
            NewsEndpoints.Map(user);
            MembersEndpoints.Map(user);
            ContactsEndpoints.Map(user);
            MessagesEndpoints.Map(user);
            AnimalsEndpoints.Map(user);
            AlbumsEndpoints.Map(user);
            BreedsEndpoints.Map(user);
            EventsEndpoints.Map(user);
            SearchEndpoints.Map(user);
            FavoritesEndpoints.Map(user);
            SettingsEndpoints.Map(user);
            UploadsEndpoints.Map(user, app);   // also the upload host itself and /media/*
            MiscEndpoints.Map(user, app);
            RadarEndpoints.Map(app);           // BASE_URL + "/radar/...", not under /api/v2
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        // The port the app actually listens on (useful after Start(0)).
        public static int Port(WebApplication app) => new Uri(app.Urls.First()).Port;

        public static Store GetStore(WebApplication app) => app.Services.GetRequiredService<Store>();

        // Makes a seed path such as "/media/users/1.jpg" absolute for the host the request came to; absolute URLs pass through.
        public static string AbsoluteUrl(HttpRequest request, string pathOrUrl)
        {
            if (string.IsNullOrEmpty(pathOrUrl) || Uri.IsWellFormedUriString(pathOrUrl, UriKind.Absolute)) return pathOrUrl;
            return request.Scheme + "://" + request.Host + (pathOrUrl.StartsWith("/") ? "" : "/") + pathOrUrl;
        }
    }
}
