// Replacement for the launcher core library's services: the game's install folder and the modpack
// chosen for each server, kept in files in the current folder.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TAIGO.ECore.Services;

public static class DirectoryService
{
    private const string FileName = "directory.data";

    public static string GetDirPath() => File.Exists(FileName) ? File.ReadAllText(FileName) : Directory.GetCurrentDirectory();

    public static Task SetDirPath(string path) => File.WriteAllTextAsync(FileName, path);
}

public static class AssembliesService
{
    private const string FileName = "assemblies.data";

    /// <summary>The assembly names that api/servers gives for that server.</summary>
    public static async Task<List<string>> GetAssemblyListAsync(string serverId)
    {
        var response = await ServerV2.Get("api/servers");
        var server = JArray.Parse(response.Content).FirstOrDefault(s => (string?)s["id"] == serverId);
        return server?["AssemblyNames"]?.ToObject<List<string>>() ?? new List<string>();
    }

    public static async Task<string?> GetAssemblyAsync(string serverId)
    {
        var choices = await ReadChoices();
        return choices.GetValueOrDefault(serverId);
    }

    public static async Task SetAssemblyAsync(string serverId, string name)
    {
        var choices = await ReadChoices();
        choices[serverId] = name;
        await File.WriteAllTextAsync(FileName, JsonConvert.SerializeObject(choices));
    }

    private static async Task<Dictionary<string, string>> ReadChoices() =>
        File.Exists(FileName)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(await File.ReadAllTextAsync(FileName)) ?? new()
            : new();
}
