/*
 * Base for zone-activity queries. Each concrete subclass passes its own endpoint URL, and
 * BuildQuery adds the Zones filter after the AccessControlReport parameters.
 */
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Reports;

public abstract class ZoneActivitiesReport : AccessControlReport, IZoneActivitiesReport
{
    /// <summary>
    /// Starts empty, and callers add zone ids rather than replace the list.
    /// </summary>
    public List<System.Guid> Zones { get; protected set; } = [];

    /// <summary>
    /// Last activities in zone
    /// </summary>
    public ZoneActivitiesReport(string url) : base(url) { }

    internal override void BuildQuery(ref System.Text.StringBuilder query)
    {
        base.BuildQuery(ref query);
        QueryHelper.BuildElemList(ref query, "Zones", Zones);
    }
}
