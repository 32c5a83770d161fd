// Replacement for the launcher core library's entities: the members the program uses.
using System.Net;

namespace TAIGO.ECore.Entities
{
    public class Response
    {
        public HttpStatusCode StatusCode { get; set; }
        public string Content { get; set; } = string.Empty;
    }

    public class User
    {
        public string username { get; set; } = string.Empty;
        public string bearer { get; set; } = string.Empty;
    }

    /// <summary>A game server's description; the program calls none of its members.</summary>
    public interface IDefaultServer
    {
    }
}

namespace TAIGO.ECore.Entities.Enums
{
    public enum VersionType
    {
        Vanilla,
        Forge,
        Fabric
    }
}
