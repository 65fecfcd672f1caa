using Lantedor.Sdk.Rest.Client.Helpers;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Interface for a custom entity type access privilege
/// </summary>
public interface ICustomEntityTypeAccessPrivilege : IFieldObject
{
    /// <summary>
    /// Gets or sets the add privilege Guid (entity owner)
    /// </summary>
    public Guid Add { get; set; }

    /// <summary>
    /// Gets or sets the delete privilege Guid (entity owner)
    /// </summary>
    public Guid Delete { get; set; }

    /// <summary>
    /// Gets or sets the modify privilege Guid (entity owner)
    /// </summary>
    public Guid Modify { get; set; }

    /// <summary>
    /// Gets or sets the view privilege Guid (entity owner)
    /// </summary>
    public Guid View { get; set; }
}
