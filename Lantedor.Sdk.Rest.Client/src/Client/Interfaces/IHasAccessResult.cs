/*
 * Describes the answer to an access check for one entity Guid, pairing the id with a boolean
 * HasAccess.
 */
using Lantedor.Sdk.Rest.Client.Helpers;

using System;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Defines the <see cref="IHasAccessResult" />
    /// </summary>
    public interface IHasAccessResult : INotifyPropertyChanged, IDisposable, IFieldObject
    {
        Guid Id { get; set; }
        bool HasAccess { get; set; }
    }
}
