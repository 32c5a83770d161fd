using Microsoft.AspNetCore.Components;
using TAIGO.ECore.Services;

namespace BellaVik.Components.DefaultComponents;

public partial class SettingsModsComponent : ComponentBase
{
    private List<string> Mods { get; set; } = new();

    /// <summary>
    /// Lists the .jar files in the mods folder of the game folder that the MineCraft tab opens.
    /// </summary>
    protected override void OnInitialized()
    {
        var folder = Path.Combine(DirectoryService.GetDirPath(), "TAIGO.ECore", "minecraft", "mods");
        if (Directory.Exists(folder))
        {
            Mods = Directory.GetFiles(folder, "*.jar").Select(Path.GetFileName).Order().ToList();
        }
    }
}
