/*
 * Describes a rule pairing an event type, a custom event number and a source entity Guid with an
 * action type and payload string, switched by IsEnabled.
 */
using Lantedor.Sdk.Rest.Client.Helpers;

using System;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IEvent2Action : IFieldObject, INotifyPropertyChanged, IDisposable
    {
        int Id { get; set; }

        bool IsEnabled { get; set; }

        string ActionPayload { get; set; }

        string ActionType { get; set; }

        string EventType { get; set; }

        int CustomEventId { get; set; }

        System.Guid SourceEntity { get; set; }
    }
}
