using System;

namespace Lantedor.Client.Enums;

/// <summary>
/// A user-defined task purpose to help in the security task tree.
/// </summary>
// Limiting to 32 purposes for now to allow compression using bitflags.
[Flags]
public enum UserTaskPurpose
{
    // None is implicit

    /// <summary>
    /// Any user related to monitoring
    /// </summary>
    Monitoring = 1 << 0,

    /// <summary>
    /// Any user related to playback
    /// </summary>
    Playback = 1 << 1,
}
