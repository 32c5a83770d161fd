namespace Entities_RolePlay.Components.Pages;

/// <summary>
/// One news post as api/news serializes it.
/// </summary>
public class DiscordNews
{
    public string description { get; set; }
    public string author { get; set; }
    public DateTime published { get; set; }
}
