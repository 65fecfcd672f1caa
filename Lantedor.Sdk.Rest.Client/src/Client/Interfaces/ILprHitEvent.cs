using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents a license plate recognition hit event.
    /// </summary>
    public interface ILprHitEvent : ITimezoneEvent
    {
        /// <summary>
        /// Gets the AttributesXml property.
        /// </summary>
        [Field("AttributesXml")]
        string AttributesXml { get; set; }

        /// <summary>
        /// Gets the DefaultColor property.
        /// </summary>
        [Field("DefaultColor")]
        string DefaultColor { get; set; }

        /// <summary>
        /// Gets the HitType property.
        /// </summary>
        [Field("HitType")]
        string HitType { get; set; }

        /// <summary>
        /// Gets the Id property.
        /// </summary>
        [Field("Id")]
        Guid Id { get; set; }

        /// <summary>
        /// Gets the IsProtected property.
        /// </summary>
        [Field("IsProtected")]
        bool IsProtected { get; set; }

        /// <summary>
        /// Gets the IsRealTime property.
        /// </summary>
        [Field("IsRealTime")]
        bool IsRealTime { get; set; }

        /// <summary>
        /// Gets the license plate recognition rule (Guid.Empty if not available).
        /// </summary>
        [Field("LprRuleId")]
        Guid LprRuleId { get; set; }

        /// <summary>
        /// Gets the Read1 property.
        /// </summary>
        [Field("Read1")]
        ILprReadEvent Read1 { get; set; }

        /// <summary>
        /// Gets the Read2 property.
        /// </summary>
        [Field("Read2")]
        ILprReadEvent Read2 { get; set; }
    }
}
