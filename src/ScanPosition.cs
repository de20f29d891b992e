/*
 * One scanned position as exchanged in JSON under short keys: number, description, quantity, cost
 * center, whether it exists, and the time of the latest shop sync.
 */
using Newtonsoft.Json;
using System;

namespace GarraTix
{
    public class ScanPosition
    {
        [JsonProperty(PropertyName = "No")]
        public string Number { get; set; }
        [JsonProperty(PropertyName = "Desc")]
        public string Description { get; set; }
        [JsonProperty(PropertyName = "Qty")]
        public int Quantity { get; set; }
        [JsonProperty(PropertyName = "Cc")]
        public string CostCenter { get; set; }
        [JsonProperty(PropertyName = "Exists")]
        public bool Exists { get; set; }
        [JsonProperty(PropertyName = "Lss")]
        public DateTime LatestShopSync { get; set; }

        /// <summary>
        /// CustomerNumber and TransmittedToShop have no short key and serialize under their own
        /// names.
        /// </summary>
        public string CustomerNumber { get; set; }
        public bool TransmittedToShop { get; set; }
    }
}
