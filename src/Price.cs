/*
 * Amount with currency; JSON keys are the property names themselves, because there are no
 * attributes.
 */
using Newtonsoft.Json;

namespace GarraTix
{
    public class Price
    {
        public string Curreny { get; set; }
        public float Value { get; set; }
    }
}
