using System;

namespace Lantedor.Sdk.Rest.Client.Role.CodeGeneration
{
    /// <summary>
    /// A rest parameter class related attribute definition.
    /// </summary>
    public class RestOrderedFieldParamClassAttribute : Attribute
    {
        /// <summary>
        /// Max size
        /// </summary>
        public int Max { get; private set; }

        /// <summary>
        /// Parameter prefix, used to parse the HTTP/GET parameters.
        /// </summary>
        public string Prefix { get; private set; }

        public RestOrderedFieldParamClassAttribute(int max, string prefix)
        {
            Max = max;
            Prefix = prefix;
        }
    }
}
