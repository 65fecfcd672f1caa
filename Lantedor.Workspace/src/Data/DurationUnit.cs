namespace Lantedor.Workspace.Data;

/// <summary>
/// The unit of a duration the user picks.
/// </summary>
public enum DurationUnit
{
    /// <summary>Minutes.</summary>
    Minute,

    /// <summary>Hours.</summary>
    Hour,

    /// <summary>Days.</summary>
    Day,
}
