/*
 * Holds one language entry as read from or written to JSON, mapping the lower-case keys active,
 * isocode, name and nativeName onto settable properties through Newtonsoft.Json attributes.
 */
namespace GarraTix
{
    using Newtonsoft.Json;

    public class ShopLanguage
    {
        [JsonProperty(PropertyName = "active")]
        public bool Active
        {
            get;
            set;
        }

        [JsonProperty(PropertyName = "isocode")]
        public string IsoCode
        {
            get;
            set;
        }

        [JsonProperty(PropertyName = "name")]
        public string Name
        {
            get;
            set;
        }

        [JsonProperty(PropertyName = "nativeName")]
        public string NativeName
        {
            get;
            set;
        }
    }
}
