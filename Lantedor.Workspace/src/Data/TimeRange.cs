namespace Lantedor.Workspace.Data;

/// <summary>
/// A period ending now, or a custom one.
/// </summary>
public enum TimeRange
{
    /// <summary>The past hour.</summary>
    LastHour,

    /// <summary>The past 24 hours.</summary>
    Last24Hours,

    /// <summary>The past 48 hours.</summary>
    Last48Hours,

    /// <summary>The past 7 days.</summary>
    Last7Days,

    /// <summary>The past 14 days.</summary>
    Last14Days,

    /// <summary>The past 30 days.</summary>
    Last30Days,

    /// <summary>Between two dates the user picks.</summary>
    Custom,
}
