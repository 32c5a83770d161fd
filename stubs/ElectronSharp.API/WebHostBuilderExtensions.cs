// Stand-in for the Electron host's start-up hook: each new circuit (a browser tab on the program)
// becomes what the Electron window shows.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Server.Circuits;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;

namespace ElectronSharp.API;

public static class WebHostBuilderExtensions
{
    public static IWebHostBuilder UseElectron(this IWebHostBuilder builder, string[] args)
    {
        return builder.ConfigureServices(services => services.AddScoped<CircuitHandler, WindowCircuitHandler>());
    }

    private sealed class WindowCircuitHandler(NavigationManager navigationManager) : CircuitHandler
    {
        public override Task OnCircuitOpenedAsync(Circuit circuit, CancellationToken cancellationToken)
        {
            foreach (var window in Electron.WindowManager.BrowserWindows)
            {
                window.Attach(navigationManager);
            }
            return Task.CompletedTask;
        }
    }
}
