using ElectronSharp.API;
using Syratec.Components;
using TAIGO.ECore;

namespace Syratec;

/// <summary>
/// Starts the web program and opens the launcher's window at the sign-in page.
/// </summary>
public class Program
{
    public static async Task Main(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.WebHost.UseElectron(args);
        builder.Services.AddRazorComponents().AddInteractiveServerComponents();
        builder.Services.AddControllers();

        var app = builder.Build();
        Core.domain = app.Configuration["Domain"];

        app.MapStaticAssets();
        app.UseAntiforgery();
        app.MapControllers();
        app.MapRazorComponents<App>().AddInteractiveServerRenderMode();

        await app.StartAsync();
        // The menu needs a signed-in user, so the window starts at the sign-in page.
        await Electron.WindowManager.CreateWindowAsync(app.Urls.FirstOrDefault() + "/login");
        await app.WaitForShutdownAsync();
    }
}
