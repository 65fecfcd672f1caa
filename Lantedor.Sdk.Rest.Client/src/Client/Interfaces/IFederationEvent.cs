/*
 * Describes an event entry identified by a string id, with a flag turning it on or off.
 */
using Lantedor.Sdk.Rest.Client.Helpers;

using System;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IFederationEvent : IFieldObject, INotifyPropertyChanged, IDisposable
    {
        string Id { get; set; }
        bool Enabled { get; set; }
    }
}
