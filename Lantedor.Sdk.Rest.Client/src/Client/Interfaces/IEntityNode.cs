/*
 * Describes a node with a Guid id, a name and a type string, plus an Areas list of further
 * IEntityNode values that lets nodes nest. It raises property-change notifications.
 */
using Lantedor.Sdk.Rest.Client.Helpers;

using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Defines the <see cref="IEntityNode" />
    /// </summary>
    public interface IEntityNode : INotifyPropertyChanged, IDisposable, IFieldObject
    {
        Guid Id { get; set; }

        string Name { get; set; }

        string EntityType { get; set; }

        IList<IEntityNode> Areas { get; set; }
    }
}
