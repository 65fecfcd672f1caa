/*
 * Describes a health event: its type, timestamp and time zone, a description, and the observer's
 * Guid, source type and server name.
 */
using Lantedor.Sdk.Rest.Client.Helpers;

using System;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IHealthEvent : IFieldObject, INotifyPropertyChanged, IDisposable
    {
         string HealthEventType { get; set; }

         DateTime Timestamp { get; set; }

         string Description { get; set; }

         string Timezone { get; set; }

         Guid ObserverGuid { get; set; }

         string ObserverSourceType { get; set; }

         string ObserverServerName { get; set; }
    }
}
