using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Interface for a custom entity
/// </summary>
public interface ICustomEntity : IEntity
{
    /// <summary>
    /// Gets the current member entities as <see cref="ObservableCollection{IEntity}"/> and specified <paramref name="query"/>, asynchronously.
    /// </summary>
    /// <param name="query">The entity query.</param>
    /// <returns></returns>
    Task<ObservableCollection<IEntity>> GetMembersAsync(IQueryFilter query = null);

    /// <summary>
    /// Gets informations about the custom entity, asynchronously.
    /// </summary>
    /// <returns></returns>
    Task<ICustomInfo> GetInfosAsync();

    /// <summary>
    /// Gets the state of the custom entity, asynchronously.
    /// </summary>
    /// <returns></returns>
    Task<ICustomState> GetStatesAsync();

    /// <summary>
    /// Gets the type descriptor of the custom entity, asynchronously.
    /// </summary>
    /// <returns></returns>
    Task<ICustomEntityTypeDescriptor> GetTypeDescriptorAsync();

    /// <summary>
    /// Gets or sets the custom entity type descriptor id
    /// </summary>
    [Field("CustomEntityTypeDescriptorId")]
    Guid CustomEntityTypeDescriptorId { get; set; }
}
