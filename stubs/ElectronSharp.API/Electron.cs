// Stand-in for the Electron host (Electron can't run here). A browser tab on the program is the
// window; the shell and the file dialog work through the program's console.
using ElectronSharp.API.Entities;
using Microsoft.AspNetCore.Components;

namespace ElectronSharp.API;

public static class Electron
{
    public static Shell Shell { get; } = new();
    public static Dialog Dialog { get; } = new();
    public static WindowManager WindowManager { get; } = new();
}

public class Shell
{
    /// <summary>Prints the address that the system browser would open.</summary>
    public Task<string> OpenExternalAsync(string url)
    {
        Console.WriteLine("open external: " + url);
        return Task.FromResult(string.Empty);
    }
}

public class Dialog
{
    /// <summary>Asks for a folder on the console; an empty line or end of input cancels.</summary>
    public async Task<string[]> ShowOpenDialogAsync(BrowserWindow browserWindow, OpenDialogOptions options)
    {
        Console.WriteLine("Choose a folder (an empty line cancels):");
        string? line = await Task.Run(Console.In.ReadLine);
        return string.IsNullOrWhiteSpace(line) ? Array.Empty<string>() : new[] { line.Trim() };
    }
}

public class WindowManager
{
    private readonly List<BrowserWindow> windows = new();

    public IReadOnlyCollection<BrowserWindow> BrowserWindows => windows;

    public Task<BrowserWindow> CreateWindowAsync(string loadUrl)
    {
        var window = new BrowserWindow();
        windows.Add(window);
        window.LoadURL(loadUrl);
        return Task.FromResult(window);
    }
}

public class BrowserWindow
{
    private NavigationManager? tab;

    /// <summary>The browser tab whose circuit opened last shows this window.</summary>
    internal void Attach(NavigationManager navigationManager) => tab = navigationManager;

    public void LoadURL(string url)
    {
        if (tab == null)
        {
            Console.WriteLine($"open {url} in a browser");
            return;
        }
        tab.NavigateTo(url, forceLoad: true);
    }
}
