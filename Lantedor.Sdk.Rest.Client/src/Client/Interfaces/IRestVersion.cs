using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Interface defining rest version
    /// </summary>
    public interface IRestVersion : IFieldObject
    {
        /// <summary>
        /// Get the minor part of the version
        /// </summary>
        int Minor { get; set; }

        /// <summary>
        /// Get the major part of the version
        /// </summary>
        int Major { get; set; }

        /// <summary>
        /// Get the build part of the version
        /// </summary>
        int Build { get; set; }

        /// <summary>
        /// Get the Revision part of the version
        /// </summary>
        int Revision { get; set; }
    }
}
