/*
 * Customer data as mapped from JSON: uid, display name, first and last name, and the shop
 * language.
 */
using Newtonsoft.Json;

namespace GarraTix
{
    public class Customer
    {
        [JsonProperty(PropertyName = "uid")]
        public string Uid { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "firstName")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "lastName")]
        public string LastName { get; set; }
        

        /// <summary>
        /// The JSON form of this value is decided by how Json.NET handles ShopLanguage.
        /// </summary>
        [JsonProperty(PropertyName = "language")]
        public ShopLanguage Language { get; set;  }
    }
}
