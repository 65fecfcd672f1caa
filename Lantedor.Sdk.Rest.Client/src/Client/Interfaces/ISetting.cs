using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Interface defining rest settings
    /// </summary>
    public interface ISetting : IFieldObject
    {
        /// <summary>
        /// Get or sets the key of the setting
        /// </summary>
        string Key { get; set; }

        /// <summary>
        /// Get or sets the value of the seeting
        /// </summary>
        string Value { get; set; }
    }
}
