// Stand-in for the launcher's account and content server at Core.domain: a plain sign-in and billing
// stand-in (orders are never paid), and a working replacement for the news, servers, shop products,
// streams and skins that it serves from the JSON and PNG files in data/.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace AccountServer;

public class Program
{
    public static void Main(string[] args) => Create(args).Run();

    /// <summary>Builds the server; it listens on http://localhost:5080 unless --urls says otherwise.</summary>
    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        if (builder.Configuration["urls"] == null)
        {
            builder.WebHost.UseUrls("http://localhost:5080");
        }
        var app = builder.Build();

        string data = Path.Combine(AppContext.BaseDirectory, "data");
        JsonArray Read(string file) => JsonNode.Parse(File.ReadAllText(Path.Combine(data, file)))!.AsArray();
        IResult Serve(string file) => Results.Text(File.ReadAllText(Path.Combine(data, file)), "application/json");

        var users = Read("users.json");
        var tokens = new ConcurrentDictionary<string, string>();
        var wrongPasswords = new ConcurrentDictionary<string, int>();
        int orders = 0;

        // The stored user name that the request's bearer token belongs to, or null.
        string? Owner(HttpRequest request)
        {
            string header = request.Headers.Authorization.ToString();
            return header.StartsWith("Bearer ") && tokens.TryGetValue(header["Bearer ".Length..], out var name) ? name : null;
        }

        string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();

        app.MapPost("api/login", (LoginRequest login) =>
        {
            if (string.IsNullOrWhiteSpace(login.username) || string.IsNullOrWhiteSpace(login.password))
            {
                return Results.Text("Username and password are required", statusCode: StatusCodes.Status400BadRequest);
            }
            var user = users.FirstOrDefault(u => string.Equals((string?)u!["username"], login.username, StringComparison.OrdinalIgnoreCase));
            if (user == null)
            {
                return Results.NotFound();
            }
            string name = (string)user["username"]!;
            if (wrongPasswords.GetValueOrDefault(name) >= 3)
            {
                return Results.StatusCode(StatusCodes.Status429TooManyRequests);
            }
            if ((string?)user["password"] != login.password)
            {
                wrongPasswords.AddOrUpdate(name, 1, (_, count) => count + 1);
                return Results.Unauthorized();
            }
            wrongPasswords.TryRemove(name, out _);
            int? code = (int?)user["twoFactorCode"];
            if (code != null && login._2Fa != code)
            {
                return Results.UnprocessableEntity();
            }
            string accessToken = NewToken();
            tokens[accessToken] = name;
            return Results.Ok(new { jti = NewToken(), access_token = accessToken, username = name });
        });

        app.MapGet("api/news", () => Serve("news.json"));
        app.MapGet("api/servers", () => Serve("servers.json"));
        app.MapGet("api/modules/shop/products", () => Serve("products.json"));
        app.MapGet("api/modules/streamers", () => Serve("streamers.json"));

        app.MapPost("api/modules/shop/buy", (HttpRequest request, BuyRequest buy) =>
        {
            string? owner = Owner(request);
            if (owner == null)
            {
                return Results.Unauthorized();
            }
            var product = Read("products.json").FirstOrDefault(p => (int?)p!["id"] == buy.product_id);
            var server = Read("servers.json").FirstOrDefault(s => (string?)s!["id"] == buy.server_id);
            if (product == null || server == null
                || !product["servers"]!.AsArray().Any(id => (string?)id == buy.server_id)
                || !server["servers"]!.AsArray().Any(sub => (string?)sub!["id"] == buy.sub_server_id))
            {
                return Results.Text("No such product on that server and sub-server", statusCode: StatusCodes.Status400BadRequest);
            }
            int order = Interlocked.Increment(ref orders);
            app.Logger.LogInformation("Order {Order}: {Owner} buys product {Product} on {Server}/{SubServer}, unpaid",
                order, owner, buy.product_id, buy.server_id, buy.sub_server_id);
            return Results.Text($"{request.Scheme}://{request.Host}/pay/{order}?product_id={buy.product_id}"
                + $"&server_id={Uri.EscapeDataString(buy.server_id!)}&sub_server_id={Uri.EscapeDataString(buy.sub_server_id!)}");
        });

        IResult Image(HttpRequest request, string folder)
        {
            string? owner = Owner(request);
            if (owner == null)
            {
                return Results.Unauthorized();
            }
            string file = Path.Combine(data, folder, owner + ".png");
            return File.Exists(file) ? Results.File(File.ReadAllBytes(file), "image/png") : Results.NotFound();
        }

        app.MapGet("api/services/yggdrasil/skin/my", (HttpRequest request) => Image(request, "skins"));
        app.MapGet("api/services/yggdrasil/cape/my", (HttpRequest request) => Image(request, "capes"));

        return app;
    }

    public record LoginRequest(string? username, string? password, int? _2Fa);

    public record BuyRequest(int product_id, string? server_id, string? sub_server_id);
}
