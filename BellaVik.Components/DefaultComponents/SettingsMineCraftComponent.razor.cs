/*
 * Backs a settings panel with a memory slider, an assembly list for the first server the API
 * returns, and a default directory picked through a native folder dialog. Initialization converts
 * the amount saved in memory.data back to a slider position, calls the JavaScript onLoad function,
 * then loads the assembly list and the current selection. The slider position and the saved file
 * are linked by the same total / 18 step in both directions.
 */
using ElectronSharp.API;
using ElectronSharp.API.Entities;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System.Net;
using Syratec.Entities;
using TAIGO.ECore;
using TAIGO.ECore.Entities;
using TAIGO.ECore.Services;
using TAIGO.ECore.Utilities;

namespace BellaVik.Components.DefaultComponents;

public partial class SettingsMineCraftComponent : ComponentBase
{
    [Inject] IJSRuntime JSRuntime { get; set; }

    private long total = 1;
    private long memory = 1;
    private List<string> Assemblies { get; set; } = new();
    private string SelectedAssembly { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Total memory available to the garbage collector, converted from bytes to megabytes.
        total = GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / 1024 / 1024;

        if (File.Exists("memory.data") && int.TryParse(await File.ReadAllTextAsync("memory.data"), out var _memory))
        {
            // Inverse of OnChangeMemory. With total 16384, the step is 910, so a saved 2730 maps
            // back to slider position 3.
            memory = _memory / (total / 18);
        }

        StateHasChanged();
        await JSRuntime.InvokeVoidAsync("onLoad");

        var response = await ServerV2.Get("api/servers");

        if (response.StatusCode != HttpStatusCode.OK)
        {
            Logger.Error("Error connect to server");
            return;
        }

        var servers = Utils.toObject<List<ClientServer>>(response.Content);

        if (servers.Count == 0)
        {
            Logger.Error("Servers is null");
            return;
        }
        
        // Only the first server in the response is used; SetAssemblyAsync repeats the same lookup
        // before saving a choice.
        var server = servers.First();
        
        Assemblies = await AssembliesService.GetAssemblyListAsync(server.id);
        SelectedAssembly = await AssembliesService.GetAssemblyAsync(server.id);
    }

    private async Task SetAssemblyAsync(string assembly)
    {
        var response = await ServerV2.Get("api/servers");

        if (response.StatusCode != HttpStatusCode.OK)
        {
            Logger.Error("Error connect to server");
            return;
        }

        var servers = Utils.toObject<List<ClientServer>>(response.Content);

        if (servers.Count == 0)
        {
            Logger.Error("Servers is null");
            return;
        }
        
        var server = servers.First();
        
        await AssembliesService.SetAssemblyAsync(server.id, assembly);
    }


    private async Task OnChangeMemory(ChangeEventArgs args)
    {
        if (args.Value == null)
        {
            // A null value falls back to 1. Text that is not an integer makes int.Parse throw.
            args.Value = "1";
        }

        memory = int.Parse(args.Value.ToString());
        await File.WriteAllTextAsync("memory.data", (total / 18 * memory).ToString());
    }

    private async Task SetDefaultDir()
    {
        var option = new OpenDialogOptions
        {
            Properties = new[] { OpenDialogProperty.openDirectory }
        };

        var result = await Electron.Dialog.ShowOpenDialogAsync(ElectronHelper.GetWindow() ,option);

        // A cancelled dialog or an empty selection leaves the stored directory unchanged.
        if (result is null or not { Length: > 0 })
        {
            return;
        }
        
        await DirectoryService.SetDirPath(result.First());
    }
}
