using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Describes a lens type.
    /// </summary>
    public interface ILensType : IFieldObject
    {
        /// <summary>
        /// Gets the lens type  identifier.
        /// </summary>
        [Field("Id")]
        Guid Id { get; set; }

        /// <summary>
        /// Gets the lens manufacturer name.
        /// </summary>
        [Field("Manufacturer")]
        string Manufacturer { get; set; }

        /// <summary>
        /// Gets the lens manufacturer data.
        /// </summary>
        [Field("Data")]
        string Data { get; set; }
    }
}
