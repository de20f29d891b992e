/*
 * One cart line as mapped from JSON: entry number, quantity, total price, product and the cost
 * center assigned to the line.
 */
using Newtonsoft.Json;

namespace GarraTix
{
    public class OrderEntry
    {
        [JsonProperty(PropertyName = "entryNumber")]
        public int EntryNumber { get; set; }

        [JsonProperty(PropertyName = "quantity")]
        public int Quantity { get; set; }

        [JsonProperty(PropertyName = "totalPrice")]
        public Price TotalPrice { get; set; }

        [JsonProperty(PropertyName = "product")]
        public Product Product { get; set; }

        /// <summary>
        /// QuantityAdded and StatusCode carry no attribute, so Json.NET uses the property names as
        /// JSON keys.
        /// </summary>
        public int QuantityAdded { get; set; }

        public string StatusCode { get; set; }

        /// <summary>
        /// The code is carried both as a plain string and inside the nested cost-center object.
        /// </summary>
        [JsonProperty(PropertyName = "costCenterCode")]
        public string CostCenterCode { get; set; }

        [JsonProperty(PropertyName = "costCenter")]
        public CostCenter CostCenter { get; set; }
    }
}
