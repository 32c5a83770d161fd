/*
 * Boots the real program in memory, pointed at the fixture's domain, and checks that it serves the
 * login form, the loading screen and the signed-in player's skin. Client changes the working
 * directory only while the client is built, then puts it back.
 */
using System.Net;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace Syratec.Tests;

public class StartTests : AppTest
{
    public StartTests(AccountServerFixture fixture) : base(fixture)
    {
    }

    /// <summary>The program's own pipeline; the factory finds its manifest in the current folder.</summary>
    private HttpClient Client()
    {
        string temporary = Directory.GetCurrentDirectory();
        // The factory looks for its manifest relative to the current directory, so that directory
        // must be the test output folder while the host is created.
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        try
        {
            return new WebApplicationFactory<Program>()
                .WithWebHostBuilder(builder => builder.UseSetting("Domain", Fixture.Domain))
                .CreateClient();
        }
        finally
        {
            // This runs in finally, so later tests see the original folder even if startup throws.
            Directory.SetCurrentDirectory(temporary);
        }
    }

    [Fact]
    public async Task Program_serves_the_login_form_and_the_loading_screen()
    {
        var client = Client();

        var login = await client.GetAsync("/login");
        Assert.Equal(HttpStatusCode.OK, login.StatusCode);
        Assert.Contains("id=\"button\"", await login.Content.ReadAsStringAsync());
        Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/umf?header=x")).StatusCode);
    }

    [Fact]
    public async Task Skin_controller_returns_the_signed_in_players_skin_and_no_cape()
    {
        await SignIn("steve", "steve-pass");
        var client = Client();

        var skin = await client.GetAsync("/api/my/skin");
        Assert.Equal("image/png", skin.Content.Headers.ContentType?.MediaType);
        // The response body must match the stored Steve.png byte for byte.
        Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", "skins", "Steve.png")),
            await skin.Content.ReadAsByteArrayAsync());
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/api/my/cape")).StatusCode);
    }
}
