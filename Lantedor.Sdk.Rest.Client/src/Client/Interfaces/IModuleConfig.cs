using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents a module config.
    /// </summary>
    public interface IModuleConfig : IFieldObject
    {
        /// <summary>
        /// Gets or sets the module Id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets if the module is active.
        /// </summary>
        public bool IsActive { get; set; }
    }
}
