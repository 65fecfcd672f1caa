using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Describes a lens configuration.
    /// </summary>
    public interface ILensConfiguration : IFieldObject
    {
        /// <summary>
        /// Gets the lens properties.
        /// </summary>
        [Field("LensProperties")]
        string LensProperties { get; set; }

        /// <summary>
        /// Gets a value indicating whether the hardware dewarping is supported.
        /// </summary>
        [Field("IsHardwareDewarpingSupported")]
        bool IsHardwareDewarpingSupported { get; set; }

        /// <summary>
        /// Gets the vector associated with the lens.
        /// </summary>
        [Field("Vector")]
        IVector VectorValue { get; set; }

        /// <summary>
        /// Gets the viewing modes.
        /// </summary>
        [Field("ViewingModes")]
        IList<string> ViewingModes { get; set; }
    }
}
