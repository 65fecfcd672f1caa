using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Interface for custom entity report
/// </summary>
public interface ICustomReport : IBaseReport
{
    /// <summary>
    /// Gets or sets the custom report id
    /// </summary>
    public Guid? CustomReportId { get; set; }

    /// <summary>
    /// Gets the list of entities in the report
    /// </summary>
    public List<Guid> Entities { get; }
    /// <summary>
    /// Gets the list of entity types in the report
    /// </summary>
    public List<string> EntityTypes { get; }
    /// <summary>
    /// Gets the list of event types in the report
    /// </summary>
    public List<string> EventTypes { get; }
    /// <summary>
    /// Gets the extra properties of the report
    /// </summary>
    public Dictionary<string, string> ExtraProperties { get; }
    /// <summary>
    /// Gets or sets the filter data of the report
    /// </summary>
    string FilterData { get; set; }
}
