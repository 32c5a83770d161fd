namespace Syratec.Entities
{
    /// <summary>
    /// A sub-server of a ClientServer; the shop pays for a product on one of them.
    /// </summary>
    public class ClientSubserver
    {
        public string id { get; set; }
    }
}
