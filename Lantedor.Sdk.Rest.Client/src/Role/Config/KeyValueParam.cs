using Lantedor.Sdk.Rest.Client.Role.CodeGeneration;

namespace Lantedor.Sdk.Rest.Client.Role.Config
{
    /// <summary>
    /// Feature specific setting.
    /// </summary>
    public class KeyValueParam : RestParameter
    {
        /// <summary>
        /// Setting key.
        /// </summary>
        [RestParameterProperty(false)]
        public string Key { get; set; }

        /// <summary>
        /// Setting value.
        /// </summary>
        [RestParameterProperty(false)]
        public string Value { get; set; }
    }
}
