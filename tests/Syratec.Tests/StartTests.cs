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
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        try
        {
            return new WebApplicationFactory<Program>()
                .WithWebHostBuilder(builder => builder.UseSetting("Domain", Fixture.Domain))
                .CreateClient();
        }
        finally
        {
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
}
