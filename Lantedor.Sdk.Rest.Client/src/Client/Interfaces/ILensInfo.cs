using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Describes lens information.
    /// </summary>
    public interface ILensInfo : IFieldObject
    {
        /// <summary>
        /// Gets the lens configuration.
        /// </summary>
        [Field("LensConfiguration")]
        ILensConfiguration LensConfigurationValue { get; set; }

        /// <summary>
        /// Gets the lens type.
        /// </summary>
        [Field("LensType")]
        ILensType LensTypeValue { get; set; }
    }
}
