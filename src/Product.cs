/*
 * Product data as mapped from JSON. Most values map directly, but the stock level is taken from a
 * nested "stock" object through a private write-only property.
 */
using Newtonsoft.Json;

namespace GarraTix
{
    public class Product
    {
        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Description, Manufacturer, IsMultiDimensional and CatalogCategories have no attribute
        /// and bind under their own property names.
        /// </summary>
        public string Description { get; set; }

        public string Manufacturer { get; set; }

        public bool IsMultiDimensional { get; set; }

        [JsonProperty(PropertyName = "purchasable")]
        public bool Purchasable { get; set; }

        [JsonProperty(PropertyName = "availableForPickup")]
        public bool AvailableForPickup { get; set; }

        /// <summary>
        /// Filled from stockLevel in the nested stock object.
        /// </summary>
        [JsonIgnore]
        public int StockLevel { get; set; }

        /// <summary>
        /// Json.NET writes to this private setter because of the attribute.
        /// {"stock":{"stockLevel":7}} gives StockLevel 7, while a null stock object or a missing
        /// stockLevel key gives 0.
        /// </summary>
        [JsonProperty(PropertyName = "stock")]
        private Newtonsoft.Json.Linq.JObject Stock { set { StockLevel = (int?)value?["stockLevel"] ?? 0; } }

        [JsonProperty(PropertyName = "url")]
        public string Uri { get; set; }

        [JsonProperty(PropertyName = "baseProduct")]
        public string BaseProductCode { get; set; }

        public string[] CatalogCategories { get; set; }

        /// <summary>
        /// Quantity holds the product's minimum order quantity, not an ordered amount.
        /// </summary>
        [JsonProperty(PropertyName = "minOrderQuantity")]
        public int Quantity { get; set; }
    }
}
