using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an intrusion unit input event.
    /// </summary>
    public interface IIntrusionUnitInputEvent : IIntrusionUnitEvent
    {
        /// <summary>
        /// Gets the Input property.
        /// </summary>
        [Field("Input")]
        Guid Input { get; set; }
    }
}
