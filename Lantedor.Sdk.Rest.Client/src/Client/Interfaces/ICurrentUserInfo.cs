using Lantedor.Sdk.Rest.Client.Helpers;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Details of the user who is logged in.
/// </summary>
public interface ICurrentUserInfo : IFieldObject
{
    /// <summary>
    /// Gets or sets the Guid of the logged user
    /// </summary>
    public Guid UserGuid { get; set; }

    /// <summary>
    /// Gets or sets the boolean specified if the user is an administrator or not
    /// </summary>
    public bool IsAdministrator { get; set; }

    /// <summary>
    /// Gets or sets the user's name
    /// </summary>
    public string UserName { get; set; }

    /// <summary>
    /// Gets or sets the directory guid
    /// </summary>
    public Guid DirectoryGuid { get; set; }
}
