using Lantedor.Sdk.Rest.Client.Client.Reports;
using Newtonsoft.Json.Linq;

namespace Lantedor.Workspace.Reports;

/// <summary>
/// The plate hits a report answers.
/// </summary>
public sealed class MobileLprHitReportResult : LprHitReportResult
{
    public MobileLprHitReportResult()
    {
    }

    public MobileLprHitReportResult(JObject obj) : base(obj)
    {
    }
}

/// <summary>
/// The plate reads a report answers.
/// </summary>
public sealed class MobileLprReadReportResult : LprReadReportResult
{
    public MobileLprReadReportResult()
    {
    }

    public MobileLprReadReportResult(JObject obj) : base(obj)
    {
    }
}

/// <summary>
/// The bookmarks a report answers.
/// </summary>
public sealed class MobileBookmarkReportResult : BookmarkReportResult
{
    public MobileBookmarkReportResult()
    {
    }

    public MobileBookmarkReportResult(JObject obj) : base(obj)
    {
    }
}

/// <summary>
/// The incidents a report answers.
/// </summary>
public sealed class MobileIncidentReportResult : IncidentReportResult
{
    public MobileIncidentReportResult()
    {
    }

    public MobileIncidentReportResult(JObject obj) : base(obj)
    {
    }
}
