using Bunit;
using ElectronSharp.API;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Syratec.Components.Pages.Authorization;
using TAIGO.ECore;
using TAIGO.ECore.Utilities;
using Xunit;

namespace Syratec.Tests;

/// <summary>The account server replacement, started once on a free loopback port.</summary>
public class AccountServerFixture : IAsyncLifetime
{
    public WebApplication Server { get; private set; }
    public string Domain { get; private set; }

    public async Task InitializeAsync()
    {
        Server = AccountServer.Program.Create(new[] { "--urls", "http://127.0.0.1:0" });
        await Server.StartAsync();
        Domain = Server.Urls.First() + "/";
        await Electron.WindowManager.CreateWindowAsync(Domain);
    }

    public Task DisposeAsync() => Server.DisposeAsync().AsTask();
}

[CollectionDefinition("app", DisableParallelization = true)]
public class AppCollection : ICollectionFixture<AccountServerFixture>
{
}

/// <summary>
/// A bUnit context on the program's components: Core.domain points at the server replacement, the
/// launcher window shows this context's page, the console is captured and the current folder is a
/// new temporary one, since the program writes its files there.
/// </summary>
[Collection("app")]
public abstract class AppTest : BunitContext
{
    private readonly TextWriter console = Console.Out;
    private readonly string folder = Directory.GetCurrentDirectory();

    protected StringWriter Output { get; } = new();
    protected NavigationManager Navigation => Services.GetRequiredService<NavigationManager>();
    protected AccountServerFixture Fixture { get; }

    protected AppTest(AccountServerFixture fixture)
    {
        Fixture = fixture;
        Core.domain = fixture.Domain;
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        Console.SetOut(Output);
        JSInterop.Mode = JSRuntimeMode.Loose;
        ElectronHelper.GetWindow().Attach(Navigation);
    }

    /// <summary>Signs in through the Login page as a user does.</summary>
    protected async Task<IRenderedComponent<Login>> SignIn(string username, string password)
    {
        var login = Render<Login>();
        login.Find("input.input").Change(username);
        login.Find("input.alcunha").Change(password);
        await login.Find("#button").ClickAsync(new());
        return login;
    }

    /// <summary>The messages that the page showed in its banner.</summary>
    protected IEnumerable<string> Banner() =>
        JSInterop.Invocations.Where(i => i.Identifier == "FadeAnimation").Select(i => (string)i.Arguments[0]);

    protected override void Dispose(bool disposing)
    {
        Console.SetOut(console);
        string temporary = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(folder);
        Directory.Delete(temporary, true);
        base.Dispose(disposing);
    }
}
