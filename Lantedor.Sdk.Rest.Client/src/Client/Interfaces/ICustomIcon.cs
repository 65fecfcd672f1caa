using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Interface for custom entity type descriptor icon
/// </summary>
public interface ICustomIcon : IFieldObject
{
    /// <summary>
    /// Gets or sets the GUID of the icon
    /// </summary>
    Guid GuidValue { get; set; }

    /// <summary>
    /// Gets or sets the 20x20px icon used in tables
    /// </summary>
    string DataSmall { get; set; }

    /// <summary>
    /// Gets or sets the 34x35 px icon used in toolbars
    /// </summary>
    string DataLarge { get; set; }
}
