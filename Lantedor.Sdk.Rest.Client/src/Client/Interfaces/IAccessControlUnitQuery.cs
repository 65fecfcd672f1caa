using Lantedor.Sdk.Rest.Client.Attributes;
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an AccessControlUnit query
    /// </summary>
    public interface IAccessControlUnitQuery : IEntityQuery
    {
        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        string Address { get; set; }
    }
}
