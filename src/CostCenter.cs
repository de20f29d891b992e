/*
 * Identifies a cost center by its number, which travels under the JSON key "code", with an
 * optional name and active flag.
 */
using Newtonsoft.Json;

namespace GarraTix
{
    public class CostCenter
    {
        [JsonProperty(PropertyName = "code")]
        public string Number { get; set; }

        /// <summary>
        /// Null values are left out when writing, so new CostCenter("4711") serializes as just
        /// {"code":"4711"}.
        /// </summary>
        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "active", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Active { get; set; }

        public CostCenter(string number)
        {
            Number = number;
        }
    }
}
