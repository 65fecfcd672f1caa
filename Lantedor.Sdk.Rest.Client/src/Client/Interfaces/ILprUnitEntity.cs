using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// The predefined entity used to access LPR units.
    /// </summary>
    public interface ILprUnitEntity : IUnitEntity
    {
        /// <summary>
        /// The extended info of the LPR unit.
        /// Access restriction: None authenticated
        /// </summary>
        [Field("ExtendedInfo")]
        string ExtendedInfo { get; }

        /// <summary>
        /// The LPR unit type.
        /// Access restriction: None authenticated
        /// </summary>
        [Field("LprUnitType")]
        string LprUnitType { get; }

        /// <summary>
        /// Gets the connection info.
        /// </summary>
        /// <returns> <see cref="IConnectionInfo"/></returns>
        Task<IConnectionInfo> GetConnectionInfoAsync();
    }
}
