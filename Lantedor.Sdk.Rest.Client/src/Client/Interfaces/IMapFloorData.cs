using System;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents a map's floor that may be displayed in the browser.
    /// </summary>
    public interface IMapFloorData : IFieldObject
    {
        /// <summary>
        /// The unique identifier of the map's floor.
        /// </summary>
        Guid Id { get; set; }

        /// <summary>
        /// Abbreviated name of the map's floor to be displayed in the browser.
        /// </summary>
        string Abbreviation { get; set; }

        /// <summary>
        /// The position of the floor relative to the other floors.
        /// </summary>
        int OrderPosition { get; set; }
    }
}
