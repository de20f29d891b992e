/*
 * Holds a shopping cart as mapped to and from JSON by Json.NET, with its order entries and one
 * cost center for the whole cart.
 */
using Newtonsoft.Json;

namespace GarraTix
{
    public class Cart
    {
        /// <summary>
        /// The JSON key "code" fills Id.
        /// </summary>
        [JsonProperty(PropertyName = "code")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "guid")]
        public string Guid { get; set; }

        [JsonProperty(PropertyName = "totalItems")]
        public int TotalItems { get; set;  }

        [JsonProperty(PropertyName = "entries")]
        public OrderEntry[] Entries { get; set; }

        [JsonProperty(PropertyName = "costCenter")]
        public CostCenter CostCenter { get; set; }
    }
}
