using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// An object representing a secure data.
    /// </summary>
    public interface ISecureData : IFieldObject
    {
        /// <summary>
        /// A non empty identifier for the secure data.
        /// </summary>
        string Id { get; set; }

        /// <summary>
        /// Property's Payload.
        /// </summary>
        string Payload { get; set; }
    }
}
