// Replacement for the launcher core library (the maker's, not to be had): the signed-in user, the
// server's address, and HTTP calls to that server.
using System.Net;
using System.Text;
using Newtonsoft.Json;
using TAIGO.ECore.Entities;

namespace TAIGO.ECore;

public static class Core
{
    public static User user { get; set; } = null!;

    /// <summary>The server's base address, ending in '/'; the program sets it from its settings.</summary>
    public static string domain { get; set; } = string.Empty;

    /// <summary>
    /// Signs the user in with the access token that the login has just written to
    /// access_token.taigo in the current folder.
    /// </summary>
    public static async Task Authorization(string username, string password, string jti)
    {
        string token = await File.ReadAllTextAsync(Path.Combine(Directory.GetCurrentDirectory(), "access_token.taigo"));
        user = new User { username = username, bearer = token };
    }
}

public static class ServerV2
{
    private static readonly HttpClient client = new();

    public static Task<Response> Get(string path, bool auth = false) => Send(HttpMethod.Get, path, null, auth);

    public static Task<Response> GetWithAuth(string path) => Send(HttpMethod.Get, path, null, true);

    public static Task<Response> Post(string path, object body) => Send(HttpMethod.Post, path, body, false);

    public static Task<Response> PostWithAuth(string path, object body) => Send(HttpMethod.Post, path, body, true);

    /// <summary>A failed connection gives a non-OK response instead of an exception.</summary>
    private static async Task<Response> Send(HttpMethod method, string path, object? body, bool auth)
    {
        using var request = new HttpRequestMessage(method, Core.domain + path);
        if (auth)
        {
            request.Headers.Authorization = new("Bearer", Core.user?.bearer);
        }
        if (body != null)
        {
            request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
        }
        try
        {
            using var response = await client.SendAsync(request);
            return new Response { StatusCode = response.StatusCode, Content = await response.Content.ReadAsStringAsync() };
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException or InvalidOperationException)
        {
            Logger.Error(e);
            return new Response { StatusCode = HttpStatusCode.ServiceUnavailable, Content = e.Message };
        }
    }
}

public static class Utils
{
    public static T toObject<T>(this string json) => JsonConvert.DeserializeObject<T>(json)!;
}

public static class Logger
{
    public static void Error(string message) => Console.Error.WriteLine("error: " + message);

    public static void Error(Exception exception) => Error(exception.ToString());
}
