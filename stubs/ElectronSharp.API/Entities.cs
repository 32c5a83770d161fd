// Stand-in for the Electron host's dialog options: only what the program sets.
namespace ElectronSharp.API.Entities;

public class OpenDialogOptions
{
    public OpenDialogProperty[] Properties { get; set; } = Array.Empty<OpenDialogProperty>();
}

public enum OpenDialogProperty
{
    openDirectory
}
