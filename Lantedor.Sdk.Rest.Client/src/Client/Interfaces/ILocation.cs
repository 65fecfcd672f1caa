using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Where a plate read took place, as carried inside an LPR read event.
    /// </summary>
    public interface ILocation : IFieldObject
    {
        /// <summary>
        /// Gets the Address property.
        /// </summary>
        [Field("Address")]
        string Address { get; set; }

        /// <summary>
        /// Gets the Altitude property.
        /// </summary>
        [Field("Altitude")]
        double Altitude { get; set; }

        /// <summary>
        /// Gets the Latitude property.
        /// </summary>
        [Field("Latitude")]
        double Latitude { get; set; }

        /// <summary>
        /// Gets the Longitude property.
        /// </summary>
        [Field("Longitude")]
        double Longitude { get; set; }
    }
}
