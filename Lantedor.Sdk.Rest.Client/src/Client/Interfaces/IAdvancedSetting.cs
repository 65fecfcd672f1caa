using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an Advanced Setting interface
    /// </summary>
    public interface IAdvancedSetting : IFieldObject
    {
        /// <summary>
        /// Gets or sets name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets value
        /// </summary>
        string Value { get; set; }
    }
}
