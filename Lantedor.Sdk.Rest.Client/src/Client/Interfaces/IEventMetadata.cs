/*
 * Describes display data for an event type and subtype pair, holding a colour string, with change
 * notification and disposal.
 */
using Lantedor.Sdk.Rest.Client.Helpers;

using System;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Defines the <see cref="IEventMetadata" />
    /// </summary>
    public interface IEventMetadata : IFieldObject, INotifyPropertyChanged, IDisposable
    {
        string Color { get; set; }

        string EventType { get; set; }

        int EventSubType { get; set; }
    }
}
