/*
 * Pairs a feature descriptor with its enabled flag and two config strings, and maps it to and from
 * one flat JSON object. ToJObject writes the descriptor's JSON first and then adds its own keys.
 * FromJObject reads the descriptor back from that same object before reading those keys.
 */
namespace Lantedor.Sdk.Rest.Client.Role.Config
{
    using Lantedor.Sdk.Rest.Client.Helpers;
    using Lantedor.Sdk.Rest.Client.Role.CodeGeneration;
    using Newtonsoft.Json.Linq;

    public class Feature : RestParameter
    {
        public Feature() { }

        public Feature(FeatureDescriptor descriptor)
            : base()
        {
            Descriptor = descriptor;
        }

        [RestParameterProperty(true)]
        public FeatureDescriptor Descriptor { get; set; }

        [RestParameterProperty(true)]
        public bool Enabled { get; set; }

        [RestParameterProperty(true)]
        public bool IsVisible { get; set; }

        [RestParameterProperty(true)]
        public string SpecificConfig { get; set; }

        [RestParameterProperty(true)]
        public string ServerSpecificConfig { get; set; }

        public JObject ToJObject()
        {
            // Descriptor must be set, and its JSON must not already hold these keys, because
            // JObject.Add throws on a duplicate name.
            JObject json = Descriptor.ToJObject();
            json.Add("Enabled", Enabled);
            json.Add("SpecificConfig", SpecificConfig);
            json.Add("ServerSpecificConfig", ServerSpecificConfig);
            
            return json;
        }

        public static Feature FromJObject(JObject jObject)
        {
            var descriptor = FeatureDescriptor.FromJObject(jObject);

            // GetValueOrDefault turns a null Enabled result into false, while missing strings stay
            // null.
            Feature json = new Feature(descriptor)
            {
                Enabled = jObject.SelectBoolToken("Enabled").GetValueOrDefault(),
                SpecificConfig = jObject.SelectStringToken("SpecificConfig"),
                ServerSpecificConfig = jObject.SelectStringToken("ServerSpecificConfig")

            };
            
            return json;
        }
    }
}
