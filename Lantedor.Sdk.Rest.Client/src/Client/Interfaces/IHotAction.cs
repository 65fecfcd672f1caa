/*
 * Describes an action identified by a Guid with a text description, raising property-change
 * notifications.
 */
using Lantedor.Sdk.Rest.Client.Helpers;

using System;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IHotAction : IFieldObject, INotifyPropertyChanged, IDisposable
    {
        Guid Id { get; set; }

        string Description { get; set; }
    }
}
