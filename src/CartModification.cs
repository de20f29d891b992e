/*
 * Result of one change to a cart as read from JSON: the affected entry, the requested and the
 * actually added quantity, and a status code.
 */
using Newtonsoft.Json;

namespace GarraTix
{
    public class CartModification
    {
        [JsonProperty(PropertyName = "entry")]
        public OrderEntry Entry { get; set; }

        [JsonProperty(PropertyName = "quantity")]
        public int Quantity { get; set; }

        [JsonProperty(PropertyName = "quantityAdded")]
        public int QuantityAdded { get; set; }

        [JsonProperty(PropertyName = "statusCode")]
        public string StatusCode { get; set; }
    }
}
