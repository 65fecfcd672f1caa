/*
 * Describes the common shape of an event: type string and subtype number, timestamp, source entity
 * with description and type, further source Guids, a context Guid and a coordinate.
 */
using Lantedor.Sdk.Rest.Client.Helpers;

using System;
using System.ComponentModel;

using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IEventBase : IFieldObject, INotifyPropertyChanged, IDisposable
    {
        Guid ContextId { get; set; }

        ICoordinate CoordinateValue { get; set; }

        int EventSubType { get; set; }

        /// <Summary>
        /// Defines the EventType
        /// </Summary>
        string EventType { get; set; }

        Guid SourceEntity { get; set; }

        string SourceEntityDesc { get; set; }

        string SourceEntityType { get; set; }

        IList<Guid> Sources { get; set; }

        DateTime Timestamp { get; set; }
    }
}
