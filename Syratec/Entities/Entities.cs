/*
 * Plain data classes: a server entry implementing IDefaultServer with version, flag, argument and
 * sub-server lists, plus a news item, a shop product and a live stream. Each exposes public
 * settable properties for other code to fill and read. Only Product has behaviour, a membership
 * check against its server list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TAIGO.ECore.Entities;
using TAIGO.ECore.Entities.Enums;

namespace Syratec.Entities
{
    /// <summary>
    /// No initializers are present, so AssemblyNames, both argument lists and servers stay null
    /// until a caller or deserializer fills them.
    /// </summary>
    public class ClientServer : IDefaultServer
    {
        public string id { get; set; }
        public int minPermissionId { get; set; }
        public string name { get; set; }
        public string ImageUrl { get; set; }
        public string ArtUrl { get; set; }
        public string VMinecraft { get; set; }
        public VersionType Type { get; set; }
        public string VType { get; set; }
        public bool ErrorAnalyst { get; set; }
        public bool EnableClientsMods { get; set; }
        public bool DisableVerificationMods { get; set; }
        public List<string> AssemblyNames { get; set; }
        public List<string> additionalJVMArguments { get; set; }
        public List<string> additionalArguments { get; set; }
        public List<ClientSubserver> servers { get; set; }
    }

    /// <summary>
    /// The date is kept as the given string and never parsed, so its format is whatever the source
    /// supplied.
    /// </summary>
    public class NewsItem
    {
        public NewsItem(string title, string link, string image, string date) 
        {
            this.title = title;
            this.link = link;
            this.image = image;
            this.date = date;
        }

        public string title { get; set; }
        public string link { get; set; }
        public string image { get; set; }   
        public string date { get; set; }
    }

    public class Product // for shop
    {
        public Product(int id, string name, string description, string command, string image_name, int price, List<string> servers)
        {
            this.id = id;
            this.name = name;
            this.command = command;
            this.description = description;
            this.image_name = image_name;
            this.price = price;
            this.servers = servers;
        }

        /// <summary>
        /// Fills sample values and an empty servers list; command stays null.
        /// </summary>
        public Product() 
        {
            id = 0;
            name = "Test Product";
            description = "Description...";
            image_name = "Worked folder Resources";
            price = 200;
            servers = new List<string>();
        }

        public int id { get; set; }
        public string name { get; set; }    
        public string description { get; set; }
        public string command { get; set; }
        public string image_name { get; set; }
        public int price { get; set; }
        public List<string> servers { get; set; }

        /// <summary>
        /// Exact, case-sensitive match against servers; for example, "srv1" matches only an entry
        /// "srv1". A null list passed to the first constructor makes this throw
        /// NullReferenceException.
        /// </summary>
        public bool Contains(string uniqueId)
        {
            return servers.Contains(uniqueId);
        }
    }

    public class LiveStream
    {
        /// <summary>
        /// Nested enum naming the stream's platform, stored in the type property.
        /// </summary>
        public enum Type
        {
            youtube, twitch
        }

        public LiveStream(string username, string url, string title, string image_url, Type type) 
        {
            this.username = username;
            this.url = url;
            this.title = title;
            this.image_url = image_url;
            this.type = type;
        }

        public string username { get; set; }
        public string url { get; set; }
        public string title { get; set; }
        public string image_url { get; set; }
        public Type type { get; set; }  
    }
}
