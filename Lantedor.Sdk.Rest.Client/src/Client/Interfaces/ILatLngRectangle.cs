/*
 * Describes a map rectangle by its top-left and bottom-right coordinates, each marked by a Field
 * attribute of the same name.
 */
using System;
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Attributes;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Contract of <see cref="LatLngRectangle"/>.
    /// </summary>
    public interface ILatLngRectangle : IFieldObject
    {
        /// <summary>
        /// This corner and TopLeft are opposite corners, and together they fix the rectangle's
        /// bounds.
        /// </summary>
        [Field("BottomRight")]
        ICoordinate BottomRight { get; set; }

        [Field("TopLeft")]
        ICoordinate TopLeft { get; set; }
    }
}
